/*
 * Steering that accelerates toward the path point nearest to where the enemy will be lookAhead
 * units ahead along its facing, at the game's base enemy acceleration.
 */
using System.Collections.Generic;
using UnityEngine;

public class FollowPathBehavior : Steering
{
    [HideInInspector] public List<Vector2> path;

    public float lookAhead;

    public override SteeringData GetSteering(SteeringBehaviorBase steeringbase)
    {
        var result = new SteeringData();

        var futurePosition = (Vector2) transform.position + (Vector2) transform.up.normalized * lookAhead;
        // An empty path gives zero force, but ProjectPoint reads path[1], so any non-empty path
        // needs at least two points.
        if (path.Count == 0)
        {
            return result;
        }

        var projectedPoint = ProjectPoint(futurePosition);
        result.linear = projectedPoint - (Vector2) transform.position;
        result.linear.Normalize();
        result.linear *= Game.Instance.enemyBaseAcceleration;

        return result;
    }

    /// <summary>
    /// Clamps the point onto each segment by its projection t and keeps the closest result. For
    /// segment (0,0)-(4,0) and point (1,3), t is 0.25 and the candidate is (1,0).
    /// </summary>
    public Vector2 ProjectPoint(Vector2 point)
    {
        var bestPoint = path[1];
        var minDistance = Vector2.Distance(bestPoint, point);

        for (var i = 0; i < path.Count - 1; i++)
        {
            var direction = (path[i + 1] - path[i]);
            var pointRelativeToStart = point - path[i];
            var t = Vector2.Dot(direction, pointRelativeToStart) / Vector2.Dot(direction, direction);
            Vector2 potentialBestPoint;
            if (t < 0)
            {
                // Before the first segment, path[1] is used instead of path[0], so the position
                // where the path was built is never chosen.
                potentialBestPoint =  i == 0 ? path[1] : path[i]; 
            }
            else if (t > 1)

            {
                potentialBestPoint = path[i + 1];
            }
            else
            {
                potentialBestPoint = path[i] + t * direction;
            }

            var distanceToPotentialBestPoint = Vector2.Distance(point, potentialBestPoint);

            if (distanceToPotentialBestPoint < minDistance)
            {
                minDistance = distanceToPotentialBestPoint;
                bestPoint = potentialBestPoint;
            }
        }

        return bestPoint;
    }
}
