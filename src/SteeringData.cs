/*
 * Holds one steering result: a linear force and an angular value, both zero by default.
 */
using UnityEngine;

public class SteeringData
{
    public Vector2 linear;
    public float angular;
    
    public SteeringData()
    {
        linear = Vector2.zero;
        angular = 0;
    }
}
