/*
 * Editor-created asset describing a weapon's firing pattern, spread, sound and shake strength.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Weapon Setting", menuName = "Weapon/Weapon Settings")]
public class WeaponSettings : ScriptableObject
{
    public int bulletsPerBurst;
    public int burstsPerShot;
    public float burstDelay;
    public float fireDelay;
    public float spreadAngle;
    public AudioClip audioClip;
    public float shakeForce;
}
