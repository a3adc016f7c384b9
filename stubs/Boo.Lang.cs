// Stand-in for Boo.Lang's runtime services that the scripts, once written in UnityScript, call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int UnboxInt32(object value) => Convert.ToInt32(value);

		public static object Coerce(object value, Type toType) => toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);

		/// <summary>Boxed numbers are equal by value.</summary>
		public static bool EqualityOperator(object lhs, object rhs) =>
			lhs is int or float or double && rhs is int or float or double ? Convert.ToDouble(lhs) == Convert.ToDouble(rhs) : Equals(lhs, rhs);
	}
}
