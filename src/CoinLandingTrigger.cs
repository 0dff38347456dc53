/*
 * When a collider enters this trigger, its coin is handled if it has not touched down and is
 * either type 0 or giant. A type-0 coin plays a random landing sound, and a giant coin starts its
 * landing sequence. Both are then marked as touched down.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class CoinLandingTrigger : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider OtherCollider)
	{
		Coin coin_script = (Coin)OtherCollider.gameObject.GetComponent(typeof(Coin));
		if (coin_script && coin_script.touched_down == 0)
			if (coin_script.m_coin_type == 0 || coin_script.Is_Giant_Coin())
			{
				if (coin_script.m_coin_type == 0)
				{
					// Integer Random.Range leaves out its upper bound, so this picks 1 or 2, each
					// about half the time.
					int new_coin_landing_sound = UnityEngine.Random.Range(1, 3);
					if (new_coin_landing_sound == 1)
						State.sound_script.play_collision_sfx("new_coin_landing_a");
					else
						State.sound_script.play_collision_sfx("new_coin_landing_b");
				}
				else
					if (coin_script.Is_Giant_Coin())
						coin_script.StartCoroutine_Auto(coin_script.Giant_Coin_Landing());
				// Marking the coin stops later trigger entries and Coin.Update from repeating the
				// landing.
				coin_script.touched_down = 1;
			}
	}
	
	public virtual void Main()
	{
	}
	
}
