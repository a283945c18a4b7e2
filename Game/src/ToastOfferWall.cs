using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Toast that directs user to offerwall to earn free gems.
/// </summary>
public class ToastOfferWall : ToastBase
{
  #region Constants
  /// <summary>
  /// Defines the key name that stores when the user last dismissed this toast.
  /// </summary>
  private const string SAVE_KEY_DATE_DISMISSED = "ToastFreeGems::DateDismissed";
  #endregion

  #region Properties
  /// <summary>
  /// Defines when the user last dismissed this toast either by completing an action or
  /// by closing the toast or be cause the toast disapeared.
  /// </summary>
  private DateTime DateDismissed
  {
    get
    {
      return SaveSystem.get_date(SAVE_KEY_DATE_DISMISSED);
    }
    
    set
    {
      SaveSystem.set_date(SAVE_KEY_DATE_DISMISSED, value);
    }
  }
  #endregion

  #region Methods
  /// <summary>
  /// The user has clicked on the toast so redirect the popup toas.
  /// </summary>
  public override void on_click()
  {
    base.on_click();
    
    // Clicking counts as a dismissal, which restarts the cooldown.
    this.DateDismissed = Main.Date;
    on_tapjoy_click();
  }
  
  /// <summary>
  /// Answers whether or not to show the toast.
  /// </summary>
  /// <returns><c>true</c> if is relevant; otherwise, <c>false</c>.</returns>
  public override bool is_relevant()
  {
    // Check specific stuff
    if (PlayerResourceManager.has_amount(PlayerResourceType.CurrencyPremium, ABVariables.OFFER_WALL_TOAST_LOW_GEMS_TRIGGER.Value))
    {
      return false;
    }
    
    if (PlayerManager.Level < ABVariables.OFFER_WALL_TOAST_MIN_LEVEL.Value)
    {
      return false;
    }

    ProductIAPCurrencyPremium iap = ProductManager.get_last_product_purchased<ProductIAPCurrencyPremium>();
    // A currency purchase made after the last dismissal switches to the IAP cooldown.
    double cooldown = (iap != null && iap.LastPurchaseDate > this.DateDismissed) ? ABVariables.OFFER_WALL_TOAST_COOLDOWN_IAP.Value : ABVariables.OFFER_WALL_TOAST_COOLDOWN.Value;
    // The cooldown is in seconds. With a cooldown of 3600, the toast returns one hour after it was
    // dismissed.
    return (Main.Date - DateDismissed).TotalSeconds >= cooldown;
  }

  /// <summary>
  /// Raises the show tweens finished event.
  /// </summary>
  protected override void on_show_tweens_finished()
  {
    base.on_show_tweens_finished();
    
    m_remaining_wait = ABVariables.OFFER_WALL_TOAST_TIME_ON.Value;
    this.StartCoroutine(this.waiting_coroutine());
  }
  
  /// <summary>
  /// Raises the wait event.
  /// </summary>
  /// <returns>The wait.</returns>
  protected override IEnumerator on_wait()
  {
    // A timeout with no click also counts as a dismissal, which restarts the cooldown.
    if (m_remaining_wait <= 0.0f)
    {
      this.DateDismissed = Main.Date;
    }
    
    yield break;
  }
  #endregion
}
