/*
 * Builds a typed tunable whose Value is set only in this constructor: the default is registered
 * first, then any remote text that converts to T replaces it.
 */
using System;
using System.Globalization;

public class ABVariable<T> : ABVariableBase
{
	#region Variables and Properties

	public T DefaultValue { get; private set; }

	public T Value { get; private set; }

	#endregion

	#region Constructors

	public ABVariable(string name, T default_value) : base(name)
	{
		DefaultValue = default_value;
		Value = default_value;

		ABTestManager.register(name, name, default_value);

		string remote_value = null;
		if (ABTestManager.try_get_remote_value(name, out remote_value))
		{
			try
			{
				// Invariant culture reads "0.5" as one half for a float; text that cannot convert,
				// such as "abc" for an int, throws and lands in the catch below.
				Value = (T)Convert.ChangeType(remote_value, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				Value = default_value;
			}
		}
	}

	#endregion
}
