/*
 * Shows an on-screen prompt built from a circle, an optional arrow and black text. Display closes
 * the instant-effects menu if it is open, turns the pieces on and gives them high render queues so
 * they draw after lower-queued geometry. Display_Custom builds on Display by turning the arrow and
 * setting the text. Hide either destroys the prompt or switches it off with all its children.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ArrowPrompt : MonoBehaviour
{
	public string message_type;
	public GameObject OBJ_CIRCLE;
	public GameObject OBJ_ARROW;
	public TextMesh TEXT_MESSAGE;
	public virtual void Awake()
	{
		TEXT_MESSAGE.gameObject.renderer.material.color = Color.black;
	}
	
	public virtual void Display(bool use_arrow)
	{
		if (State.instant_effects_script.Is_Enabled())
			State.instant_effects_script.Close_Menu();
		gameObject.active = true;
		OBJ_CIRCLE.active = true;
		OBJ_CIRCLE.renderer.material.renderQueue = 13000;
		if (use_arrow)
		{
			OBJ_ARROW.renderer.material.renderQueue = 13000;
			OBJ_ARROW.active = true;
		}
		TEXT_MESSAGE.gameObject.active = true;
		// The text's queue of 13100 is above the 13000 used for the circle and arrow, so the text
		// draws over them.
		TEXT_MESSAGE.renderer.material.renderQueue = 13100;
	}
	
	public virtual void Display_Custom(bool use_arrow, int arrow_angle, float text_size, string message)
	{
		Display(use_arrow);
		if (use_arrow)
		{
			// Only the z angle of the arrow's parent is replaced, so the arrow turns about that
			// parent. For example, arrow_angle 90 turns it a quarter turn, and x and y stay as
			// they were.
			Vector3 arrow_angles = OBJ_ARROW.transform.parent.localEulerAngles;
			arrow_angles.z = arrow_angle;
			OBJ_ARROW.transform.parent.localEulerAngles = arrow_angles;
		}
		TEXT_MESSAGE.text = message;
	}
	
	public virtual void Hide(bool destroy)
	{
		if (destroy)
			UnityEngine.Object.Destroy(gameObject);
		else
			gameObject.SetActiveRecursively(false);
	}
	
	public virtual void Main()
	{
	}
	
}
