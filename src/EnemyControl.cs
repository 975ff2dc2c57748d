/*
 * Tracks enemy health and takes damage from Bullet-tagged hits scaled by the player damage
 * multiplier. On first reaching zero it scores, may spawn a random drop, unregisters itself,
 * spawns a death effect and is destroyed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
    public GameObject deathAnim;

    public int health = 100;
    public int scoreValue = 25;
    public List<GameObject> drops = new List<GameObject>();
    public float dropProbab = .15f;

    private bool dead;
    
    void Start()
    {
        // The inspector health value is overwritten here by the game-wide base.
        health = Game.Instance.baseMaxEnemyHP;
    }

    void TakeDamage(int damage)
    {
        health -= damage;
        // The dead flag stops Die from running twice when more hits land before Destroy takes
        // effect.
        if (health <= 0 && !dead)
        {
            dead = true;
            Die();
        }
    }

    void Die()
    {
        Game.Instance.AddScore(scoreValue);
        if (UnityEngine.Random.Range(0f, 1f) < dropProbab)
        {
            GameObject drop = drops[UnityEngine.Random.Range(0, drops.Count)];
            Instantiate(drop, transform.position, Quaternion.identity);
        }
        
        Game.Instance.RemoveEnemy(gameObject);
        Instantiate(deathAnim, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Bullet"))
        {
            TakeDamage((int) (collision.gameObject.GetComponent<Bullet>().currentSettings.damage *
                              Game.Instance.playerBulletDamage));
            Destroy(collision.gameObject);
        }

    }
}
