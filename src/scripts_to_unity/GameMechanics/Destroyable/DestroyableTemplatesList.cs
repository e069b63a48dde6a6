/*
 * Stores an inspector-editable array of paired GameObject references, each with a boolean flag, on
 * a MonoBehaviour component.
 */
using System;
using UnityEngine;
[Serializable]
public class DestroyableTemplateInfo
{
	public GameObject normal_object;
	public GameObject destroyed_object;
	public bool create_instance;
}

[Serializable]
public class DestroyableTemplatesList : MonoBehaviour
{
	public DestroyableTemplateInfo[] destroyable_list;

	public virtual void Main()
	{
	}
}
