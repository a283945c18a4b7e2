/*
 * Names reward sources numbered 0 to 8 by position, with Invalid as -1.
 */
using UnityEngine;

public enum RewardSouce
{
	Invalid = -1,
	AdVideo,
	CrateKey,
	DailyGift,
	Facebook,
	Festival,
	FortuneWheel,
	Quest,
	Tournament,
	Tutorial,
}
