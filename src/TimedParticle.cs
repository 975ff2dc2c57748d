/*
 * Destroys its own GameObject lifespan seconds after Start.
 */
using DG.Tweening;
using UnityEngine;

public class TimedParticle : MonoBehaviour
{
    public float lifespan = .1f;

    private void Start()
    {
        Destroy(gameObject, lifespan);
    }
}
