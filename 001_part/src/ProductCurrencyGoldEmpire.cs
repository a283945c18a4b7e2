using System;

/// <summary>
/// A gold-empire currency product; its price follows the gold empire.
/// </summary>
public class ProductCurrencyGoldEmpire : ProductStandardPlayerResource
{
	#region ProductBase

	public override void refresh()
	{
		throw new NotImplementedException();
	}

	#endregion
}
