/// <summary>
/// Float tunable whose remote text is read with a dot as decimal point.
/// </summary>
public class ABVariableFloat : ABVariable<float>
{
	#region Constructors

	public ABVariableFloat(string name, float default_value) : base(name, default_value)
	{
	}

	#endregion
}
