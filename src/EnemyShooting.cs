/*
 * Each frame, fires the Weapon whenever EnemyMovement reports a good position, meaning in range
 * with a clear line of sight to the target.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyMovement), typeof(Weapon))]
public class EnemyShooting : MonoBehaviour
{
    [HideInInspector] public EnemyMovement movement;

    [HideInInspector] public Weapon weapon;

    void Start()
    {
        movement = gameObject.GetComponent<EnemyMovement>();
        weapon = gameObject.GetComponent<Weapon>();
    }

    void Update()
    {
        if (movement.IsGoodPosition(transform.position))
        {
            weapon.Shoot();
        }
    }
}
