using UnityEngine;

[System.Serializable]
public class position_shift : MonoBehaviour
{
    public Vector3 pos_shift;

    public position_shift ()  {
        pos_shift = Vector3.zero;
    }

    public virtual void Update ()
    {
        transform.position += pos_shift*Time.deltaTime;
    }

    public virtual void Main ()
    {
    }
}
