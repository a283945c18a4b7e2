// Stand-in for Unity's UnityEngine.Assertions: a failed assertion is logged as Unity logs it.
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static bool raiseExceptions = false;

		/// <summary>
		/// Unity strips these calls from builds without UNITY_ASSERTIONS; this stub checks on every
		/// call.
		/// </summary>
		public static void IsTrue(bool condition, string message = null) { check(condition, "Value was False", message); }
		public static void IsFalse(bool condition, string message = null) { check(!condition, "Value was True", message); }
		public static void IsNull(object value, string message = null) { check(is_null(value), "Value was not Null", message); }
		public static void IsNotNull(object value, string message = null) { check(!is_null(value), "Value was Null", message); }

		public static void AreEqual<T>(T expected, T actual, string message = null)
		{
			check(EqualityComparer<T>.Default.Equals(expected, actual), "Values are not equal. Expected: " + expected + " == " + actual, message);
		}

		public static void AreNotEqual<T>(T expected, T actual, string message = null)
		{
			check(!EqualityComparer<T>.Default.Equals(expected, actual), "Values are equal. Expected: " + expected + " != " + actual, message);
		}

		private static bool is_null(object value)
		{
			return value is Object obj ? obj == null : value == null;
		}

		private static void check(bool condition, string failure, string message)
		{
			if (condition) { return; }
			string text = "Assertion failed. " + failure + (message != null ? "\n" + message : string.Empty);
			if (raiseExceptions) { throw new AssertionException(text); }
			Debug.LogAssertion(text);
		}
	}

	public class AssertionException : System.Exception
	{
		public AssertionException(string message) : base(message)
		{
		}
	}
}
