// LightingBoltSimple: the lightning bolt drawn from a lightning bullet to its target.
using UnityEngine;
using System.Collections;

// The bolt is a stretched child object (bolt) between the bullet that carries this script and the target, which
// flickers sideways by up to jitter while the bullet flies; it goes with the bullet.
[System.Serializable]
public class LightingBoltSimple : MonoBehaviour
{
	public Transform target;
	public Transform bolt;
	public float jitter = 1.0f;

	public virtual void PrepareBoltMovement()
	{
		UpdateBolt();
	}

	public virtual IEnumerator StartBoltMovement()
	{
		while (target)
		{
			UpdateBolt();
			yield return null;
		}
	}

	void UpdateBolt()
	{
		if (!bolt || !target)
			return;

		Vector3 from = target.position;
		Vector3 to = transform.position;
		Vector3 offset = new Vector3(Random.Range(-jitter, jitter), 0, Random.Range(-jitter, jitter));

		bolt.position = (from + to) * 0.5f + offset;
		if (to != from)
			bolt.rotation = Quaternion.LookRotation(to - from);
		bolt.localScale = new Vector3(1, 1, Vector3.Distance(from, to));
	}
}
