/*
 * Draws a line from startPoint to the first collider hit on layerMask along this object's up
 * direction, or 1000 units ahead if the ray hits nothing.
 */
using UnityEngine;
public class LaserPointer : MonoBehaviour
{
    public LineRenderer laserRenderer;
    public LayerMask layerMask;

    Vector3[] laserPointerPoints;
    public GameObject startPoint;

    // Start is called before the first frame update
    void Start()
    {
        // Update writes into this two-point buffer, so Start must run first.
        laserPointerPoints = new Vector3[2];
    }

    // Update is called once per frame
    void Update()
    {
        laserPointerPoints[0] = startPoint.transform.position;
        // The ray starts at this object, not at startPoint, so the drawn line can begin away from
        // the ray's origin.
        var hit = Physics2D.Raycast(this.gameObject.transform.position, this.gameObject.transform.up, Mathf.Infinity, layerMask);
        if (hit.collider != null)
        {
            laserPointerPoints[1] = hit.point;
        } else
        {
            laserPointerPoints[1] = this.gameObject.transform.position + this.gameObject.transform.up * 1000;
        }
        laserRenderer.SetPositions(laserPointerPoints);
    }
}
