/*
 * Rebuilds a composite collider's 2D shadow casters. The ShadowCaster2D objects directly under the
 * collider are destroyed, then each collider path gets a new static child whose caster takes that
 * path's points through reflection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class ShadowCaster2DGenerator
{
    public static void GenerateTilemapShadowCasters(CompositeCollider2D collider, bool selfShadows)
    {
        ShadowCaster2D[] shadowCasters = collider.GetComponentsInChildren<ShadowCaster2D>();

        for (var i = 0; i < shadowCasters.Length; i++)
        {
            // Only direct children are removed; DestroyImmediate deletes them at once, even in the
            // editor outside play mode.
            if (shadowCasters[i].transform.parent == collider.transform)
                Object.DestroyImmediate(shadowCasters[i].gameObject);
        }

        int pathCount = collider.pathCount;
        var path = new List<Vector2>();
        var vertices = new List<Vector3>();

        for (int i = 0; i < pathCount; i++)
        {
            collider.GetPath(i, path);

            var shadowCasterGameObject = new GameObject("ShadowCaster2D");
            shadowCasterGameObject.isStatic = true;

            shadowCasterGameObject.transform.SetParent(collider.transform, false);

            for (var j = 0; j < path.Count; j++)
                vertices.Add((Vector3)path[j]);

            var shadowCaster2d = shadowCasterGameObject.AddComponent<ShadowCaster2D>();

            shadowCaster2d.SetPath(vertices.ToArray());
            shadowCaster2d.SetPathHash(Random.Range(int.MinValue, int.MaxValue));

            shadowCaster2d.selfShadows = selfShadows;
            shadowCaster2d.Update();

            path.Clear();
            // Both lists are reused for every path, so they are emptied here to keep one path's
            // points out of the next caster.
            vertices.Clear();
        }
    }
}
