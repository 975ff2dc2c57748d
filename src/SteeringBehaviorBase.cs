/*
 * Each physics step, sums every Steering component's linear force times its weight, caps the total
 * at the base enemy acceleration plus accelerationDifference, and applies the result as a force on
 * the Rigidbody2D.
 */
using UnityEngine;

public class SteeringBehaviorBase : MonoBehaviour
{
    [HideInInspector] public float drag = 1;

    private Rigidbody2D m_Rigidbody;

    private Steering[] m_Steerings;

    public float accelerationDifference;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody2D>();
        m_Steerings = GetComponents<Steering>();
        m_Rigidbody.drag = drag;
    }

    private void FixedUpdate()
    {
        var maxAcceleration = accelerationDifference + Game.Instance.enemyBaseAcceleration;
        Vector2 accelerationVector = Vector2.zero;
        foreach (var steering in m_Steerings)
        {
            SteeringData steeringData = steering.GetSteering(this);
            accelerationVector += steeringData.linear * steering.GetWeight();
        }

        // With a cap of 5, a summed vector of length 8 becomes length 5 in the same direction.
        if (accelerationVector.magnitude > maxAcceleration)
        {
            accelerationVector.Normalize();
            accelerationVector *= maxAcceleration;
        }

        m_Rigidbody.AddForce(accelerationVector);
    }
}
