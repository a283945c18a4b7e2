/// <summary>
/// String tunable; the remote text is kept as it stands.
/// </summary>
public class ABVariableString : ABVariable<string>
{
	#region Constructors

	public ABVariableString(string name, string default_value) : base(name, default_value)
	{
	}

	#endregion
}
