using System;
using UnityEngine;

/// <summary>
/// A product listed in ScreenShop: currencies, income multipliers, crate keys, midas tap and
/// advisors.
/// </summary>
public class ProductShop : ProductStandard
{
	#region Nested Types

	public enum Variant
	{
		Invalid = -1,

		CurrencyPrestige = 0,
		MidasTap = 1,

		CurrencySoftOne = 10,
		CurrencySoftTwo = 11,

		IncomeMultiplierOne = 20,
		IncomeMultiplierTwo = 21,
		IncomeMultiplierThree = 22,
		IncomeMultiplierFour = 23,
		IncomeMultiplierFive = 24,
		IncomeMultiplierSix = 25,
		IncomeMultiplierSeven = 26,
		IncomeMultiplierEight = 27,

		CrateKeyOne = 30,
		CrateKeyTwo = 31,
		CrateKeyThree = 32,

		AdvisorOne = 40,
		AdvisorTwo = 41,
		AdvisorThree = 42,
		AdvisorFour = 43,
		AdvisorFive = 44,
		AdvisorSix = 45,
		AdvisorCustom = 46,
	}

	#endregion

	#region Serialized

	[SerializeField] private Variant m_variant = Variant.Invalid;

	#endregion

	#region Properties

	public Variant ProductVariant
	{
		get { return m_variant; }
	}

	public virtual double Amount
	{
		get { throw new NotImplementedException(); }
	}

	public virtual bool IsAvailable
	{
		get { throw new NotImplementedException(); }
	}

	public bool IsNewlyAvailable
	{
		get { return IsAvailable && WasAvailable == false; }
	}

	public bool WasAvailable { get; set; }

	public override LineageType LineageType
	{
		get { throw new NotImplementedException(); }
	}

	public virtual PlayerResourceType PlayerResourceType
	{
		get { throw new NotImplementedException(); }
	}

	#endregion

	#region ProductBase

	protected override string get_variant()
	{
		return EnumCache.PRODUCT_SHOP_VARIANT[ProductVariant];
	}

	#endregion
}
