/*
 * Modifier asset that multiplies the game's enemy bullet damage factor by bulletDifference, with
 * minimumBulletDamageAllowed as the floor; Revert restores the value that Apply saved.
 */
using MyBox;
using UnityEngine;

[CreateAssetMenu(fileName = "Player Bullet Damage", menuName = "Modifiers/Player Bullet Damage")]
public class PlayerBulletDamageModifier : AModifier
{
    public float minimumBulletDamageAllowed = .1f;
    public float bulletDifference;
    private float m_beforeBulletDamage;
    public override void Apply()
    {
        m_beforeBulletDamage = Game.Instance.enemyBulletDamage;
        // Example: factor 1 times 0.05 gives 0.05, which is below 0.1, so the factor becomes 0.1.
        if (Game.Instance.enemyBulletDamage * bulletDifference < minimumBulletDamageAllowed)
        {
            Game.Instance.enemyBulletDamage = minimumBulletDamageAllowed;
        }
        else
        {
            Game.Instance.enemyBulletDamage *= bulletDifference;
        }
    }

    public override void Revert()
    {
        Game.Instance.enemyBulletDamage = m_beforeBulletDamage;
    }
}
