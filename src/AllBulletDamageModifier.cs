/*
 * Asset that scales enemy and player bullet damage by a shared factor and applies a lower bound.
 * Apply records each value before scaling it, and Revert restores both of them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "All Bullet Damage", menuName = "Modifiers/All Bullet Damage")]
public class AllBulletDamageModifier : AModifier
{
    public float bulletDifference;

    public float minimumBulletDamageAllowed = .1f;

    float m_enemyBeforeBulletDamage;
    float m_playerBeforeBulletDamage;

    public override void Apply()
    {
        m_enemyBeforeBulletDamage = SmartSingleton<Game>.Instance.enemyBulletDamage;
        // bulletDifference is a multiplier, not an offset. Example: 10 × 0.5 = 5 is kept, but 10 ×
        // 0.005 = 0.05 is below 0.1, so the damage becomes 0.1. A zero or negative factor always
        // ends at the minimum.
        if (SmartSingleton<Game>.Instance.enemyBulletDamage * bulletDifference < minimumBulletDamageAllowed)
        {
            SmartSingleton<Game>.Instance.enemyBulletDamage = minimumBulletDamageAllowed;
        }
        else
        {
            SmartSingleton<Game>.Instance.enemyBulletDamage *= bulletDifference;
        }
        m_playerBeforeBulletDamage = SmartSingleton<Game>.Instance.playerBulletDamage;
        // The player side follows the same rule, so with the defaults of 15 player damage and a
        // factor of 0.5 the result is 7.5.
        if (SmartSingleton<Game>.Instance.playerBulletDamage * bulletDifference < minimumBulletDamageAllowed)
        {
            SmartSingleton<Game>.Instance.playerBulletDamage = minimumBulletDamageAllowed;
        } else
        {
            SmartSingleton<Game>.Instance.playerBulletDamage *= bulletDifference;
        }
    }

    public override void Revert()
    {
        SmartSingleton<Game>.Instance.enemyBulletDamage = m_enemyBeforeBulletDamage;
        SmartSingleton<Game>.Instance.playerBulletDamage = m_playerBeforeBulletDamage;
    }
}
