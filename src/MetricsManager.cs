/*
 * Turns each call into one analytics event named after the call, gathering string keys and values
 * into a Hashtable and passing them to FlurryAgent.logEvent as a dictionary. The string overload
 * pairs its arguments two by two; the Hashtable overload sorts the keys and converts every value
 * with ToString.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sends one analytics event per call, named after the call. As in the callers, a key starting
/// with "x" holds the previous value (-1 when none was stored).
/// </summary>
public class MetricsManager {
	public static MetricsManager instance = new MetricsManager();
	
	public virtual void starting_cookies ( int cookies, int previous_cookies ) {
		Log_Event( "Starting Cookies", "Cookies", cookies.ToString(), "xCookies", previous_cookies.ToString() );
	}
	
	public virtual void ending_cookies ( int cookies, int previous_cookies ) {
		Log_Event( "Ending Cookies", "Cookies", cookies.ToString(), "xCookies", previous_cookies.ToString() );
	}
	
	public virtual void level_up ( int level, int previous_level ) {
		Log_Event( "Level Up", "Level", level.ToString(), "xLevel", previous_level.ToString() );
	}
	
	public virtual void bought_effect ( string effect, int level, int sugar ) {
		Log_Event( "Bought Effect", "Effect", effect, "Level", level.ToString(), "Sugar", sugar.ToString() );
	}
	
	public virtual void purchase_successful ( string transaction_type, Hashtable parameters ) {
		// Copies the caller's table, so adding TransactionType leaves the caller's table
		// unchanged; a TransactionType already in it is overwritten.
		Hashtable event_parameters = new Hashtable( parameters );
		event_parameters["TransactionType"] = transaction_type;
		Log_Event( "Purchase Successful", event_parameters );
	}
	
	public virtual void tapjoy_cookies ( Hashtable parameters ) {
		Log_Event( "Tapjoy Cookies", parameters );
	}
	
	public virtual void bought_prize ( Hashtable parameters ) {
		Log_Event( "Bought Prize", parameters );
	}
	
	private void Log_Event ( string event_name, params string[] keys_and_values ) {
		Hashtable parameters = new Hashtable();
		// Arguments alternate key, value: ("Cookies", "5", "xCookies", "-1") gives Cookies=5 and
		// xCookies=-1.
		for( int i = 0; i < keys_and_values.Length; i += 2 ) parameters[keys_and_values[i]] = keys_and_values[i + 1];
		Log_Event( event_name, parameters );
	}
	
	private void Log_Event ( string event_name, Hashtable parameters ) {
		// Keys in ordinal order, so the same call always logs the same line.
		List<string> keys = new List<string>();
		foreach( object key in parameters.Keys ) keys.Add( key.ToString() );
		keys.Sort( System.StringComparer.Ordinal );
		
		Dictionary<string, string> event_parameters = new Dictionary<string, string>();
		// Each value is turned into a string here, so callers may pass ints or other objects in
		// their Hashtables.
		foreach( string key in keys ) event_parameters[key] = parameters[key].ToString();
		FlurryAgent.logEvent( event_name, event_parameters );
	}
}
