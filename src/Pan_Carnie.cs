/*
 * Handles objects that fall off the sides of the pan through this trigger, removing coins,
 * trinkets and sugar jars from play. Depending on the side-save bonus level, coins and trinkets
 * may instead be passed to the player pan's trigger handler. Gutter_Coin and Gutter_Prize are
 * coroutines that share a counter, so a message is hidden only when the last pending timer
 * expires.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Pan_Carnie : MonoBehaviour
{
    public GameObject OBJ_GUTTER_COIN_MESSAGE;

    public GameObject OBJ_GUTTER_PRIZE_MESSAGE;

    private int m_gutter_count;

    private float m_gutter_message_duration;

    public Pan_Carnie()
    {
        // Seconds each gutter message stays visible.
        m_gutter_message_duration = 3;
    }

    public virtual void OnTriggerEnter(Collider other_collider)
    {
        GameObject obj = other_collider.gameObject;
        Coin c = (Coin) obj.GetComponent(typeof(Coin));
        if (c)
        {
            // Type 0 coins are never saved. Coins need bonus index 2 or more, while trinkets need
            // only 1.
            if (c.m_coin_type != 0 && State.save_from_sides_bonus_index > 1)
            {
                float roll = UnityEngine.Random.Range(0f, 1f);
                // The coin is saved when the roll is at most the chance for this level. For
                // example, with a chance of 0.25, a roll of 0.2 hands the coin to the player pan,
                // and the return skips removal.
                if (!(roll > State.bonus_save_coins_from_side_chance[State.save_from_sides_bonus_index]))
                {
                    State.pan_player_script.OnTriggerEnter(other_collider);
                    return;
                }
            }
            // Type 0 and silver coins are removed without showing a message.
            if (c.m_coin_type != 0 && c.m_coin_type != State.Silver_Coin_Index)
            {
                StartCoroutine_Auto(Gutter_Coin());
            }
            State.spawner_script.Remove_Coin(obj);
            State.sound_script.play_collision_sfx("coin_side_drop");
        }
        else if (obj.tag == "Trinket")
        {
            if (State.save_from_sides_bonus_index > 0)
            {
                State.pan_player_script.OnTriggerEnter(other_collider);
            }
            else
            {
                StartCoroutine_Auto(Gutter_Prize());
                State.collections_manager_script.Remove_Trinket_From_Play(obj);
            }
        }
        else if (obj.tag == "Sugar_Jar")
        {
            State.sugar_script.Remove_Sugar_Jar(obj);
            State.sound_script.play_collision_sfx("coin_side_drop");
        }
    }

    public virtual System.Collections.IEnumerator Gutter_Coin()
    {
        State.sound_script.play_character_sfx("gutter_prize");
        // Overlapping calls from either coroutine raise the count, so an older timer does not hide
        // a newer message.
        m_gutter_count++;
        // Only one gutter message is visible at a time.
        if (OBJ_GUTTER_PRIZE_MESSAGE.active)
            OBJ_GUTTER_PRIZE_MESSAGE.active = false;
        OBJ_GUTTER_COIN_MESSAGE.active = true;
        yield return new UnityEngine.WaitForSeconds(m_gutter_message_duration);
        m_gutter_count--;
        if (m_gutter_count <= 0 && OBJ_GUTTER_COIN_MESSAGE.active)
            OBJ_GUTTER_COIN_MESSAGE.active = false;
    }

    public virtual System.Collections.IEnumerator Gutter_Prize()
    {
        State.sound_script.play_character_sfx("gutter_prize");
        m_gutter_count++;
        if (OBJ_GUTTER_COIN_MESSAGE.active)
            OBJ_GUTTER_COIN_MESSAGE.active = false;
        OBJ_GUTTER_PRIZE_MESSAGE.active = true;
        yield return new UnityEngine.WaitForSeconds(m_gutter_message_duration);
        m_gutter_count--;
        if (m_gutter_count <= 0 && OBJ_GUTTER_PRIZE_MESSAGE.active)
            OBJ_GUTTER_PRIZE_MESSAGE.active = false;
    }
}
