/*
 * On pickup, reverses every live enemy bullet and gives it the player bullet tag, layer and
 * colour, so enemies take damage from it. The pickup then removes itself once its sound clip has
 * played.
 */
using UnityEngine;

public class BlankPickUp : IChangeStatePickUp
{
    public override void PickUp(GameObject player)
    {
        foreach(Bullet bullet in Game.Instance.AllEnemyBullets)
        {
            if (bullet != null)
            {
                bullet.transform.up *= -1;
                bullet.gameObject.tag = "Bullet";
                bullet.gameObject.layer = 8;
                bullet.gameObject.GetComponent<SpriteRenderer>().color = Game.Instance.bulletColor;
            }
        }
        Destroy(gameObject, GetComponent<AudioSource>().clip.length);
    }
}
