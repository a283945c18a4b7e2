/*
 * Names sprite part states in blocks of 100 per body part. Invalid is 0 here, so it is the default
 * value.
 */
using UnityEngine;

public enum SpriteSwapType
{
	Invalid = 0,

	MouthOpen,
	MouthClose,

	EyesOpen = 100,
	EyesPartial,
	EyesClosed,

	Arms = 200,
	Legs = 300,
	Tail = 400,

	EyeWinkOpen = 500,
	EyeWinkPartial,
	EyeWinkClosed,

	MouthTalkAH = 600,
	MouthTalkEEE,
	MouthTalkFFF,
	MouthTalkOH,
	MouthTalkUH,
}
