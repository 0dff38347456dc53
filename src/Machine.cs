using UnityEngine;

/// <summary>
/// Moves both pit edges inward as the player's experience grows.
/// </summary>
[System.Serializable]
public class Machine : MonoBehaviour {

	public Transform TRANS_PIT_COLLISION_LEFT;
	public Transform TRANS_PIT_COLLISION_RIGHT;

	private float m_starting_left_x_position;
	private float m_starting_right_x_position;

  void Awake () {
		State.machine_script = this;
  }

	/// <summary>
	/// Each edge's starting x is cached once and used as that edge's base. Calling this a second
	/// time would use already shifted positions as the new bases.
	/// </summary>
	public void Start_Machine_Script () {
		m_starting_left_x_position = TRANS_PIT_COLLISION_LEFT.localPosition.x;
		m_starting_right_x_position = TRANS_PIT_COLLISION_RIGHT.localPosition.x;
		Update_Pit_Collision_Location ();
	}

	public void Update_Pit_Collision_Location () {
    float modifier = 0f;
    
    // Each threshold is exclusive. For example, 100 XP gives -0.02, 101 gives -0.04, and anything
    // above 500 gives the cap of -0.12.
    if (Progression.current_xp > 500) modifier = -0.12f;
    else if (Progression.current_xp > 400) modifier = -0.10f;
    else if (Progression.current_xp > 300) modifier = -0.08f;
    else if (Progression.current_xp > 200) modifier = -0.06f;
    else if (Progression.current_xp > 100) modifier = -0.04f;
    else if (Progression.current_xp >  25) modifier = -0.02f;

    float left_x = m_starting_left_x_position + modifier;
		TRANS_PIT_COLLISION_LEFT.localPosition = new Vector3 (left_x,
                                                                                                  TRANS_PIT_COLLISION_LEFT.localPosition.y,
                                                                                                  TRANS_PIT_COLLISION_LEFT.localPosition.z);

		// The right edge moves the same distance from its own base, in the opposite direction.
		float right_x = m_starting_right_x_position - modifier;
		TRANS_PIT_COLLISION_RIGHT.localPosition = new Vector3 (right_x,
                                                                                                     TRANS_PIT_COLLISION_RIGHT.localPosition.y,
                                                                                                     TRANS_PIT_COLLISION_RIGHT.localPosition.z);

	}

  public void Main () {}
}
