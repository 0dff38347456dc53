/*
 * Moves a rigidbody back and forth along world z between two limits on each physics step. On
 * reaching the back limit it turns round, asks the trinket and coin managers to save what is in
 * play, and snaps its local y and z back to their starting values.
 */
using UnityEngine;

[System.Serializable]
public class Plow : MonoBehaviour {

	Transform TRANSFORM;
	Rigidbody RIGIDBODY;
	float MAX_FOWARD = 0.35f;
	float MAX_BACK = 1.68f;
	int m_movement_direction =1;
	float SPEED = 0.55f;
	float m_starting_local_z_pos;
	float m_starting_local_y_pos;
	float time_of_last_save;
	
	public virtual void  Start ()
	{
		RIGIDBODY = rigidbody;
		TRANSFORM = transform;
		// Divided once at Start, so a later change to State.unpaused_game_speed does not change
		// the plow's speed.
		SPEED = SPEED / State.unpaused_game_speed;
		
		m_starting_local_z_pos = TRANSFORM.localPosition.z;
		m_starting_local_y_pos = TRANSFORM.localPosition.y;
		rigidbody.useConeFriction = false;
	}
	
	public virtual void  FixedUpdate ()
	{			
		// With SPEED at 0.55 after the division and a 0.02 s step, the plow moves 0.011 units per
		// step.
		Vector3 move_vector = new Vector3(0, 0, (m_movement_direction * (Time.deltaTime * SPEED)));
		RIGIDBODY.MovePosition(TRANSFORM.position + move_vector);
		if (TRANSFORM.position.z <= MAX_FOWARD) m_movement_direction = 1;
		else if (TRANSFORM.position.z >= MAX_BACK) {
			m_movement_direction = -1;	
			Save_Special_Stuff();
			Reset_Position();
		}
	}
	
	public virtual void  Save_Special_Stuff ()
	{
		// Saves at most once per second, however often the back limit is reached.
		if (Time.time - time_of_last_save >= 1) {
			time_of_last_save = Time.time;
			State.collections_manager_script.Save_Trinkets_In_Game();
			State.spawner_script.Save_Special_Coins_In_Game();	
		}
	}
	
	public virtual void  Reset_Position ()
	{		
		if (Mathf.Abs(TRANSFORM.localPosition.z - m_starting_local_z_pos) > 0.01f) {
			TRANSFORM.localPosition = new Vector3(TRANSFORM.localPosition.x, TRANSFORM.localPosition.y, m_starting_local_z_pos);
		}
		if (Mathf.Abs(TRANSFORM.localPosition.y - m_starting_local_y_pos) > 0.01f) {			
			TRANSFORM.localPosition = new Vector3(TRANSFORM.localPosition.x, m_starting_local_y_pos, TRANSFORM.localPosition.z);
		}
	}	
	
}
