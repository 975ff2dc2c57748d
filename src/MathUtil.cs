/*
 * Static helpers for interpolation, easing, angle-to-direction and centred random values.
 */
using UnityEngine;

public class MathUtil
{
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
    }

    public static float SmoothStep(float t)
    {
        //S(t) = 3t^2 − 2t^3
        return 3.0f * t * t - 2.0f * t * t * t;
    }

    public static Vector2 OrientationToVector(float orientation)
    {
        // The orientation is in radians. Example: 0 gives (1, 0).
        return new Vector2(Mathf.Cos(orientation), Mathf.Sin(orientation));
    }

    //For random with statistical distributions
    public static float RandomBinomial()
    {
        // Subtracting two uniform values in [0, 1] gives a value in [-1, 1] with a triangular
        // distribution peaked at 0.
        return Random.value - Random.value;
    }
}
