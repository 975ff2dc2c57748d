/*
 * Scatters random prefabs over the painted cells of a tilemap and records them by position, so
 * none are stacked and all can be removed later. Start caches the tilemap's cell bounds, so it has
 * to run before Spawn. Spawn keeps drawing cells, skipping empty ones and those near
 * spawnPosition, and stores each placed object in a dictionary keyed by position. ResetObjects
 * destroys everything recorded and empties the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class SpawnObjects : MonoBehaviour
{
    [SerializeField]private List<GameObject> spawnObjects = new List<GameObject>();
    [SerializeField] private Tilemap spawnZone;
    [SerializeField] private Vector2 spawnPosition = Vector2.zero;
    /// <summary>
    /// Keys are exact positions; a BigObstacle is stored under four keys: its own, plus the three
    /// neighbours one unit right, up and diagonal.
    /// </summary>
    Dictionary<Vector3, GameObject> spawnedObjects = new Dictionary<Vector3, GameObject>();

    private int x_max, x_min;
    private int y_max, y_min;

    void Start()
    {

        x_max = spawnZone.cellBounds.xMax;
        x_min = spawnZone.cellBounds.xMin;
        y_max = spawnZone.cellBounds.yMax;
        y_min = spawnZone.cellBounds.yMin;
    }

    public void Spawn(int amount = 10)
    {

        for (int i = 0; i < amount; i++)
        {
            // The integer Random.Range excludes its upper bound, which matches the exclusive xMax
            // and yMax of cellBounds.
            int x = Random.Range(x_min, x_max);
            int y = Random.Range(y_min, y_max);

            Vector3 spawnVector = spawnZone.CellToLocal(new Vector3Int(x, y, 0)) + (Vector3.right + Vector3.up);
            // Rejects cells without a tile, and cells within 2 units of spawnPosition on both
            // axes, which is a 4 by 4 square around it.
            if (spawnZone.GetTile(new Vector3Int(x, y, 0)) == null || (Mathf.Abs(spawnVector.x - spawnPosition.x) < 2f && Mathf.Abs(spawnVector.y - spawnPosition.y) < 2f))
            {
                // Each rejected draw raises amount so that another draw is tried; once i passes
                // 50, the next rejection ends Spawn, so fewer objects than requested may appear.
                amount++;
                if (i > 50)
                {
                    return;
                }
            }
            else
            {
                int nombreAleatoire = Random.Range(0, spawnObjects.Count);
                if (spawnObjects[nombreAleatoire].tag == "BigObstacle")
                {
                    if (!(spawnedObjects.ContainsKey(spawnVector) || spawnedObjects.ContainsKey(spawnVector + new Vector3(1, 0, 0)) || spawnedObjects.ContainsKey(spawnVector + new Vector3(1, 1, 0)) || spawnedObjects.ContainsKey(spawnVector + new Vector3(0, 1, 0))) && spawnVector.x < x_max && spawnVector.y < y_max)
                    {
                        GameObject obj = Instantiate(spawnObjects[nombreAleatoire], spawnVector, new Quaternion());

                        spawnedObjects.Add(spawnVector + new Vector3(1, 0, 0), obj);
                        spawnedObjects.Add(spawnVector + new Vector3(1, 1, 0), obj);
                        spawnedObjects.Add(spawnVector + new Vector3(0, 1, 0), obj);

                        // The guard above checked all four keys, so none of these Add calls meets
                        // a duplicate key.
                        spawnedObjects.Add(spawnVector, obj);
                    }
                    else
                    {
                        if (i > 50)
                        {
                            return;
                        }
                        amount++;
                    }
                }
                else
                {
                    if (!spawnedObjects.ContainsKey(spawnVector))
                    {
                        GameObject obj = Instantiate(spawnObjects[nombreAleatoire], spawnVector, new Quaternion());
                        spawnedObjects.Add(spawnVector, obj);
                    }
                    else
                    {
                        if (i > 50)
                        {
                            return;
                        }
                        amount++;
                    }
                }
            }
        }
    }

    public void ResetObjects()
    {
        foreach (KeyValuePair<Vector3, GameObject> kvp in spawnedObjects)
        {
            if (kvp.Value != null)
            {
                Destroy(kvp.Value);
            }

        }
        spawnedObjects.Clear();
        return;
    }

}
