/*
 * Gives callers one input path for both mouse and touch. When State.testing_in_editor is set,
 * every query reads mouse button 0 and ignores the Touch argument. Otherwise each query reads the
 * touch. Raycast_Hit_Something casts a ray from Camera.main through that position and stores the
 * result in the static hit and hit_object fields, which callers such as sGame.Button_Down read
 * afterwards.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public class InputTools : MonoBehaviour
{
	public static bool raycast_hit_something = false;
	public static GameObject hit_object;
	public static RaycastHit hit;
	
	public static int Get_Touch_Count()
	{
		if ( State.testing_in_editor )
			return Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) ? 1 : 0;
		else
			return Input.touchCount;
	}
	
	public static bool Phase_is_Began(Touch touch)
	{
		if ( State.testing_in_editor )
			return Input.GetMouseButtonDown(0);
		else
			return touch.phase == TouchPhase.Began;
	}
	
	public static bool Phase_is_Ended(Touch touch)
	{
		if ( State.testing_in_editor )
			return Input.GetMouseButtonUp(0);
		else
			return touch.phase == TouchPhase.Ended;
	}
	
	public static Vector2 Get_Position(Touch touch)
	{
		if ( State.testing_in_editor )
			return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		else
			return touch.position;
	}

	public static bool Raycast_Hit_Something( Touch touch )
	{
		// While the static flag is set, this returns true without casting a new ray, and hit and
		// hit_object keep their earlier values.
		if ( raycast_hit_something ) { return true; }
		
		Ray ray = Camera.main.ScreenPointToRay( Get_Position(touch) );
		// The ray reaches only 100 units. On a miss, hit_object keeps whatever object the last hit
		// stored.
		if ( Physics.Raycast( ray, out hit, 100 ) )
		{
			hit_object = hit.collider.gameObject;
			return true;
		}
		else { return false; }
	}
	
	public virtual void Main() {}
}
