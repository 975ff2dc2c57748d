/*
 * Modifier asset that adds AccelerationDifference to the game's shared player acceleration, never
 * going below minimumAccelerationAllowed; Revert puts back the value that Apply saved.
 */
using MyBox;
using UnityEngine;

[CreateAssetMenu(fileName = "Player Acceleration", menuName = "Modifiers/Player Acceleration")]
public class PlayerAccelerationModifier : AModifier
{
    public float minimumAccelerationAllowed = 1f;
    public float AccelerationDifference;
    private float m_baseValue;
    public override void Apply()
    {
        m_baseValue = Game.Instance.playerBaseAcceleration;
        // Example: base 2, difference -3 and minimum 1 give -1, so the acceleration is set to 1.
        if (Game.Instance.playerBaseAcceleration + AccelerationDifference < minimumAccelerationAllowed)
        {
            Game.Instance.playerBaseAcceleration = minimumAccelerationAllowed;
        }
        else
        {
            Game.Instance.playerBaseAcceleration += AccelerationDifference;
        }
    }

    public override void Revert()
    {
        Game.Instance.playerBaseAcceleration = m_baseValue;
    }
}
