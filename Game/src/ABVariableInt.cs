/// <summary>
/// Int tunable; remote text such as "3.5" fails to convert and keeps the default.
/// </summary>
public class ABVariableInt : ABVariable<int>
{
	#region Constructors

	public ABVariableInt(string name, int default_value) : base(name, default_value)
	{
	}

	#endregion
}
