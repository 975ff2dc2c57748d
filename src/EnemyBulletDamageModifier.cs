/*
 * Asset that scales enemy bullet damage by a factor with a lower bound. Apply remembers the value
 * before scaling, and Revert restores it.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Enemy Bullet Damage", menuName = "Modifiers/Enemy Bullet Damage")]
public class EnemyBulletDamageModifier : AModifier
{
    public float bulletDifference;

    public float minimumBulletDamageAllowed = .1f;

    float m_beforeBulletDamage;

    public override void Apply()
    {
        m_beforeBulletDamage = SmartSingleton<Game>.Instance.enemyBulletDamage;
        // The difference is a multiplier. Example: the default of 10 × 2 gives 20. 10 × 0.001
        // gives 0.01, which is below 0.1, so the damage becomes 0.1.
        if (SmartSingleton<Game>.Instance.enemyBulletDamage * bulletDifference < minimumBulletDamageAllowed)
        {
            SmartSingleton<Game>.Instance.enemyBulletDamage = minimumBulletDamageAllowed;
        }
        else
        {
            SmartSingleton<Game>.Instance.enemyBulletDamage *= bulletDifference;
        }
    }

    public override void Revert()
    {
        SmartSingleton<Game>.Instance.enemyBulletDamage = m_beforeBulletDamage;
    }
}
