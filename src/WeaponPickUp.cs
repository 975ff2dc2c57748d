/*
 * Swaps the player's weapon settings and automatic flag on pickup, and restores the stored
 * original settings when the timer ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponPickUp : ITimedPickUp
{
    public WeaponSettings weapon;
    public bool automaticWeapon;

    public WeaponSettings m_OriginalWeapon;

    public override void PickUp(GameObject player)
    {
        player.GetComponent<PlayerController>().Automtic = automaticWeapon;
        player.GetComponent<Weapon>().currentSettings = weapon;
        SmartSingleton<Game>.Instance.lastWeaponPickup = this;
        base.PickUp(player);
    }

    public override IEnumerator DestroyAfterTime(GameObject player)
    {
        yield return new WaitForSeconds(timeToLive);
        
        // Reset to original weapon settings and remove automtaic aspects
        if (SmartSingleton<Game>.Instance.lastWeaponPickup == this)
        {
            player.GetComponent<PlayerController>().Automtic = false;
            player.GetComponent<Weapon>().currentSettings = m_OriginalWeapon;
        }

        Destroy(gameObject);
    }
}
