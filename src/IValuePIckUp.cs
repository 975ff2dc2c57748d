using UnityEngine;

/// <summary>
/// Pickup whose PickUp override only logs its value field when collected.
/// </summary>
public class IValuePIckUp : IPickUp
{
    public float value;

    public override void PickUp(GameObject player)
    {
        Debug.Log("Picked up value: " + value);
    }
}
