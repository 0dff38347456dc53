/*
 * Static helpers for PlayerPrefs access and number display. The Get_Pref overloads return the
 * given default when the key is absent. Get_Next_Cycle_Pref and Increment_Pref read through
 * Get_Pref with a default of 0, write the new value back and return it.
 */
using UnityEngine;
using System;
using System.Text;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class sTools : MonoBehaviour
{
	public static int Get_Pref(string key, int default_value)
	{
		if (!PlayerPrefs.HasKey(key))
			return default_value;
		else
			return PlayerPrefs.GetInt(key);
	}
	
	public static float Get_Pref(string key, float default_value)
	{
		if (!PlayerPrefs.HasKey(key))
			return default_value;
		else
			return PlayerPrefs.GetFloat(key);
	}
	
	public static string Get_Pref(string key, string default_value)
	{
		if (!PlayerPrefs.HasKey(key))
			return default_value;
		else
			return PlayerPrefs.GetString(key);
	}
	
	public static int Get_Next_Cycle_Pref(string key, int total_values)
	{
		int next_value = Get_Pref(key, 0);
		
		// For example, a stored 2 with total_values 3 writes and returns 0. With no key set, the
		// first call returns 1, not 0. A total_values of 0 throws DivideByZeroException.
		int last_value = (next_value+1) % total_values;
		PlayerPrefs.SetInt(key, last_value);
		
		return last_value;
	}
	
	public static int Increment_Pref(string key, int increment)
	{
		int next_value = Get_Pref(key, 0) + increment;
		PlayerPrefs.SetInt(key, next_value);
		
		return next_value;
	}
	
	// formats long numbers with commas for display
	public static string Add_Commas_To_Number(int amount)
	{
		string temp = amount.ToString();
		int length = temp.TrimStart('-').Length;
		int pos = 3;
		int num_of_commas = 0;

		// Each pass inserts a comma three digits further left, counting commas already inserted.
		// 1234567 becomes 1,234,567. A minus sign is not counted, so -123 stays -123.
		while(length > pos) 
		{
			int num_of_digits = pos + num_of_commas;
			// part_1 holds everything left of the rightmost digits and commas already grouped.
			string part_1 = temp.Substring(0, ( (temp.Length) - (num_of_digits) ) );
			string comma = ",";
			string part_2 = temp.Substring( ( (temp.Length) - (num_of_digits) ), (num_of_digits) );
			 
			temp = part_1 + comma + part_2;
			
			pos += 3;
			num_of_commas += 1;
		}
		
		return temp;
	}
	
	// truncates to two decimal places for display to save room 
	public static string Truncate_Number_Two_Digits(float amount)
	{
		string number = ".--";
		
		if ( amount >= 0 )
		{
			// The int cast truncates. 3.456 becomes 345 and then "3.45", 0.5 becomes ".50", and
			// 0.05 becomes ".05". Results below 1 have no leading zero.
			int temp_round = (int)(amount * 100);
			string temp_number = temp_round.ToString();
			
			if ( temp_round < 100 )
			{
				if ( temp_round < 10 )
				{
					number = ".0" + temp_number;
				}
				else
				{
					number = "." + temp_number;
				}
			}
			else
			{
				string left_side = temp_number.Substring(0, (temp_number.Length)-2);
				string dot = ".";
				string right_side = temp_number.Substring( (temp_number.Length)-2, 2);
				
				number = left_side + dot + right_side;
			}
		}
		else
		{
			// Negative input is logged and returns "ERROR" instead of a number.
			Debug.Log("HEY MAN NEGATIVE NUMBERS NOT SETUP YET");
			number = "ERROR"; 
		}
		
		return number;
	}
	
	public static void Get_Device_Generation()
	{
	}
	
	public virtual void Main() {}
}
