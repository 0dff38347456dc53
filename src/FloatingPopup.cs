/*
 * Animates a bonus marker that rises to a resting height, waits, then flies toward a target while
 * shrinking, and finally grants coins or sugar and destroys itself two seconds later. Growth in
 * scale runs alongside the movement until x reaches the maximum. Awake disables the component so
 * Update runs only after Setup_Popup configures and enables it. A given-flag makes the bonus
 * granted once even if the game quits mid-flight.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;
[System.Serializable]
public class FloatingPopup : MonoBehaviour
{
    /// <summary>
    /// Movement goes through three phases in order: floating up, resting, then floating to the
    /// button. The constructor starts in the first.
    /// </summary>
    private bool m_floating_up;

    private bool m_floating_to_button;

    private bool m_resting_mid_screen;

    private float m_mid_screen_resting_y_pos;

    private float m_rest_time;

    private Vector2 m_target_position;

    private float m_max_scale;

    private bool m_expanding;

    private bool m_shrinking;

    private float m_expand_speed;

    private float m_shrink_speed;

    /// <summary>
    /// Stays 0 unless Setup_Popup receives a non-zero value and has a text mesh, in which case
    /// Give_Bonus adds nothing.
    /// </summary>
    private float m_plus_value;

    private bool m_bonus_given;

    private string m_bonus_type;

    private Transform m_transform;

    public ParticleEmitter EMMITER_SPARKLE;

    public TextMesh TEXT_NUMBER_VALUE;

    private float m_message_speed;

    private Vector2 m_direction_to_button;

    private float m_mid_screen_wait_start_time;

    public FloatingPopup()
    {
        m_floating_up = true;
        m_expanding = true;
    }

    public virtual void Awake()
    {
        m_transform = transform;
        enabled = false;
    }

    /// <summary>
    /// Has to be called after instantiation, because it enables the component. The rest time is
    /// multiplied by State.unpaused_game_speed. The high render queues are set so the text and
    /// sparkles draw after the rest of the scene.
    /// </summary>
    public virtual void Setup_Popup(float expand_speed, float shrink_speed, float max_scale, float mid_screen_resting_y_pos, float rest_time, float message_speed, Vector2 target_position, int plus_value, string bonus_type)
    {
        m_message_speed = message_speed;
        m_bonus_type = bonus_type;
        if (plus_value != 0 && TEXT_NUMBER_VALUE)
        {
            TEXT_NUMBER_VALUE.renderer.material.renderQueue = 9000;
            TEXT_NUMBER_VALUE.renderer.material.color = Color.black;
            TEXT_NUMBER_VALUE.text = "+" + plus_value;
            m_plus_value = plus_value;
        }
        EMMITER_SPARKLE.renderer.material.renderQueue = 10000;
        enabled = true;
        m_expand_speed = expand_speed;
        m_shrink_speed = shrink_speed;
        m_max_scale = max_scale;
        m_mid_screen_resting_y_pos = mid_screen_resting_y_pos;
        m_rest_time = rest_time * State.unpaused_game_speed;
        m_target_position = target_position;
        EMMITER_SPARKLE.emit = true;
    }

    public virtual void Update()
    {
        if (m_floating_up)
        {
            float step = Time.deltaTime * m_message_speed;
            float new_y_pos = m_transform.localPosition.y + step;
            // Snaps to the resting height instead of overshooting it, and records when the rest
            // began.
            if (!(new_y_pos < m_mid_screen_resting_y_pos))
            {
                Vector3 local_position = m_transform.localPosition;
                local_position.y = m_mid_screen_resting_y_pos;
                m_transform.localPosition = local_position;
                m_mid_screen_wait_start_time = Time.time;
                m_floating_up = false;
                m_resting_mid_screen = true;
            }
            else
            {
                Vector3 local_position = m_transform.localPosition;
                local_position.y = new_y_pos;
                m_transform.localPosition = local_position;
            }
        }
        else
        {
            if (m_resting_mid_screen)
            {
                // Once the rest is over, the direction is computed one time and is not normalized.
                // Speed therefore scales with distance: with x distance 100, speed 1 and delta
                // 0.02, x moves 4 units per frame.
                if (!(Time.time - m_mid_screen_wait_start_time <= m_rest_time))
                {
                    m_floating_to_button = true;
                    m_resting_mid_screen = false;
                    m_shrinking = true;
                    EMMITER_SPARKLE.emit = false;
                    m_direction_to_button = new Vector2(m_target_position.x - m_transform.localPosition.x, m_target_position.y - m_transform.localPosition.y);
                }
            }
            else
            {
                if (m_floating_to_button)
                {
                    float step = Time.deltaTime * m_message_speed;
                    float new_x_pos = m_transform.localPosition.x + step * m_direction_to_button.x * 2;
                    float new_y_pos = m_transform.localPosition.y + step * m_direction_to_button.y * 2;
                    // Arrival is tested on x only. Multiplying by the direction flips the
                    // comparison for leftward travel. If the x direction is 0, the test passes at
                    // once.
                    if (!(m_direction_to_button.x * new_x_pos < m_direction_to_button.x * m_target_position.x))
                    {
                        // Snaps to (0, -30) rather than to the target position, then grants the
                        // bonus.
                        Vector3 local_position = m_transform.localPosition;
                        local_position.x = 0;
                        m_transform.localPosition = local_position;
                        local_position = m_transform.localPosition;
                        local_position.y = -30;
                        m_transform.localPosition = local_position;
                        m_floating_to_button = false;
                        Give_Bonus();
                        StartCoroutine_Auto(Destroy_Me_Soon());
                    }
                    else
                    {
                        Vector3 local_position = m_transform.localPosition;
                        local_position.x = new_x_pos;
                        m_transform.localPosition = local_position;
                        local_position = m_transform.localPosition;
                        local_position.y = new_y_pos;
                        m_transform.localPosition = local_position;
                    }
                }
            }
        }
        if (m_expanding)
        {
            float growth = Time.deltaTime * m_expand_speed;
            // Each frame multiplies the scale by (1 + growth). Only x is clamped and checked to
            // end the growth.
            Vector3 scale_change = m_transform.localScale + m_transform.localScale * growth;
            if (!(scale_change.x < m_max_scale))
            {
                scale_change.x = m_max_scale;
                m_expanding = false;
            }
            m_transform.localScale = scale_change;
        }
        else
        {
            if (m_shrinking)
            {
                // Multiplies the scale by (1 - shrinkage) each frame, so it approaches zero
                // without any end check.
                float shrinkage = Time.deltaTime * m_shrink_speed;
                m_transform.localScale = m_transform.localScale - m_transform.localScale * shrinkage;
            }
        }
    }

    public virtual IEnumerator Destroy_Me_Soon()
    {
        yield return new WaitForSeconds(2);
        UnityEngine.Object.Destroy(gameObject);
    }

    /// <summary>
    /// "Coins" adds through the pan player's coroutine and "Sugar" through the sugar script. Any
    /// other type grants nothing but still sets the flag.
    /// </summary>
    public virtual void Give_Bonus()
    {
        if (!m_bonus_given)
        {
            m_bonus_given = true;
            if (m_bonus_type == "Coins")
            {
                State.pan_player_script.StartCoroutine_Auto(State.pan_player_script.Add_Coin_To_Player((int)m_plus_value, true));
                State.sound_script.play_menu_sfx("sell");
            }
            else
            {
                if (m_bonus_type == "Sugar")
                {
                    State.sugar_script.Add_Sugar((int)m_plus_value);
                    State.sound_script.play_menu_sfx("sugar_recieved");
                }
            }
        }
    }

    /// <summary>
    /// Grants the bonus if the game quits before the marker arrives.
    /// </summary>
    public virtual void OnApplicationQuit()
    {
        Give_Bonus();
    }
}
