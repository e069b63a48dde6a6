/*
 * Sorts PlayerScoreData highest score first through the non-generic IComparer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScoreComparer : IComparer
{
   public virtual int Compare(System.Object trA, System.Object trB)
   {
        int compare_val = (trA as PlayerScoreData).score - (trB as PlayerScoreData).score;
        // Example: 5 versus 3 returns -1.
        return (compare_val < 0 ? 1 : (compare_val == 0 ? 0 : -1));
   }
} // end of script
