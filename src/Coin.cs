/*
 * Handles one coin or cookie: its type, conversion into a giant cookie, particle bursts and
 * detection of a giant coin landing. Awake caches the transform that chip placement and conversion
 * rely on. Start disables Update unless the coin is already giant, so only giant coins poll their
 * height. When a giant coin drops below the landing height, Update starts Giant_Coin_Landing,
 * which sets touched_down to 1. The landing trigger also sets touched_down, and whichever comes
 * first stops the other from repeating it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class Coin : MonoBehaviour
{
	public int m_coin_type;
	public int touched_down;
	public ParticleEmitter EMITTER_FX;
	public GameObject OBJ_CHOCOLATE_CHIP_PREFAB;
	private Transform TRANSFORM;
	private float GIANT_COIN_SIZE_MULTIPLIER_XY;
	private float GIANT_COIN_SIZE_MULTIPLIER_Z;
	public GameObject[] chips;
	public Coin()
	{
		GIANT_COIN_SIZE_MULTIPLIER_XY = 2.0f;
		GIANT_COIN_SIZE_MULTIPLIER_Z = 1.5f;
	}
	
	public virtual void Generate_Chocolate_Chips()
	{
		if (!OBJ_CHOCOLATE_CHIP_PREFAB)
			Debug.Log(("NO OBJ_CHOCOLATE_CHIP_PREFAB ON " + gameObject.name));
		for (int i = 0; i < chips.Length; ++i)
		{
			// Each chip starts at the coin's centre with a random rotation. It then moves by a
			// random x/z offset inside a circle of radius 0.14. Its height rises by 0.025 minus
			// 0.08 times the size of each offset, so chips near the centre sit higher. For
			// example, an offset of (0.1, 0) gives +0.017. Since the two offset sizes add to at
			// most about 0.198, the rise always stays positive.
			Transform chip = chips[i].transform;
			chip.position = TRANSFORM.position;
			chip.rotation = UnityEngine.Random.rotation;
			float z_adjust = UnityEngine.Random.Range(-0.1f, 0.1f);
			Vector2 random = UnityEngine.Random.insideUnitCircle * 0.14f;
			Vector3 chip_position = chip.position;
			chip_position.x = chip.position.x + random.x;
			chip.position = chip_position;
			z_adjust = UnityEngine.Random.Range(-0.1f, 0.1f);
			chip_position = chip.position;
			chip_position.z = chip.position.z + random.y;
			chip.position = chip_position;
			chip_position = chip.position;
			chip_position.y = chip.position.y + (0.025f - Mathf.Abs(random.x * 0.08f) - Mathf.Abs(random.y * 0.08f));
			chip.position = chip_position;
		}
	}
	
	public virtual void Set_Coin_Type(int type_number)
	{
		m_coin_type = type_number;
	}
	
	public virtual void Convert_To_Giant_Cookie()
	{
		State.spawner_script.Add_New_Special_Coin(gameObject);
		// The giant type is what Is_Giant_Coin and the landing check in Update test for.
		Set_Coin_Type(State.Giant_Coin_Index);
		Generate_Chocolate_Chips();
		// The x and y scales are doubled and z is multiplied by 1.5, so a scale of (1, 1, 1)
		// becomes (2, 2, 1.5).
		Vector3 scale = TRANSFORM.localScale;
		scale.x = TRANSFORM.localScale.x * GIANT_COIN_SIZE_MULTIPLIER_XY;
		TRANSFORM.localScale = scale;
		scale = TRANSFORM.localScale;
		scale.y = TRANSFORM.localScale.y * GIANT_COIN_SIZE_MULTIPLIER_XY;
		TRANSFORM.localScale = scale;
		scale = TRANSFORM.localScale;
		scale.z = TRANSFORM.localScale.z * GIANT_COIN_SIZE_MULTIPLIER_Z;
		TRANSFORM.localScale = scale;
	}
	
	public virtual bool Is_Giant_Coin()
	{
		return m_coin_type == State.Giant_Coin_Index;
	}
	
	public virtual IEnumerator Arrive_From_Shower(bool bonus_coin)
	{
		Rigidbody my_rigid = rigidbody;
		// Drag goes up by 2, or by 3 for a bonus coin, during the burst, and the same amount is
		// taken off afterwards. The net drag is therefore unchanged unless something else changes
		// it meanwhile.
		my_rigid.drag = my_rigid.drag + 2;
		if (bonus_coin)
		{
			my_rigid.drag = my_rigid.drag + 1;
		}
		EMITTER_FX.emit = true;
		int previous_minEmissions = (int)EMITTER_FX.minEmission;
		int previous_maxEmissions = (int)EMITTER_FX.maxEmission;
		EMITTER_FX.minEmission = 30.0f;
		EMITTER_FX.maxEmission = 30.0f;
		// The wait shrinks as game speed rises. At an unpaused speed of 2 it lasts 0.5 s.
		yield return new WaitForSeconds(1.0f / State.unpaused_game_speed);
		EMITTER_FX.emit = false;
		my_rigid.drag = my_rigid.drag - 2;
		if (bonus_coin)
		{
			my_rigid.drag = my_rigid.drag - 1;
		}
		yield return new WaitForSeconds(0.4f);
		// The saved emission rates come back after a further 0.4 s that game speed does not scale.
		// They were stored as ints, so any fraction is dropped.
		EMITTER_FX.minEmission = previous_minEmissions;
		EMITTER_FX.maxEmission = previous_maxEmissions;
	}
	
	public virtual IEnumerator Sparkle()
	{
		EMITTER_FX.emit = true;
		yield return new WaitForSeconds(2.0f / State.unpaused_game_speed);
		EMITTER_FX.emit = false;
	}
	
	public virtual void Awake()
	{
		TRANSFORM = transform;
	}
	
	public virtual void Start()
	{
		rigidbody.useConeFriction = false;
		if (m_coin_type != State.Giant_Coin_Index)
			enabled = false;
	}
	
	public virtual bool Is_Silver_Coin()
	{
		return m_coin_type == State.Silver_Coin_Index;
	}
	
	public virtual void Update()
	{
		if (m_coin_type == State.Giant_Coin_Index && touched_down == 0)
			if (!(transform.position.y >= -0.016f))
				StartCoroutine_Auto(Giant_Coin_Landing());
	}
	
	public virtual IEnumerator Giant_Coin_Landing()
	{
		State.spawner_script.Earthquake();
		State.sound_script.play_collision_sfx("giant_coin_landing");
		touched_down = 1;
		yield return new WaitForSeconds(0.5f);
		// The clanging plays half a second after the earthquake and the first landing sound.
		State.sound_script.play_collision_sfx("many_coins_clanging");
	}
	
	public virtual void Main()
	{
	}
	
}
