/*
 * Moves an enemy toward a spot within shootingDistance of its target with a clear line of sight to
 * it. While it is not in such a spot, each frame it runs a time-limited grid search and gives the
 * path to FollowPathBehavior at full weight, with WanderBehavior muted; once it is there, the
 * weights swap. Facing turns from the travel direction toward the target as time in a good spot
 * builds up.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class EnemyMovement : MonoBehaviour
{
    #region Private Variables

    private FollowPathBehavior m_PathSteering;
    private WanderBehavior m_WanderSteering;
    private List<Vector2> m_Path;
    private Rigidbody2D m_Rigidbody;

    #endregion
    
    public static Vector2Int[] DIRECTIONS =
    {
        new Vector2Int(-1, 0),
        new Vector2Int(1, 0),
        new Vector2Int(0, -1),
        new Vector2Int(0, 1)
    };

    public GameObject target;
    public LayerMask blockingLayers;
    public float timeToChangeLookDirection = 0.5f;
    public float shootingDistance;
    private float curChangeLookProgress;

    /// <summary>
    /// This is the share of the look-change time used, from 0 to 1, and values near 1 snap to
    /// exactly 1.
    /// </summary>
    private float CurT
    {
        get
        {
            var t = curChangeLookProgress / timeToChangeLookDirection;
            return !Mathf.Approximately(1, t) ? t : 1;
        }
    }

    void Start()
    {
        m_Rigidbody = gameObject.GetComponent<Rigidbody2D>();
        m_PathSteering = gameObject.GetComponent<FollowPathBehavior>();
        m_WanderSteering = gameObject.GetComponent<WanderBehavior>();
        m_Path = new List<Vector2>();
        RecalculatePath(Game.Instance.enemyThinkingTime);
    }

    void FixedUpdate()
    {
        if (target == null)
        {
            target = gameObject;
        }

        transform.up = MathUtil.Lerp(m_Rigidbody.velocity.normalized, target.transform.position - transform.position,
            MathUtil.SmoothStep(CurT));
    }

    void Update()
    {
        if (target == null)
        {
            target = gameObject;
        }

        var oldIsGoodPosition = IsGoodPosition(transform.position);
        if (!IsGoodPosition(transform.position))
        {
            if (m_PathSteering != null)
            {
                // A new path is built on each frame the position is bad, and each search is capped
                // at enemyThinkingTime seconds of real time.
                RecalculatePath(Game.Instance.enemyThinkingTime);
                m_PathSteering.path = m_Path;
                m_PathSteering.weight = 1;
            }

            if (m_WanderSteering != null)
            {
                m_WanderSteering.weight = 0;
            }
        }
        else
        {
            if (m_PathSteering != null)
            {
                m_PathSteering.weight = 0;
            }

            if (m_WanderSteering != null)
            {
                m_WanderSteering.weight = 1;
            }
        }

        // Progress rises in good spots and falls elsewhere, clamped to
        // 0..timeToChangeLookDirection. With 0.5 s, half a second in a good spot turns the enemy
        // fully to the target.
        curChangeLookProgress = Mathf.Clamp(oldIsGoodPosition
                ? curChangeLookProgress + Time.deltaTime
                : curChangeLookProgress - Time.deltaTime, 0,
            timeToChangeLookDirection);
    }

    /// <summary>
    /// Runs a best-first search over integer cells from the rounded position. It stops at the first
    /// good cell, an empty queue or the real-time deadline, then follows parent links back to build
    /// m_Path.
    /// </summary>
    public void RecalculatePath(float timeDue)
    {
        var distanceDictionary = new Dictionary<Vector2Int, float>();
        var pathDictionary = new Dictionary<Vector2Int, Vector2Int>();
        var endTime = Time.realtimeSinceStartup + timeDue;

        var startPosition = Vector2Int.RoundToInt(transform.position);

        var vertices = new SortedList<float, Vector2Int>();
        vertices.Add(0, startPosition);

        pathDictionary.Add(startPosition, startPosition);
        distanceDictionary.Add(startPosition, 0);

        var currentPosition = startPosition;


        while (vertices.Count > 0)
        {
            currentPosition = vertices.Values[0];
            vertices.RemoveAt(0);

            // The last cell taken becomes the path end, even when the search stopped on time.
            if (Time.realtimeSinceStartup > endTime || IsGoodPosition(currentPosition)) break;


            foreach (var direction in DIRECTIONS)
            {
                var nextPosition = currentPosition + direction;
                if (!IsValidMove(currentPosition, direction)) continue;
                {
                    // The cost adds the target distance of every cell on the route: start 0, a
                    // neighbour 5 away costs 6, and its neighbour 4 away costs 11.
                    var newCost = distanceDictionary[currentPosition] + 1 +
                                  Vector2.Distance(nextPosition, target.transform.position);

                    if (distanceDictionary.ContainsKey(nextPosition) && newCost >= distanceDictionary[nextPosition])
                        continue;
                    distanceDictionary[nextPosition] = newCost;
                    pathDictionary[nextPosition] = currentPosition;
                  
                  // The queue is keyed by cost, so a cell whose cost equals one already queued is
                  // not added.
                  vertices.TryAdd(newCost, nextPosition);
                }
            }
        }

        m_Path.Clear();
        while (currentPosition != startPosition)
        {
            m_Path.Add(currentPosition);
            currentPosition = pathDictionary[currentPosition];
        }

        m_Path.Add(transform.position);
        m_Path.Reverse();

        // When the path holds only the start, the target is added, since ProjectPoint reads
        // path[1].
        if (m_Path.Count < 2)
        {
            m_Path.Add(target.transform.position);
        }
    }

    /// <summary>
    /// A position is good when it is within shootingDistance and the first blockingLayers hit on a
    /// ray toward the target is the target itself, so the target must sit on one of those layers.
    /// </summary>
    public bool IsGoodPosition(Vector2 position)
    {
        if (Vector2.Distance(position, target.transform.position) > shootingDistance)
        {
            return false;
        }

        RaycastHit2D hit = Physics2D.Raycast(position, (Vector2) target.transform.position - position, Mathf.Infinity,
            blockingLayers);
        return hit.collider != null && hit.collider.gameObject == target;
    }

    /// <summary>
    /// A move is valid when no blockingLayers collider lies within one unit in that direction.
    /// </summary>
    public bool IsValidMove(Vector2 start, Vector2 direction)
    {
        var wallHit = Physics2D.Raycast(start, direction, 1,
            blockingLayers);

        return wallHit.collider == null;
    }
}
