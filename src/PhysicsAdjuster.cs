/*
 * Gives coins, cookies and, optionally, trinkets new mass, drag and friction once they are behind
 * this object along z. Adjust_Initial_Spawn sweeps the spawner's and collections manager's current
 * lists for objects already there. OnTriggerExit applies the same values to objects as they leave
 * this trigger. The boolean fields choose which groups are changed and whether airborne objects
 * are changed too.
 */
using UnityEngine;

[System.Serializable]
public class PhysicsAdjuster : MonoBehaviour {

	float new_cookie_mass = 0.2f;
	float new_cookie_drag = 0.1f;
	float new_cookie_dynamic_friction = 0.2f;
	float new_cookie_static_friction = 0.05f;
	float new_trinket_mass = 0.2f;
	float new_trinket_friction = 0.1f;
	/// <summary>
	/// Off by default, so trinkets keep their own physics unless this is turned on.
	/// </summary>
	bool effect_prizes = false;
	bool effect_special_coins  =true;
	bool effect_mid_air = true;

	public virtual void  Adjust_Initial_Spawn ()
	{

		for (int i=0; i < State.spawner_script.m_gold_coins_in_game.length; i++) {
			GameObject go_collider = (GameObject)State.spawner_script.m_gold_coins_in_game[i];
			if (go_collider) {
				// Only objects whose z is less than this object's z are changed; the check above
				// skips entries that are null or destroyed.
				if (go_collider.transform.position.z >= gameObject.transform.position.z) continue;
				go_collider.rigidbody.mass = new_cookie_mass;
				go_collider.rigidbody.drag = new_cookie_drag;
				go_collider.collider.material.dynamicFriction = new_cookie_dynamic_friction;	
				go_collider.collider.material.staticFriction = new_cookie_static_friction;	
					
			}
		}	
	
		for (int i=0; i < State.spawner_script.m_gold_coins_using_box_in_game.length; i++) {
			GameObject go_collider = (GameObject)State.spawner_script.m_gold_coins_using_box_in_game[i];			
			if (go_collider) {
				if (go_collider.transform.position.z >= gameObject.transform.position.z) continue;	
				go_collider.rigidbody.mass = new_cookie_mass;						
				go_collider.rigidbody.drag = new_cookie_drag;
				go_collider.collider.material.dynamicFriction = new_cookie_dynamic_friction;
				go_collider.collider.material.staticFriction = new_cookie_static_friction;	
			}
		}	
		
		//Effect cookies
		if (effect_special_coins) {
			for (int i=0; i < State.spawner_script.m_special_coins_in_game.length; i++) {												
				GameObject go_collider = (GameObject)State.spawner_script.m_special_coins_in_game[i];
				if (go_collider) {
					if (go_collider.transform.position.z >= gameObject.transform.position.z) continue;	
					go_collider.rigidbody.mass = new_cookie_mass;
					go_collider.rigidbody.drag = new_cookie_drag;
					go_collider.collider.material.dynamicFriction = new_cookie_dynamic_friction;
					go_collider.collider.material.staticFriction = new_cookie_static_friction;	
				}
			} 	
		}	
		
		//Effect trinkets
		if (effect_prizes) {
			for (int i=0; i < State.collections_manager_script.a_obj_trinkets_in_play_area.length; i++) {
				GameObject go_collider = (GameObject)State.collections_manager_script.a_obj_trinkets_in_play_area[i];
				if (go_collider.transform.position.z >= gameObject.transform.position.z) continue;								
				go_collider.rigidbody.mass = new_trinket_mass;
				// Trinkets get one friction value for both static and dynamic friction and keep
				// their drag.
				go_collider.collider.material.staticFriction = new_trinket_friction;
				go_collider.collider.material.dynamicFriction = new_trinket_friction;
			}
		}
		
	}

	public virtual void  OnTriggerExit (Collider other)
	{
		
	
		// With effect_mid_air off, an object leaving while higher than y -0.29 keeps its physics.
		if (!effect_mid_air && other.transform.position.y > -0.29f) return;
		
		// && binds before ||, so any name containing "Coin" is changed. A name with only "Cookie"
		// is changed only when effect_special_coins is set, and the Trinket tag is checked only
		// when neither name test matched.
		if (other.name.Contains("Coin") || other.name.Contains("Cookie") && effect_special_coins) {
			other.rigidbody.mass = new_cookie_mass;
			other.rigidbody.drag = new_cookie_drag;
			other.collider.material.dynamicFriction = new_cookie_dynamic_friction;
			other.collider.material.staticFriction = new_cookie_static_friction;	
		} else if (effect_prizes && other.tag == "Trinket") {
			other.rigidbody.mass = new_trinket_mass;
			other.collider.material.staticFriction = new_trinket_friction;
			other.collider.material.dynamicFriction = new_trinket_friction;
		} 

	}
	

}
