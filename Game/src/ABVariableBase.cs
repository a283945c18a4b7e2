/*
 * Keeps a static registry of every constructed tunable by name; a later one with the same name
 * replaces the earlier, and find returns null for null, empty or unknown names.
 */
using System.Collections.Generic;

public abstract class ABVariableBase
{
	#region Variables and Properties

	private static readonly Dictionary<string, ABVariableBase> s_variables = new Dictionary<string, ABVariableBase>();

	public string Name { get; private set; }

	#endregion

	#region Constructors

	protected ABVariableBase(string name)
	{
		Name = name;
		s_variables[name] = this;
	}

	#endregion

	#region Lookup

	public static ABVariableBase find(string name)
	{
		ABVariableBase variable = null;
		if (string.IsNullOrEmpty(name) || !s_variables.TryGetValue(name, out variable))
		{
			return null;
		}

		return variable;
	}

	#endregion
}
