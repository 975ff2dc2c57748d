/*
 * Modifier asset that adds HPDifference to the game's base maximum HP, with minimumHPAllowed as
 * the floor; Revert restores the value that Apply saved.
 */
using UnityEngine;
using MyBox;

[CreateAssetMenu(fileName = "Player HP", menuName = "Modifiers/Player HP")]
public class PlayerHPModifier : AModifier
{
    public int minimumHPAllowed = 25;
    public int HPDifference;
    private int m_baseValue;
    public override void Apply()
    {
        m_baseValue = Game.Instance.baseMaxHP;
        // Example: 100 with a difference of -90 gives 10, which is below 25, so max HP becomes 25.
        if (Game.Instance.baseMaxHP + HPDifference < minimumHPAllowed)
        {
            Game.Instance.baseMaxHP = minimumHPAllowed;
        }
        else
        {
            Game.Instance.baseMaxHP += HPDifference;
        }
    }

    public override void Revert()
    {
        Game.Instance.baseMaxHP = m_baseValue;
    }
}
