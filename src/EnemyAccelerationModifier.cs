/*
 * Asset that adds a difference to enemy base acceleration with a lower bound. Apply saves the
 * current value, and Revert restores it.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Enemy Acceleration", menuName = "Modifiers/Enemy Acceleration")]
public class EnemyAccelerationModifier : AModifier
{
    public float AccelerationDifference;

    public float minimumAccelerationAllowed = 1;

    float m_baseValue;

    public override void Apply()
    {
        m_baseValue = SmartSingleton<Game>.Instance.enemyBaseAcceleration;
        // Example: the default of 10 with a difference of -12 gives -2, which is below 1, so the
        // value is set to 1. A difference of 5 gives 15.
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
        SmartSingleton<Game>.Instance.enemyBaseAcceleration = m_baseValue;
    }
}
