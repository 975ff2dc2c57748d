/*
 * Freezes every live enemy bullet for timeToLive seconds, then removes itself once its sound clip
 * has played.
 */
using UnityEngine;

public class FreezePickUp : ITimedPickUp
{
   public override void PickUp(GameObject player)
   {
      foreach (Bullet bullet in Game.Instance.AllEnemyBullets)
      {
         if (bullet != null)
         {
            bullet.GetComponent<Bullet>().Freeze(timeToLive);
         }
      }
       Destroy(gameObject, GetComponent<AudioSource>().clip.length);
   }
}
