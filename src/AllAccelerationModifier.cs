/*
 * Asset that shifts the player's and the enemies' base acceleration by one shared amount, with a
 * lower bound. Apply saves both current values in this asset before changing them, and Revert
 * writes those saved values back. Revert must follow an Apply on the same asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "All Acceleration", menuName = "Modifiers/All Acceleration")]
public class AllAccelerationModifier : AModifier
{
    public float AccelerationDifference;

    public float minimumAccelerationAllowed = 1;

    float m_basePlayerValue;
    float m_baseEnemyValue;

    public override void Apply()
    {
        // The saved value is stored on the asset itself, so a later Apply on this asset overwrites
        // it. Example: 15 with difference -20 and minimum 1 gives 15 - 20 = -5, which is below 1,
        // so the value becomes 1.
        m_basePlayerValue = SmartSingleton<Game>.Instance.playerBaseAcceleration;
        if (SmartSingleton<Game>.Instance.playerBaseAcceleration + AccelerationDifference < minimumAccelerationAllowed)
        {
            SmartSingleton<Game>.Instance.playerBaseAcceleration = minimumAccelerationAllowed;
        }
        else
        {
            SmartSingleton<Game>.Instance.playerBaseAcceleration += AccelerationDifference;
        }

        // The enemy value is clamped separately by the same rule, so one side can hit the bound
        // while the other does not.
        m_baseEnemyValue = SmartSingleton<Game>.Instance.enemyBaseAcceleration;
        if (SmartSingleton<Game>.Instance.enemyBaseAcceleration + AccelerationDifference < minimumAccelerationAllowed)
        {
            SmartSingleton<Game>.Instance.enemyBaseAcceleration = minimumAccelerationAllowed;
        }
        else
        {
            SmartSingleton<Game>.Instance.enemyBaseAcceleration += AccelerationDifference;
        }
    }

    public override void Revert()
    {
        SmartSingleton<Game>.Instance.enemyBaseAcceleration = m_baseEnemyValue;
        SmartSingleton<Game>.Instance.playerBaseAcceleration = m_basePlayerValue;
    }
}
