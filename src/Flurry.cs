using UnityEngine;

/// <summary>
/// The analytics session: it starts when the game starts and when it resumes, and ends on
/// end_session, except through the pause that ignore_pause announces (the exit content).
/// </summary>
[System.Serializable]
public class Flurry : MonoBehaviour {
	public static Flurry s_instance;
	private string API_KEY = "YOUR_FLURRY_ANDROID_API_KEY";
	private bool m_session_open = false;
	private bool m_ignoring_pause = false;
	
	public virtual void Awake () {
		s_instance = this;
	}
	
	public virtual void Start () {
		start_session();
	}
	
	public virtual void OnApplicationPause ( bool paused ) {
		if( paused ) return;
		// The ignored pause is over; a session that was kept through it goes on.
		m_ignoring_pause = false;
		start_session();
	}
	
	public virtual void OnApplicationQuit () {
		// Quitting ends the session even right after ignore_pause.
		m_ignoring_pause = false;
		end_session();
	}
	
	public virtual void start_session () {
		if( m_session_open ) return;
		FlurryAgent.onStartSession( API_KEY );
		m_session_open = true;
	}
	
	public virtual void end_session () {
		if( m_ignoring_pause || !m_session_open ) return;
		FlurryAgent.onEndSession();
		m_session_open = false;
	}
	
	public virtual void ignore_pause () {
		m_ignoring_pause = true;
	}
}
