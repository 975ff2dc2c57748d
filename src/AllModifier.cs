/*
 * Asset that adds one integer HP difference to both the player's and the enemies' base maximum HP,
 * with a floor. Apply saves the previous values, which Revert restores.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "All HP", menuName = "Modifiers/All HP")]
public class AllModifier : AModifier
{
    public int HPDifference;

    public int minimumHPAllowed = 25;

    int m_basePlayerValue;
    int m_baseEnemyValue;

    public override void Apply()
    {
        m_basePlayerValue = SmartSingleton<Game>.Instance.baseMaxHP;
        // Example: 100 plus -90 gives 10, which is below the floor of 25, so the value becomes 25.
        // 100 plus 20 gives 120.
        if (SmartSingleton<Game>.Instance.baseMaxHP + HPDifference < minimumHPAllowed)
        {
            SmartSingleton<Game>.Instance.baseMaxHP = minimumHPAllowed;
        } else
        {
            SmartSingleton<Game>.Instance.baseMaxHP += HPDifference;
        }

        m_baseEnemyValue = SmartSingleton<Game>.Instance.baseMaxEnemyHP;
        if (SmartSingleton<Game>.Instance.baseMaxEnemyHP + HPDifference < minimumHPAllowed)
        {
            SmartSingleton<Game>.Instance.baseMaxEnemyHP = minimumHPAllowed;
        } else
        {
            SmartSingleton<Game>.Instance.baseMaxEnemyHP += HPDifference;
        }
    }

    public override void Revert()
    {
        // Restores the enemy value and then the player value, both as saved by the last Apply on
        // this asset.
        SmartSingleton<Game>.Instance.baseMaxEnemyHP = m_baseEnemyValue;
        SmartSingleton<Game>.Instance.baseMaxHP = m_basePlayerValue;
    }
}
