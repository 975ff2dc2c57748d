/*
 * Editor-created asset holding a bullet's speed and damage values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Bullet Settings", menuName = "Weapon/Bullet Settings")]
public class BulletSettings : ScriptableObject
{
    public float bulletSpeed;
    public int damage;
}
