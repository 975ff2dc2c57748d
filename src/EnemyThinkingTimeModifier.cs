/*
 * Asset that adds a difference to the enemy thinking time. Apply stores the previous value, and
 * Revert restores it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy Thinking Time", menuName = "Modifiers/Enemy Thinking Time")]
public class EnemyThinkingTimeModifier : AModifier
{
    public float thinkingTimeDifference;

    public float minimumThinkingTimeAllowed = 1;

    float m_baseValue;

    public override void Apply()
    {
        m_baseValue = SmartSingleton<Game>.Instance.enemyThinkingTime;
        // Example: a current time of 2 with a difference of 0.5 gives 2.5, which is at least the
        // minimum of 1, so it is added. The comparison uses the value from before the change.
        if (SmartSingleton<Game>.Instance.enemyThinkingTime + thinkingTimeDifference < minimumThinkingTimeAllowed)
        {
            SmartSingleton<Game>.Instance.enemyThinkingTime = m_baseValue;
        }
        else
        {
            SmartSingleton<Game>.Instance.enemyThinkingTime += thinkingTimeDifference;
        }
    }

    public override void Revert()
    {
        SmartSingleton<Game>.Instance.enemyThinkingTime = m_baseValue;
    }
}
