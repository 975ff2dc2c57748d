/*
 * Each physics step, unless frozen, moves a bullet along its up vector at the shared player or
 * enemy speed scaled by its settings. On any collision it leaves the matching shared bullet list
 * and is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D),typeof(Collider2D))]
public class Bullet : MonoBehaviour
{
    private Rigidbody2D m_Rigidbody;
    private bool m_PlayerBullet;
    private bool m_Frozen;
    public BulletSettings currentSettings;
    void Start()
    {
        // Player or enemy is fixed from the tag here, so a later tag change does not alter the
        // speed used.
        m_PlayerBullet = gameObject.CompareTag("Bullet");
        m_Rigidbody = gameObject.GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (!m_Frozen)
        {
            m_Rigidbody.MovePosition(transform.position + (m_PlayerBullet ? Game.Instance.playerBulletSpeed : Game.Instance.enemyBulletSpeed) * currentSettings.bulletSpeed * transform.up);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (m_PlayerBullet)
        {
            Game.Instance.AllPlayerBullets.Remove(this);
        }
        else
        {
            Game.Instance.AllEnemyBullets.Remove(this);
        }
        StopCoroutine("Unfreeze");
        Destroy(gameObject);
    }
    
    public void Freeze(float time)
    {
        m_Frozen = true;
        // Each Freeze starts its own timer, and the first timer to finish clears the flag, so
        // overlapping freezes end at the earliest end time.
        StartCoroutine(Unfreeze(time));
    }
    
    private IEnumerator Unfreeze(float time)
    {
        yield return new WaitForSeconds(time);
        m_Frozen = false;
    }
}
