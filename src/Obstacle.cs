/*
 * Spawns the spawnAnim prefab at the obstacle's position when the obstacle starts.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public GameObject spawnAnim;
    void Start()
    {
        GameObject anim =Instantiate(spawnAnim, transform.position, Quaternion.identity);
    }
}
