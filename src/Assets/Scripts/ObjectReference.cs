// ObjectReference: points from an intact house, factory or burnable object to its destroyed version (ExplosionVolumetric swaps them).
using UnityEngine;

[System.Serializable]
public class ObjectReference : MonoBehaviour
{
	public GameObject object_reference;
}
