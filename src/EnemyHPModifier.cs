/*
 * Asset that adds an integer difference to enemy base maximum HP with a floor. Apply saves the old
 * value, and Revert restores it.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Enemy HP", menuName = "Modifiers/Enemy HP")]

public class EnemyHPModifier : AModifier
{
    public int HPDifference;

    public int minimumHPAllowed = 25;

    int m_baseValue;

    public override void Apply()
    {
        m_baseValue = SmartSingleton<Game>.Instance.baseMaxEnemyHP;
        // Example: 100 plus -80 gives 20, which is below 25, so the value becomes 25. 100 plus 50
        // gives 150.
        if (SmartSingleton<Game>.Instance.baseMaxEnemyHP + HPDifference < minimumHPAllowed)
        {
            SmartSingleton<Game>.Instance.baseMaxEnemyHP = minimumHPAllowed;
        }
        else
        {
            SmartSingleton<Game>.Instance.baseMaxEnemyHP += HPDifference;
        }
    }

    public override void Revert()
    {
        SmartSingleton<Game>.Instance.baseMaxEnemyHP = m_baseValue;
    }
}
