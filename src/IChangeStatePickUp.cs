/*
 * Pickup whose PickUp override writes a log message and does nothing else.
 */
using System.Collections.Generic;
using UnityEngine;

public class IChangeStatePickUp : IPickUp
{
    public List<GameObject> gameObjects;

    public override void PickUp(GameObject player)
    {
        Debug.Log("Picked up change state");
    }
}
