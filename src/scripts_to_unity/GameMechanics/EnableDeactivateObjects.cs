/*
 * Each time this component is enabled, every object in deactivate_objects is switched off along
 * with its children; disabling it re-enables nothing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class EnableDeactivateObjects : MonoBehaviour
{
	public GameObject[] deactivate_objects;

	public virtual void OnEnable()
	{
		for (int i = 0; i < Extensions.get_length(deactivate_objects); i = checked(i + 1))
			this.deactivate_objects[i].SetActiveRecursively(false);
	}

	public virtual void Main()
	{
	}
}
