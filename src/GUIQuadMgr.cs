// GUIQuadMgr: builds the HUD mesh from the GUIQuadObj quads.
using UnityEngine;

// Shell: members called by the game; the behaviour is written with the HUD work.
[System.Serializable]
public class GUIQuadMgr : MonoBehaviour
{
	public virtual void DoMeshUpdate()
	{
	}
}
