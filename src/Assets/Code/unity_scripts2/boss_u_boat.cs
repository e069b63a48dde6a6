/*
 * Loops once per frame and switches every turret on or off together, based on the first turret's
 * height. Active turrets turn off once it is at or above activate_position_y minus 1. Inactive
 * turrets turn on once it is at or below activate_position_y plus 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class boss_u_boat : MonoBehaviour{

	public turret_controller[] turret_controller_list;
	public float activate_position_y = -120;
	
	public IEnumerator StartBossEscape(){
		while(true){
			if(turret_controller_list[0].gameObject.active){
				if(turret_controller_list[0].transform.position.y >= activate_position_y-1){
					for(int i = 0; i < turret_controller_list.Length; i++){
						turret_controller_list[i].gameObject.active = false;
					}
				}
			}else{
				if(turret_controller_list[0].transform.position.y <= activate_position_y+1){
					for(int i = 0; i < turret_controller_list.Length; i++){
						turret_controller_list[i].gameObject.active = true;
					}
				}
			}
			yield return null;
		}
	}
}
