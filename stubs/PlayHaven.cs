// Stand-in for the PlayHaven plugin (the SDK cannot be had here): no content server, so each requested content is dismissed at once.
using System;
using UnityEngine;

public class PlayHavenManager : MonoBehaviour
{
	public static PlayHavenManager instance;

	public event Action OnDismissContent;

	void Awake()
	{
		instance = this;
	}

	public void ContentRequest(string placement)
	{
		Engine.Print("playhaven: content " + placement + ": dismissed");
		if (OnDismissContent != null) OnDismissContent();
	}
}
