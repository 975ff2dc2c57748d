/*
 * Asset that multiplies both player and enemy bullet speed by one factor, with a lower bound.
 * Apply saves both values before changing either one, and Revert restores them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "All Bullet Speed", menuName = "Modifiers/All Bullet Speed")]

public class AllBulletSpeedModifier : AModifier
{
    public float bulletSpeedDifference;

    public float minimumBulletSpeedAllowed = .1f;

    float m_playerBeforeBulletSpeed;
    float m_enemyBeforeBulletSpeed;

    public override void Apply()
    {
        m_playerBeforeBulletSpeed = SmartSingleton<Game>.Instance.playerBulletSpeed;
        m_enemyBeforeBulletSpeed = SmartSingleton<Game>.Instance.enemyBulletSpeed;

        // Example: with the default player speed of 25 and a factor of 1.2, the result is 30. A
        // factor of 0.001 gives 0.025, which is below 0.1, so the speed is set to 0.1.
        if (SmartSingleton<Game>.Instance.playerBulletSpeed * bulletSpeedDifference < minimumBulletSpeedAllowed)
        {
            SmartSingleton<Game>.Instance.playerBulletSpeed = minimumBulletSpeedAllowed;
        } else
        {
            SmartSingleton<Game>.Instance.playerBulletSpeed *= bulletSpeedDifference;
        }
        // The enemy speed is checked on its own, so with the default of 20 and a factor of 0.004
        // the result is 0.08, which clamps to 0.1.
        if (SmartSingleton<Game>.Instance.enemyBulletSpeed * bulletSpeedDifference < minimumBulletSpeedAllowed)
        {
            SmartSingleton<Game>.Instance.enemyBulletSpeed = minimumBulletSpeedAllowed;
        }
        else
        {
            SmartSingleton<Game>.Instance.enemyBulletSpeed *= bulletSpeedDifference;
        }
    }

    public override void Revert()
    {
        SmartSingleton<Game>.Instance.playerBulletSpeed = m_playerBeforeBulletSpeed;
        SmartSingleton<Game>.Instance.enemyBulletSpeed = m_enemyBeforeBulletSpeed;
    }
}
