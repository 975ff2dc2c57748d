/*
 * Writes the non-public shape path and path hash fields of a ShadowCaster2D through reflection.
 */
using UnityEngine.Rendering.Universal;
using UnityEngine;
using System.Reflection;

public static class ShadowCaster2DExtensions
{
    public static void SetPath(this ShadowCaster2D shadowCaster, Vector3[] path)
    {
        // GetField returns null if no such field exists, and calling SetValue on that null then
        // throws NullReferenceException.
        typeof(ShadowCaster2D).GetField("m_ShapePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(shadowCaster, path);
    }

    public static void SetPathHash(this ShadowCaster2D shadowCaster, int hash)
    {
        typeof(ShadowCaster2D).GetField("m_ShapePathHash", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(shadowCaster, hash);
    }
}
