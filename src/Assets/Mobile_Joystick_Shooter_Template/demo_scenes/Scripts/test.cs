/*
 * Editor helper: when the object is selected, draws a white wire cube matching its renderer bounds
 * and a wire sphere through the box corners.
 */
using UnityEngine;

[System.Serializable]
public class test : MonoBehaviour
{

    //*********************************************************************
    //*				OnDrawGizmosSelected()
    //*********************************************************************
    public virtual void OnDrawGizmosSelected()
    {
        Vector3 center = renderer.bounds.center;
        float radius = renderer.bounds.extents.magnitude;
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(center, radius);
        Gizmos.DrawWireCube(center, renderer.bounds.size);
    }

    public virtual void Main ()
    {
    }
}
