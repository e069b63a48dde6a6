/*
 * Handles a picked-up bonus by replaying its pick-up sound and adding its coin value to the static
 * player coin total. The static helpers route spawn requests to the BonusManager singleton, and
 * boss bonus types go through a coroutine on that manager instead of a single direct spawn.
 */
using UnityEngine;

[System.Serializable]
public class bonus : MonoBehaviour 
{
    public AudioSource sound_pick = null;
    public int coins = 0;

    public static GameObject s_bonus_1 = null;
    public static GameObject s_bonus_health = null;
    public static GameObject s_bonus_life = null;
    public static GameObject s_bonus_weapon = null;

    public static GameObject s_bonus_coin_10 = null;
    public static GameObject s_bonus_coin_50 = null;
    public static GameObject s_bonus_coin_100 = null;
    public static GameObject s_bonus_coin_200 = null;
    public static GameObject s_bonus_bomb = null;



    public virtual void OnPickUp()
    {
        if (sound_pick)
        {
            // Stop before Play restarts the clip from the beginning if it is still playing from an
            // earlier pick-up.
            sound_pick.Stop();
            sound_pick.Play();
        }

        // Only a nonzero coin value changes the shared static total on player_controller.
        if (coins != 0)
            player_controller.s_player_coins += coins;
    }


    public static void SpawnGroundBonus(eBonusType bonus_type, Vector3 spawn_pos)
    {
        // Uses the same manager call as SpawnBonus, except that the third argument is true.
        BonusManager.s_instance.SpawnBonus(bonus_type, spawn_pos, true, false);
    }

    public static void SpawnBonus(eBonusType bonus_type, Vector3 spawn_pos)
    {
        // The two boss types are spawned by SpawnMultiBonus, which runs as a coroutine started on
        // the manager's object; every other type is spawned immediately.
        if (bonus_type == eBonusType.BONUS_BOSS_5 || bonus_type == eBonusType.BONUS_BOSS_10)
            BonusManager.s_instance.StartCoroutine(BonusManager.s_instance.SpawnMultiBonus(bonus_type, spawn_pos));
        else
            BonusManager.s_instance.SpawnBonus(bonus_type, spawn_pos, false, false);
    }


    public virtual void Main() {}
}
