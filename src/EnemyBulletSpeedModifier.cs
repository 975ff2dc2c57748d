/*
 * Asset that multiplies enemy bullet speed by a factor with a lower bound. Apply stores the speed
 * before changing it, and Revert writes it back.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Enemy Bullet Speed", menuName = "Modifiers/Enemy Bullet Speed")]

public class EnemyBulletSpeedModifier : AModifier
{
    public float bulletSpeedDifference;

    public float minimumBulletSpeedAllowed = .1f;

    float m_beforeBulletSpeed;

    public override void Apply()
    {
        m_beforeBulletSpeed = SmartSingleton<Game>.Instance.enemyBulletSpeed;

        // Example: the default of 20 × 0.5 gives 10 and is kept. 20 × 0.001 gives 0.02, which is
        // below 0.1, so the speed becomes 0.1.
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
        SmartSingleton<Game>.Instance.enemyBulletSpeed = m_beforeBulletSpeed;
    }
}
