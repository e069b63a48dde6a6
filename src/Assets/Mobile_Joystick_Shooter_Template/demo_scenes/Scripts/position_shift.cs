/*
 * Drifts the object by pos_shift units per second while enabled; StartMovement and InvertMovement
 * re-enable it with the Awake velocity, forward or negated.
 */
using UnityEngine;

[System.Serializable]
public class position_shift : MonoBehaviour
{
    public Vector3 pos_shift;
    private Vector3 m_out_shift;

    public position_shift ()  {
        pos_shift = Vector3.zero;
    }

    public virtual void Update ()
    {
        transform.position += pos_shift*Time.deltaTime;
    }

    public virtual void Awake ()
    {
        m_out_shift = pos_shift;
    }

    // the drift out (a boss's moving parts come out)
    public virtual void StartMovement ()
    {
        pos_shift = m_out_shift;
        enabled = true;
    }

    // the drift back
    public virtual void InvertMovement ()
    {
        // Negates the saved value, so repeated calls never flip it back.
        pos_shift = -m_out_shift;
        enabled = true;
    }

    public virtual void Main ()
    {
    }
}
