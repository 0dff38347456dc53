/*
 * A component that holds a static AdMob ID string and a static ad-display method, both usable
 * without an instance.
 */
using UnityEngine;

[System.Serializable]
public class EPTools : MonoBehaviour
{
	public static string admob_id_string = "YOUR_ADMOB_ID";
	
	public static void Show_Admob_Ad()
	{
	}
	
	public virtual void Main() {}
}
