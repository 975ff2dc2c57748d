/*
 * Base for steering components, each giving a force and a weight that SteeringBehaviorBase
 * combines.
 */
using UnityEngine;

public abstract class Steering : MonoBehaviour
{
    public float weight = 1;
    public abstract SteeringData GetSteering(SteeringBehaviorBase steeringbase);
    public float GetWeight()
    {
        return weight;
    }

}
