// LightingBoltSimple: the lightning bolt drawn from a lightning bullet to its target.
using UnityEngine;
using System.Collections;

// Shell: members called by the game; the behaviour is written with the lightning weapon work.
[System.Serializable]
public class LightingBoltSimple : MonoBehaviour
{
	public Transform target;

	public virtual void PrepareBoltMovement()
	{
	}

	public virtual IEnumerator StartBoltMovement()
	{
		yield break;
	}
}
