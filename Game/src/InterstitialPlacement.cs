/// <summary>
/// The moments of play at which an interstitial ad may be requested.
/// </summary>
public enum InterstitialPlacement
{
	AdvisorSwap,
	BuyHouse,
	Debug,
	GameStart,
	GameQuit,
	Idle,
	LuckyEventAdDeclined,
	LuckyEventLumpSum,
	LuckyEventTimer,
	PopupAdvisorGachaDismiss,
	PopupConfirmationPremiumDismiss,
	PopupNotEnoughCurrencyDismiss,
	PopupProfitBoostDismiss,
	PopupRebuildDismiss,
	ScreenMapShow,
	ToastHouse,
	ToastLuckyEvent,
}
