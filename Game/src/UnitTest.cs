/*
 * Assertion helpers. Unit.test tallies passes and failures in static counters and throws
 * UnitTestException on failure; the exception records the source line of the code that called
 * Unit.test.
 */
using System;
using System.Diagnostics;

public class UnitTestException : Exception
{
	public int LineNumber { get; private set; }

	public UnitTestException() : base()
	{
		set_line_number();
	}

	public UnitTestException(string message) : base(message)
	{
		set_line_number();
	}

	public UnitTestException(string message, params string[] p) : base(string.Format(message, p))
	{
		set_line_number();
	}

	public UnitTestException(string message, params object[] p) : base(string.Format(message, p))
	{
		set_line_number();
	}

	private void set_line_number()
	{
		// skip this method, the constructor and Unit.test
		var frame = new StackFrame(3, true);
		// Frame 3 is the caller of Unit.test. The result is 0 without debug symbols, and it points
		// to a further caller if the exception is constructed outside Unit.test.
		LineNumber = frame.GetFileLineNumber();
	}
}

public class Unit
{
	public static int NumPassed { get; private set; }
	public static int NumFailed { get; private set; }

	public static void clear()
	{
		NumPassed = NumFailed = 0;
	}

	public static void test(bool value)
	{
		if (value)
		{
			++NumPassed;
			return;
		}

		++NumFailed;
		throw new UnitTestException();
	}

	/// <summary>
	/// Any exception from action counts as a failure and is replaced by a UnitTestException.
	/// </summary>
	public static void test(Action action)
	{
		try
		{
			action();
			++NumPassed;
		}
		catch (Exception)
		{
			++NumFailed;
			throw new UnitTestException();
		}
	}
}
