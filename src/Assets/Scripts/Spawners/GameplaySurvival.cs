// GameplaySurvival: the survival mode wave director; its presence turns checkpoints off.
using UnityEngine;

// Shell: members called by the game; the behaviour is written with the survival mode work.
[System.Serializable]
public class GameplaySurvival : MonoBehaviour
{
	public static GameplaySurvival s_instance;

	public virtual void AllAttackersDestroyed(attack_spline _attack_spline)
	{
	}
}
