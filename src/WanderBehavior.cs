using UnityEngine;

/// <summary>
/// Steers toward a point on a circle ahead of the enemy; the point drifts a little every step.
/// </summary>
public class WanderBehavior : Steering
{
    public float wanderOffset = 1.5f;
    public float wanderRadius = 1f;
    /// <summary>
    /// The most the wander angle turns in one step, in radians.
    /// </summary>
    public float wanderRate = 0.5f;

    float m_WanderOrientation;

    public override SteeringData GetSteering(SteeringBehaviorBase steeringbase)
    {
        var result = new SteeringData();
        m_WanderOrientation += MathUtil.RandomBinomial() * wanderRate;
        // The facing as an angle in radians, measured as OrientationToVector measures it.
        var orientation = Mathf.Atan2(transform.up.y, transform.up.x);
        result.linear = (Vector2) transform.up * wanderOffset +
                        MathUtil.OrientationToVector(orientation + m_WanderOrientation) * wanderRadius;
        result.linear.Normalize();
        result.linear *= Game.Instance.enemyBaseAcceleration;
        return result;
    }
}
