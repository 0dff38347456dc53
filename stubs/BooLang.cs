// Stand-in for the Boo runtime (Boo.Lang, Boo.Lang.Runtime; the library cannot be had here): the helpers that compiled UnityScript calls, written for this project.
using System;
using System.Collections;

namespace Boo.Lang
{
	public class Hash : Hashtable
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Boo truthiness.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length != 0;
			if (value is UnityEngine.Object o) return (bool)o;
			if (is_number(value)) return Convert.ToDouble(value) != 0;
			return true;
		}

		public static int UnboxInt32(object value)
		{
			if (value is float || value is double || value is decimal) return (int)Convert.ToDouble(value);
			return Convert.ToInt32(value);
		}

		static bool is_number(object value)
		{
			switch (Type.GetTypeCode(value.GetType())) {
			case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
			case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
			case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: case TypeCode.Char:
				return true;
			}
			return false;
		}
	}
}
