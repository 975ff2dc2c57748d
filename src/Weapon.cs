/*
 * Fires projectiles for the player or an enemy from the current WeaponSettings. Shoot starts two
 * coroutines in parallel: ContinueBurst fires bursts one by one until the burst count runs out,
 * and BurstCooldown re-enables shooting after fireDelay. Each burst spawns bullets, registers them
 * with Game and plays sound, light, particles, muzzle sprite and camera shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Rendering.Universal;

public class Weapon : MonoBehaviour
{
    public bool isPlayer;
    public WeaponSettings currentSettings;

    public Transform spawnPoint;
    public GameObject toShoot;
    public BulletSettings bulletSettings;
    public bool canShoot = true;

    /// <summary>
    /// Bursts left in the current shot; set by Shoot and decremented by ContinueBurst.
    /// </summary>
    int m_StillToShoot = 0;
    public ParticleSystem m_ParticleSystem;
    public Light2D light2D;
    public List<Sprite> muzzles;

    public void Shoot()
    {
        if (canShoot)
        {
            canShoot = false;
            m_StillToShoot = currentSettings.burstsPerShot;
            StartCoroutine(ContinueBurst());
            // The cooldown counts from the first burst, so if fireDelay is shorter than the burst
            // sequence a new Shoot resets the remaining count.
            StartCoroutine(BurstCooldown());
        }
    }

    public void ShootOneBurst()
    {
        for (int i = 0; i < currentSettings.bulletsPerBurst; i++)
        {
            // Blend weight falls as spreadAngle grows: 0 gives 1, 90 gives 0.75.
            Vector2 randomShootPosition = MathUtil.Lerp(Random.insideUnitCircle, spawnPoint.up, (360.0f - currentSettings.spreadAngle) / 360);

            GameObject toInstantiate = Instantiate(toShoot, spawnPoint.position, Quaternion.identity);
            Bullet newBullet = toInstantiate.GetComponent<Bullet>();

            if (isPlayer)
            {
                SmartSingleton<Game>.Instance.AllPlayerBullets.Add(newBullet);
            }
            else
            {
                SmartSingleton<Game>.Instance.AllEnemyBullets.Add(newBullet);
            }

            newBullet.currentSettings = bulletSettings;
            toInstantiate.transform.up = randomShootPosition;
        }
        if (currentSettings.audioClip != null)
        {
            var audio = GetComponent<AudioSource>();
            if (audio.isPlaying)
            {
                audio.Stop();
            }
            audio.PlayOneShot(currentSettings.audioClip);
            light2D.intensity = 1f;
            m_ParticleSystem.Play();
            var renderer = spawnPoint.GetComponent<SpriteRenderer>();
            renderer.sprite = muzzles[Random.Range(0, muzzles.Count)];
            renderer.enabled = true;
        }
        // Enemy-layer weapons never shake the camera.
        if (currentSettings.shakeForce > 0 && gameObject.layer != LayerMask.NameToLayer("Enemy"))
        {
            Camera.main.DOShakePosition(0.2f, currentSettings.shakeForce, 10, 90, true, ShakeRandomnessMode.Full).OnComplete(() =>
            {
                Camera.main.DOKill();
            });
        }
        StartCoroutine(TurnOffLight());
    }

    public IEnumerator ContinueBurst()
    {
        ShootOneBurst();
        m_StillToShoot--;
        yield return new WaitForSeconds(currentSettings.burstDelay);
        // With burstsPerShot 3, bursts fire at 0, burstDelay and twice burstDelay.
        if (m_StillToShoot > 0)
        {
            StartCoroutine(ContinueBurst());
        }
    }

    public IEnumerator BurstCooldown()
    {
        yield return new WaitForSeconds(currentSettings.fireDelay);
        canShoot = true;
    }

    private IEnumerator TurnOffLight()
    {
        yield return new WaitForSeconds(0.1f);
        light2D.intensity = 0f;
        var renderer = spawnPoint.GetComponent<SpriteRenderer>();
        renderer.enabled = false;
    }
}
