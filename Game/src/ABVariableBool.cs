/// <summary>
/// Bool tunable: remote "true" or "False" converts, while "1" keeps the default.
/// </summary>
public class ABVariableBool : ABVariable<bool>
{
	#region Constructors

	public ABVariableBool(string name, bool default_value) : base(name, default_value)
	{
	}

	#endregion
}
