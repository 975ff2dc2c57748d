/*
 * Destroys its object lifespan seconds after Start, 0.1 by default.
 */
using UnityEngine;

public class TimedDeath : MonoBehaviour
{
    public float lifespan = .1f;
    
    void Start()
    {
        Destroy(gameObject, lifespan);
    }

}
