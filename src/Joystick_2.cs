// Joystick_2: the on-screen joystick of the Joypad control type.
using UnityEngine;

// Shell: members called by the game; the behaviour is written with the controls work.
[System.Serializable]
public class Joystick_2 : MonoBehaviour
{
	public Vector2 position = Vector2.zero;

	public virtual void InitJoystick()
	{
	}

	public virtual void UpdateInternal()
	{
	}

	public virtual void ResetInternal()
	{
	}
}
