/*
 * Halves the global time scale while active and sets it back to 1 when restored.
 */
using UnityEngine;

public class BulletTIme : ITimedPickUp
{
    public override void PickUp(GameObject player)
    {
        Time.timeScale = .5f;
        base.PickUp(player);
    }
    
    public override void Restore()
    {
        Time.timeScale = 1;
    }

}
