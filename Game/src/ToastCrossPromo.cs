using UnityEngine;

/// <summary>
/// Promotes another game (CrossPromo).
/// </summary>
public class ToastCrossPromo : ToastBase
{
  #region Fields
  [SerializeField] private UITexture m_texture_button = null;
  #endregion

  #region Methods
  /// <summary>
  /// The user has clicked on the toast so send them to the promoted game's market page.
  /// </summary>
  public override void on_click()
  {
    base.on_click();

    CrossPromo.download();
  }

  /// <summary>
  /// The user has closed the toast, which declines the promoted game.
  /// </summary>
  public override void on_dismiss_click()
  {
    CrossPromo.decline();
    base.on_dismiss_click();
  }

  /// <summary>
  /// Answers whether or not to show the toast: the cross promotion server has given the promoted
  /// game's button and market link.
  /// </summary>
  /// <returns><c>true</c> if is relevant; otherwise, <c>false</c>.</returns>
  public override bool is_relevant()
  {
    return CrossPromo.ButtonTexture != null && !string.IsNullOrEmpty(CrossPromo.MarketURL);
  }

  /// <summary>
  /// Shows the promoted game's button.
  /// </summary>
  protected override void on_show_start()
  {
    base.on_show_start();

    m_texture_button.mainTexture = CrossPromo.ButtonTexture;
  }
  #endregion
}
