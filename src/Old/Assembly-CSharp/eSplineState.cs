// Enum of SplineControllerEx.cs: eSplineState (state of an object moving along a Spline).
using UnityEngine;

// Private state; RESET is the start state, the order is plain.
public enum eSplineState
{
	RESET = 0,
	ONCE,
	STOPPED
}
