using UnityEngine;

/// <summary>
/// The phone notifications that bring the player back. The switch is saved as
/// "notifications_onoff" (1 on, 0 off), which Loading reads back; nothing is scheduled while it
/// is off.
/// </summary>
public class NotificationsManager {
	public static NotificationsManager instance = new NotificationsManager();
	public static bool notifications_on_off = true;
	
	public static bool is_notifications_enabled {
		get { return notifications_on_off; }
	}
	
	public static bool are_notifications_on () {
		return notifications_on_off;
	}
	
	public static void toggle_notifications () {
		notifications_on_off = !notifications_on_off;
		PlayerPrefs.SetInt("notifications_onoff", notifications_on_off ? 1 : 0);
		if( !notifications_on_off ) LocalNotifications.cancel_all();
	}
	
	/// <summary>
	/// time_till_full is in minutes (cookies short times the offline minutes per cookie).
	/// </summary>
	public virtual void schedule_max_regen_notification ( int time_till_full, int limit ) {
		if( !notifications_on_off ) return;
		LocalNotifications.cancel_all();
		LocalNotifications.schedule("Your cookies are back to full: you have " + limit + " cookies to drop!", time_till_full * 60);
	}
	
	public virtual void schedule_one_day_reengagement_notification () {
		if( !notifications_on_off ) return;
		LocalNotifications.cancel_all();
		LocalNotifications.schedule("Your cookies are waiting for you. Come back and drop some!", 24 * 60 * 60);
	}
}
