/*
 * Names push notification kinds numbered 0 to 9 by position, with Invalid as -1.
 */
using UnityEngine;

public enum PushNotificationType
{
	Invalid = -1,
	ChurnIncentivized,
	ChurnSale,
	ChurnSocial,
	ChurnStandard,
	CurrencyPremiumSale,
	CurrencyPremiumRefund,
	EventCTA,
	EventStart,
	EventWarning,
	VersionUpdate,
}
