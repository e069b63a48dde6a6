/*
 * Compares Transforms by world z so that sorting puts smaller z first: zA 2 and zB 5 give -1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TriggerComparer : IComparer
{
	public virtual int Compare( object trA, object trB )
	{
		float res = ( trB as Transform ).position.z - ( trA as Transform ).position.z;
		return res >= 0 ? res <= 0 ? 0 : -1 : 1;
	}

}
