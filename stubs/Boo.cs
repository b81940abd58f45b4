// Stand-in for Boo.Lang.Runtime.RuntimeServices: the conversions the ported scripts call.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static float UnboxSingle(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }

		public static int UnboxInt32(object value) { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }

		public static string op_Addition(string left, string right) { return left + right; }

		public static bool EqualityOperator(object left, object right) { return object.Equals(left, right); }

		public static bool ToBool(object value) { return value is bool flag ? flag : value != null; }

		public static object Coerce(object value, Type toType)
		{
			return value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
		}
	}
}
