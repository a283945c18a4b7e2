using System;

/// <summary>
/// Automation strategy.
/// </summary>
public enum AutomationStrategy
{
	/// <summary>
	/// Order fixes the underlying values; append new strategies at the end if values are stored.
	/// </summary>
	MaximizeIncomePerSecond,
	MinimizeIncomePerSecond,
	Random
}
