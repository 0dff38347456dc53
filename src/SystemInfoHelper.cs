using UnityEngine;

public static class SystemInfoHelper {
	/// <summary>
	/// The first word of SystemInfo.operatingSystem that starts with a digit, e.g. "4.0.4" from
	/// "Android OS 4.0.4 / API-15 (IMM76D)"; "0" when there is none.
	/// </summary>
	public static string GetOSVersionNumber () {
		foreach( string word in SystemInfo.operatingSystem.Split(' ') ) {
			if( word.Length > 0 && char.IsDigit( word[0] ) ) return word;
		}
		return "0";
	}
	
	/// <summary>
	/// Compares the dotted versions part by part as numbers; a missing part counts as 0, so "4.0"
	/// equals "4.0.0" and "2.10" is above "2.2".
	/// </summary>
	public static bool OSVersionIsGreaterOrEqualToThisVersion ( string version ) {
		string[] os_parts = GetOSVersionNumber().Split('.');
		string[] wanted_parts = version.Split('.');
		for( int i = 0; i < os_parts.Length || i < wanted_parts.Length; i++ ) {
			int os_part = 0;
			int wanted_part = 0;
			if( i < os_parts.Length ) int.TryParse( os_parts[i], out os_part );
			if( i < wanted_parts.Length ) int.TryParse( wanted_parts[i], out wanted_part );
			if( os_part != wanted_part ) return os_part > wanted_part;
		}
		return true;
	}
}
