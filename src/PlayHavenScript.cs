/*
 * Picks the PlayHaven setup at Awake. On OS versions below 2.2 it clears playhaven_supported and
 * stays; otherwise it spawns the Android prefab and destroys its own object. content_request does
 * nothing while support is off.
 */
using UnityEngine;

[System.Serializable]
public class PlayHavenScript : MonoBehaviour {

	public GameObject playHaveniPhoneFree;
	public GameObject playHaveniPhonePro;
	public GameObject playHaveniPadFree;
	public GameObject playHaveniPadPro;
	public GameObject playHavenAndroid;	
	[System.NonSerialized]
	public static bool playhaven_supported = true;
	
	public virtual void  Awake ()
	{
		if (!SystemInfoHelper.OSVersionIsGreaterOrEqualToThisVersion("2.2")) {
			playhaven_supported = false;
			return;			
		}

    	Instantiate (playHavenAndroid);	
		Destroy(gameObject);
	}		
	
	public static void  content_request (string id)
	{
		if (!playhaven_supported) return;
		PlayHavenManager.instance.ContentRequest(id);			
	}	
	
}
