/*
 * Modifier asset that multiplies the game's player bullet speed by bulletSpeedDifference, with
 * minimumBulletSpeedAllowed as the floor; Revert restores the speed that Apply saved.
 */
using MyBox;
using UnityEngine;

[CreateAssetMenu(fileName = "Player Bullet Speed", menuName = "Modifiers/Player Bullet Speed")]
public class PlayerBulletSpeedModifier : AModifier
{
    public float minimumBulletSpeedAllowed = .1f;
    public float bulletSpeedDifference;
    private float m_beforeBulletSpeed;
    public override void Apply()
    {
        m_beforeBulletSpeed = Game.Instance.playerBulletSpeed;
        // Example: speed 10 times 0.5 gives 5, which is kept because it is above the 0.1 floor.
        if (Game.Instance.playerBulletSpeed * bulletSpeedDifference < minimumBulletSpeedAllowed)
        {
            Game.Instance.playerBulletSpeed = minimumBulletSpeedAllowed;
        }
        else
        {
            Game.Instance.playerBulletSpeed *= bulletSpeedDifference;
        }
    }

    public override void Revert()
    {
        Game.Instance.playerBulletSpeed = m_beforeBulletSpeed;
    }
}
