/*
 * Drives the player each frame: keyboard movement checked against walls, facing the mouse, a dash
 * with a cooldown, shooting through the Weapon component and pausing on Escape. Move and Dash
 * share the last non-zero direction. On collision, walls undo the frame's move and enemy bullets
 * subtract scaled damage, with the new health reported to the HUD.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using MyBox;

public class PlayerController : MonoBehaviour
{
    public SpriteRenderer spriteRender;
    public AudioSource audioSource;
    /// <summary>
    /// Last non-zero move direction; it is kept after the keys are released, so Dash still has a
    /// direction.
    /// </summary>
    private Vector3 _last_direction = Vector3.zero;
    private Camera mainCamera;
    bool canDash = true;
    public int Health = 100;
    public int Damage = 10;
    public List<Sprite> sprites;
    private Vector3 last_move = Vector3.zero;
    private Sprite Idle;

    private bool isPlaying = false;
    public bool Automtic = false;
    /// <summary>
    /// Set after a non-automatic shot and cleared when the left button is released, so holding the
    /// button fires only once.
    /// </summary>
    private bool shut = false;

    //Jen pour la collision

    private Vector3 lastPos = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
        Idle = spriteRender.sprite;
    }

    // Update is called once per frame
    void Update()
    {
        // Saved before moving, so OnCollisionEnter2D can put the player back after hitting a wall.
        lastPos = transform.position;

        Move();
        LookAtMouse();

        if (Input.GetKeyDown(KeyCode.Space) && canDash)
        {
            Dash();
        }
        if (Input.GetMouseButton(0) && !shut) Shoot();
        if (Input.GetMouseButtonUp(0)) shut = false;

        // Skipped while time is already 0, so PauseGame never records 0 as the time scale to
        // restore.
        if (Input.GetKeyDown(KeyCode.Escape) && !MyMath.Approximately(Time.timeScale, 0f))
        {
            HUD.Instance.pauser.PauseGame();
        }
    }

    void Move()
    {
        // GetAxis is smoothed, so checking the buttons stops movement as soon as the keys are
        // released.
        if (Input.GetButton("Vertical") || Input.GetButton("Horizontal"))
        {
            float x = Input.GetAxis("Horizontal");
            float y = Input.GetAxis("Vertical");
            last_move = new Vector3(x, y, 0f).normalized;
        }
        else
            last_move = Vector3.zero;

        if (last_move != Vector3.zero)
        {
            _last_direction = last_move;
            // The step is playerBaseAcceleration units per second, so 5 at 60 fps is about 0.083
            // units per frame; it is taken only if a ray of that length hits no Wall or PlayerWall
            // collider.
            var Target = transform.position + Game.Instance.playerBaseAcceleration * Time.deltaTime * last_move;
            if (Physics2D.Raycast(transform.position, last_move, Game.Instance.playerBaseAcceleration * Time.deltaTime, LayerMask.GetMask("Wall", "PlayerWall")).collider == null)
                transform.position = Target;
        }

        if (last_move != Vector3.zero)
        {
            if (!isPlaying)
            {
                StartCoroutine(Animate());
            }
        }
        else
        {
            spriteRender.sprite = Idle;
        }
    }
    void LookAtMouse()
    {
        Vector3 directionToLookAt = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        directionToLookAt.z = 0;
        transform.up = directionToLookAt;
    }

    private void Dash()
    {
        if (_last_direction != Vector3.zero && canDash)
        {
            // The ray skips the Player and PlayerWall layers, so neither the player's own collider
            // nor PlayerWall colliders shorten a dash.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, _last_direction, Game.Instance.baseDashDistance, ~LayerMask.GetMask("Player", "PlayerWall"));
            Vector3 target;
            if (hit.collider != null)
            {
                // Stops 0.5 units before the hit point instead of on the collider; closer than that,
                // the player stays where it is.
                target = transform.position + _last_direction * Mathf.Max(hit.distance - .5f, 0f);
            }
            else
            {
                target = transform.position + _last_direction * Game.Instance.baseDashDistance;
            }


            transform.DOMove(target, .1f);
            canDash = false;
            HUD.Instance.DashBarUpdate(Game.Instance.baseDashCooldown);
            StartCoroutine(DashCooldownTimer());
        }
    }

    void Shoot()
    {
        GetComponent<Weapon>().Shoot();
        if (!Automtic)
        {
            shut = true;
        }
    }

    IEnumerator DashCooldownTimer()
    {
        // WaitForSeconds uses scaled time, so the cooldown stops while the game is paused.
        yield return new WaitForSeconds(Game.Instance.baseDashCooldown);
        canDash = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            transform.position = lastPos;
        }

        if (collision.gameObject.CompareTag("EnemyBullet"))
        {
            // Example: bullet damage 3 and factor 0.5 give 1.5, which the cast truncates to 1.
            Health -= (int)(collision.gameObject.GetComponent<Bullet>().currentSettings.damage * Game.Instance.enemyBulletDamage);
            HUD.Instance.HealthBarUpdate(Health);

            if (Health <= 0)
            {
                Game.Instance.KillPlayer();
            }
        }
    }
    IEnumerator Animate()
    {
        isPlaying = true;
        // Each sprite shows for 1/acceleration seconds, for example 0.2 s at acceleration 5, so
        // faster movement animates faster.
        float frameTime = 1f / (Game.Instance.playerBaseAcceleration);
        foreach (Sprite sprite in sprites)
        {
            if (last_move == Vector3.zero)
            {
                break;
            }
            spriteRender.sprite = sprite;
            if (!audioSource.isPlaying) audioSource.Play();
            yield return new WaitForSeconds(frameTime);
        }
        isPlaying = false;

    }
}
