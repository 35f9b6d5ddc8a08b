/*
 * Spawns an object at a given point, either a chosen primitive, a prefab instance or an empty
 * GameObject, then applies a fixed rotation, an added scale and an optional tag. Empty objects
 * always go directly under this transform; meshed ones may go under the deepest child chain that
 * shares their mesh while Shift is held. With AutoHeight on, the spawn height is recomputed from
 * the new object's bounds so its base rests on the point. Gizmos show each child's drop to the
 * ground below and lines joining the points under children tagged "RoadPoint".
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class EzPointer : MonoBehaviour
{
    public Vector3 position;

    public bool usePrimitive;
    public PrimitiveType primitive;

    public GameObject insertPrefab;

    public bool AutoHeight = false;
    public float insertHeight = 0.0f;

    public Vector3 rotation = Vector3.zero;
    public Vector3 addScale = Vector3.zero;

    public string assignTagName = string.Empty;

    public GizmosOption gizmosOption = new GizmosOption();

    public bool addEzPComponent = false;
    public ClickAction clickAction;

    public void Insert(Vector3 point, Vector3 from)
    {
        GameObject go = null;

        if (usePrimitive)
        {
            go = GameObject.CreatePrimitive(primitive);
        }
        else if (insertPrefab) go = Instantiate(insertPrefab) as GameObject;

        else
            go = new GameObject("Insert");

        // An empty tag name leaves the spawned object's tag unchanged.
        if (assignTagName != string.Empty) go.tag = assignTagName;

        go.transform.rotation = Quaternion.Euler(rotation);
        // Adds to the existing scale rather than replacing it, so addScale (1,0,0) on a unit cube
        // gives (2,1,1).
        go.transform.localScale += addScale;

        if (!usePrimitive && insertPrefab == null)
        {
            go.transform.parent = transform;
        }
        else
        {
            go.transform.parent = GetParent(go.GetComponentInChildren<MeshFilter>().sharedMesh);
            // Worked case: a unit cube primitive sits at y 0 with bounds.min.y -0.5, giving
            // insertHeight 0.5. The field keeps this value, so later inserts reuse it unless
            // recomputed.
            if (AutoHeight)
            {
                insertHeight = go.transform.position.y;
                insertHeight -= go.GetComponentInChildren<Renderer>().bounds.min.y;
            }
        }

        // Position is set last, after parenting and the height measurement, so the offset lifts
        // the object's bottom to the clicked point.
        go.transform.position = point + Vector3.up * insertHeight;

    }
    private Transform GetParent(Mesh mesh)
    {
        // Without Shift the new object becomes a direct child of this transform.
        if (Event.current.shift)
        {
            return GetLastChild(transform, mesh);
        }

         return transform;
    }

    /// <summary>
    /// At each level it keeps the last child whose first MeshFilter uses the same mesh, then
    /// descends into it. If the root has A and B both with mesh M, and B holds C with M, the result
    /// is C.
    /// </summary>
    private Transform GetLastChild(Transform t, Mesh mesh)
    {
        Transform sameT = null;
        
        foreach (Transform child in t)
        {
            if(child.GetComponentInChildren<MeshFilter>() == null)
                continue;
            if (child.GetComponentInChildren<MeshFilter>().sharedMesh != mesh)
                continue;

            sameT = child;
        }

        if (sameT == null)
        {
            return t; 
        }

        return GetLastChild( sameT, mesh);
    }


    /// <summary>
    /// For every direct child, a downward raycast marks the child with a sphere of sphereSize1, the
    /// hit point with one of shpereSize2, and joins them with a line; children with nothing below
    /// are skipped.
    /// </summary>
    void DrawGizmos()
    {

        if (gizmosOption.drawHeight)
        {
            foreach (Transform child in transform)
            {

                Gizmos.color = Color.red;
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(child.position, -Vector3.up, out hit))
                {
                    Gizmos.DrawSphere(child.position, gizmosOption.sphereSize1);
                    Gizmos.DrawSphere(hit.point, gizmosOption.shpereSize2);
                    Gizmos.DrawLine(child.position, hit.point);
                }
            }
        }
    }



    void OnDrawGizmos()
    {
        if (gizmosOption.drawState == GizmosOption.DrawState.fulltime) DrawGizmos();


        // Draw Linked
        List<Transform> points = new List<Transform>();

        // Only direct children tagged "RoadPoint" are treated as paths; their own children are the
        // path's points in order.
        foreach (Transform t in transform)
            {
                if( t.tag != "RoadPoint")
                    continue;
                points.Add(t);
            }

        foreach (Transform t in points)
        {
            List<Transform> pathPoints = new List<Transform>();
            foreach (Transform point in t)
            {
                pathPoints.Add(point);
            }

            for(int i = 0; i < pathPoints.Count-1; i++)
            {
                Transform cur = pathPoints[i];
                Transform next = pathPoints[i+1];

                if(next == null) break;

                Gizmos.color = Color.red;

                Vector3 from = cur.position;
                Vector3 to = next.position;

                // Each line end is raised to the top of that point's renderer bounds so the line
                // runs over the objects.
                from.y = cur.renderer.bounds.max.y;
                to.y =  next.renderer.bounds.max.y;

                Gizmos.DrawLine(from, to);

                cur = next;
            }
        }


    }

    void OnDrawGizmosSelected()
    {
        // The selected mode draws the height gizmos only while this object is selected.
        if (gizmosOption.drawState == GizmosOption.DrawState.selected) DrawGizmos();
    }
}

/// <summary>
/// Settings for the height gizmos; drawState chooses whether OnDrawGizmos or OnDrawGizmosSelected
/// draws them.
/// </summary>
[System.Serializable]
public class GizmosOption
{

    public bool drawHeight = true;

    [Range(0.0f, 10.0f)]
    public float sphereSize1 = 1.0f;
    [Range(0.0f, 10.0f)]
    public float shpereSize2 = 1.0f;

    public enum DrawState { fulltime, selected }
    public DrawState drawState = DrawState.selected;
}

[System.Serializable]
public class ClickAction
{
}
