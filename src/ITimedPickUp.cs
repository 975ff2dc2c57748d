using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pickup that, once collected, hides itself, waits timeToLive seconds, calls the Restore hook and
/// destroys itself.
/// </summary>
public class ITimedPickUp : IPickUp
{
    public float timeToLive = 5.0f;

    public override void PickUp(GameObject player)
    {
        // Disabling the collider stops further collisions from triggering PickUp again during the
        // wait.
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<Collider2D>().enabled = false;
        StartCoroutine(DestroyAfterTime(player));
    }

    /// <summary>
    /// If the object is destroyed earlier, for example by a level reset clearing AllPickups, the
    /// coroutine ends with it and Restore does not run.
    /// </summary>
    public virtual IEnumerator DestroyAfterTime(GameObject player)
    {
        yield return new WaitForSeconds(timeToLive);
        Restore();
        Destroy(this.gameObject);
    }

    public virtual void Restore()
    {

    }
}
