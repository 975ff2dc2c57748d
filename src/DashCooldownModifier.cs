/*
 * Asset that adds a difference to the base dash cooldown. Apply stores the previous value, and
 * Revert puts it back.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Dash Cooldown", menuName = "Modifiers/Dash Cooldown")]
public class DashCooldownModifier : AModifier
{
    public float CooldownDifference;

    public float minCooldownAllowed = .5f;

    float m_baseValue;

    public override void Apply()
    {
        // The saved value is both the restore point for Revert and the comparison base. Example: 3
        // plus -1 gives 2, which is at least 0.5, so the cooldown becomes 2.
        m_baseValue = SmartSingleton<Game>.Instance.baseDashCooldown;
        if (SmartSingleton<Game>.Instance.baseDashCooldown + CooldownDifference < minCooldownAllowed)
        {
            SmartSingleton<Game>.Instance.baseDashCooldown = m_baseValue;
        } else
        {
            SmartSingleton<Game>.Instance.baseDashCooldown += CooldownDifference;
        }
    }

    public override void Revert()
    {
        SmartSingleton<Game>.Instance.baseDashCooldown = m_baseValue;
    }
}
