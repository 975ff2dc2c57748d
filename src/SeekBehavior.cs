/*
 * Steering that pushes straight toward its target at the base enemy acceleration, with no angular
 * part. A target on the same spot gives zero force.
 */
using UnityEngine;

public class SeekBehavior : Steering
{
    public GameObject target;
    public override SteeringData GetSteering(SteeringBehaviorBase steeringbase)
    {
        SteeringData result = new SteeringData();
        result.linear = ((Vector2) (target.transform.position - transform.position));
        result.linear.Normalize();
        result.linear = result.linear * Game.Instance.enemyBaseAcceleration;
        result.angular = 0;
        return result;
    }
}
