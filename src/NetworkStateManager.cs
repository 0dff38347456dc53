using UnityEngine;
using System;

/// <summary>
/// Watches the network each frame and raises connected_event when it comes or goes, so a
/// listener that subscribes before the first frame hears connected_event(true) as soon as the
/// network is there. instance makes its own scene object on first use (in a new scene again).
/// </summary>
[System.Serializable]
public class NetworkStateManager : MonoBehaviour {
	private static NetworkStateManager s_instance;
	public event Action<bool> connected_event;
	private bool m_was_connected = false;
	
	public static NetworkStateManager instance {
		get {
			if( !s_instance ) s_instance = new GameObject("NetworkStateManager").AddComponent<NetworkStateManager>();
			return s_instance;
		}
	}
	
	public virtual bool is_connected () {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
	
	public virtual void Update () {
		bool connected = is_connected();
		if( connected == m_was_connected ) return;
		m_was_connected = connected;
		if( connected_event != null ) connected_event( connected );
	}
}
