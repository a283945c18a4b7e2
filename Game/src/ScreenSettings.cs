using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// This class represents the screen that allow you to change your setting give you access to social.
/// </summary>
public class ScreenSettings : ScreenBase
{
  #region Events
  /// <summary>
  /// Raised when a feedback button is pressed.
  /// </summary>
  public static event Action on_feedback_click_event;

  /// <summary>
  /// Raised when the number format button is pressed.
  /// </summary>
  public static event Action on_number_format_click_event;
  #endregion
  
  #region Serialized
  /// <summary>
  /// Defines the string that contains the email that is used for feedback.
  /// </summary>
  [SerializeField]
  private string m_feedback_email;
  
  /// <summary>
  /// Defines the privacy policy link that is used when the on_privacy_click is triggered.
  /// </summary>
  [SerializeField]
  private string m_privacy_url;
  
  /// <summary>
  /// Defines the terms of service link that is used when the on_terms_of_service_click is triggered.
  /// </summary>
  [SerializeField]
  private string m_terms_of_service_url;
  
  /// <summary>
  /// Defines the tips and hints link that is used when the on_tips_hints_click is triggered.
  /// </summary>
  [SerializeField]
  private string m_tips_hints_url;
  #endregion

  #region References
  /// <summary>
  /// The RESTORE button of this popup.
  /// </summary>
  [SerializeField]
  private UIButton m_button_restore;

  /// <summary>
  /// The parent grid of buttons list.
  /// </summary>
  [SerializeField]
  private UIGrid m_grid_buttons;

  /// <summary>
  /// The label that displays the version number.
  /// </summary>
  [SerializeField]
  private UILabel m_label_version_number;

  /// <summary>
  /// The label that displays the language.
  /// </summary>
  [SerializeField]
  private UILabel m_label_language;
  
  /// <summary>
  /// The list of available languages.
  /// </summary>
  [SerializeField]
  private UIPopupList m_popup_list_language;
  
  /// <summary>
  /// The list of tweens that are toggled when the music is cut off.
  /// </summary>
  [SerializeField]
  private UITweener[] m_tweens_music;
  
  /// <summary>
  /// The tweens that is played when notifications are disabled.
  /// </summary>
  [SerializeField]
  private UITweener[] m_tweens_notifications;
  
  /// <summary>
  /// The list of tweens that are toggled when the sfx is cut off.
  /// </summary>
  [SerializeField]
  private UITweener[] m_tweens_sfx;
  
  /// <summary>
  /// The list of tweens that are toggled when vibration is enabled.
  /// </summary>
  [SerializeField]
  private UITweener[] m_tweens_vibration;
  #endregion
  
  #region Private Variables
  /// <summary>
  /// Dictionary all of the languages as English mapped to Native strings.
  /// </summary>
  private Dictionary<string, string> m_languages;
  #endregion

  #region Methods
  /// <summary>
  /// Raises the cloud load click event.
  /// </summary>
  public void on_cloud_load_click()
  {
    // Cloud loading needs a network connection first and then a Facebook login. Each missing
    // condition shows its own popup and leaves settings open.
    if (!NetworkStateManager.isConnected)
    {
      PopupManager.show<PopupNoInternet>();
    }
    else if (!GCFacebookManager.Instance.IsLoggedIn)
    {
      PopupManager.show<PopupFacebookInfoCloudSave>();
    }
    else
    {
      // Settings is dismissed before the restore popup is shown.
      this.dismiss();
      PopupManager.show<PopupCloudSaveRestore>();
    }
  }
  
  /// <summary>
  /// Raises the cloud save click event.
  /// </summary>
  public void on_cloud_save_click()
  {
    // The same connection and login order is used as for cloud load.
    if (!NetworkStateManager.isConnected)
    {
      PopupManager.show<PopupNoInternet>();
    }
    else if (!GCFacebookManager.Instance.IsLoggedIn)
    {
      PopupManager.show<PopupFacebookInfoCloudSave>();
    }
    else
    {
      this.dismiss();
      PopupManager.show<PopupCloudSaveConfirmation>();
    }
  }

  /// <summary>
  /// Raises the facebook click event.
  /// </summary>
  public void on_facebook_click()
  {
    // A logged-in user only sees account info. Otherwise settings closes and the connect flow
    // begins.
    if (GCFacebookManager.Instance.IsLoggedIn)
    {
      PopupManager.show<PopupFacebookInfo>();
    }
    else
    {
      this.dismiss();
      this.on_facebook_connect_click();
    }
  }
  
  /// <summary>
  /// Raises the music click event.
  /// Toggles the music mute.
  /// </summary>
  public void on_music_click()
  {
    // Every toggle ends with update_buttons, so the tweens always reflect the new state.
    MonoBehaviourSingleton<SoundManager>.Instance.MuteMusic = !MonoBehaviourSingleton<SoundManager>.Instance.MuteMusic;
    this.update_buttons();
  }
  
  /// <summary>
  /// Raises the sfx click event.
  /// </summary>
  public void on_sfx_click()
  {
    MonoBehaviourSingleton<SoundManager>.Instance.MuteSFX = !MonoBehaviourSingleton<SoundManager>.Instance.MuteSFX;
    this.update_buttons();
  }
  
  /// <summary>
  /// Raises the notifcation click event.
  /// Enables/disables notifications.
  /// </summary>
  public void on_notifications_click()
  {
    Main.NotificationsOn = !Main.NotificationsOn;
    this.update_buttons();
  }
  
  /// <summary>
  /// Raises the vibration click event.
  /// Enables/disables vibration.
  /// </summary>
  public void on_vibration_click()
  {
    Main.VibrationOn = !Main.VibrationOn;
    this.update_buttons();
  }

  /// <summary>
  /// Raises the feedback click event.
  /// </summary>
  public void on_feedback_click()
  {
    // The feedback value is passed to open_url, so it must be in a form open_url accepts.
    UIManager.open_url(m_feedback_email);
    if (on_feedback_click_event != null)
    {
      on_feedback_click_event();
    }
  }

  /// <summary>
  /// Raises the number format click event.
  /// Switches between the default and the scientific number format.
  /// </summary>
  public void on_number_format_click()
  {
    UIManager.NumberFormat = (UIManager.NumberFormat == NumberFormat.Scientific) ? NumberFormat.Default : NumberFormat.Scientific;
    if (on_number_format_click_event != null)
    {
      on_number_format_click_event();
    }
  }

  /// <summary>
  /// Raises the privacy click event.
  /// </summary>
  public void on_privacy_click()
  {
    UIManager.open_url(m_privacy_url);
  }

  /// <summary>
  /// Raises the language change event.
  /// </summary>
  public void on_language_change()
  {
    // The popup list holds native display names, so the English key is found by value. An
    // unmatched value leaves the language unchanged.
    foreach(KeyValuePair<string, string> kvp in m_languages)
    {
      if(m_popup_list_language.value == kvp.Value)
      {
        UIManager.Language = kvp.Key;
        m_label_language.text = kvp.Value;
        return;
      }
    }
  }

  /// <summary>
  /// Raises the restore click event.
  /// </summary>
  public void on_restore_click()
  {
    // The listeners are added on every click and removed when either callback fires. Clicking
    // again before a result arrives registers them twice.
    IAPHelper.OnRestoreTransactionsFailedEvent += on_store_kit_restore_transactions_failed_listener;
    IAPHelper.OnRestoreTransactionsFinishedEvent += on_store_kit_restore_transactions_finished_listener;
    
    IAPHelper.restore_transactions();
  }

  /// <summary>
  /// Raises the terms of service click event.
  /// </summary>
  public void on_terms_of_service_click()
  {
    UIManager.open_url(m_terms_of_service_url);
  }

  /// <summary>
  /// Raises the settings hints click event.
  /// </summary>
  public void on_tips_hints_click()
  {
    UIManager.open_url(m_tips_hints_url);
  }
  
  /// <summary>
  /// Raises the quit click event.
  /// </summary>
  public void on_quit_click()
  {
    this.dismiss();
    PopupManager.show<PopupQuitGame>();
  }
  
  /// <summary>
  /// Raises the show start event.
  /// </summary>
  protected override void on_show_start()
  {
    base.on_show_start();

    this.update_buttons();
    
    m_label_version_number.text = StringDefinitions.build_version_number();
    
    // Update the language
    m_label_language.text = m_popup_list_language.value = m_languages[UIManager.Language];
  }

  /// <summary>
  /// Updates the buttons.
  /// </summary>
  private void update_buttons()
  {
    UIHelper.play_tweens(m_tweens_music, MonoBehaviourSingleton<SoundManager>.Instance.MuteMusic);
    UIHelper.play_tweens(m_tweens_sfx, MonoBehaviourSingleton<SoundManager>.Instance.MuteSFX);
    // Notifications are inverted because their tweens play when notifications are disabled. The
    // vibration tweens play when vibration is on.
    UIHelper.play_tweens(m_tweens_notifications, !Main.NotificationsOn);
    UIHelper.play_tweens(m_tweens_vibration, Main.VibrationOn);
    
    // Restore is shown only on iOS. The grid is then repositioned to close the gap left by the
    // hidden button.
    NGUITools.SetActive(m_button_restore, Platforms.IsiOS);
    m_grid_buttons.Reposition();
  }

  /// <summary>
  /// Storekit restore transactions failed listener.
  /// </summary>
  private void on_store_kit_restore_transactions_failed_listener(string error)
  {
    // Both handlers are removed together, so only one result popup appears per restore.
    IAPHelper.OnRestoreTransactionsFailedEvent -= on_store_kit_restore_transactions_failed_listener;
    IAPHelper.OnRestoreTransactionsFinishedEvent -= on_store_kit_restore_transactions_finished_listener;
    
    PopupManager.show<PopupGenericMessage>(Localization.Get("TITLE_ERROR"), Localization.Get("DESCRIPTION_PURCHASES_RESTORE_FAILED"));
  }

  /// <summary>
  /// Storekit restore transactions finished listener.
  /// </summary>
  private void on_store_kit_restore_transactions_finished_listener()
  {
    IAPHelper.OnRestoreTransactionsFailedEvent -= on_store_kit_restore_transactions_failed_listener;
    IAPHelper.OnRestoreTransactionsFinishedEvent -= on_store_kit_restore_transactions_finished_listener;
    
    PopupManager.show<PopupGenericMessage>(Localization.Get("TITLE_PURCHASES_RESTORED"), Localization.Get("DESCRIPTION_PURCHASES_RESTORED"));
  }

  /// <summary>
  /// Builds the languages.
  /// </summary>
  private void build_languages()
  {
    // Keys are the English names stored in UIManager.Language. Values are localized, so they are
    // rebuilt whenever localization changes.
    m_languages = new Dictionary<string, string>()
    {
      { "Dutch", Localization.Get("LANGUAGE_DUTCH") },
      { "English", Localization.Get("LANGUAGE_ENGLISH") },
      { "French", Localization.Get("LANGUAGE_FRENCH") },
      { "German", Localization.Get("LANGUAGE_GERMAN") },
      { "Italian", Localization.Get("LANGUAGE_ITALIAN") },
      { "Japanese", Localization.Get("LANGUAGE_JAPANESE") },
      { "Korean", Localization.Get("LANGUAGE_KOREAN") },
      { "Norwegian", Localization.Get("LANGUAGE_NORWEGIAN") },
      { "Portuguese", Localization.Get("LANGUAGE_PORTUGUESE") },
      { "Russian", Localization.Get("LANGUAGE_RUSSIAN") },
      { "Spanish", Localization.Get("LANGUAGE_SPANISH") }
    };
    
    List<string> language_list = new List<string>(m_languages.Count);
    foreach(KeyValuePair<string, string> kvp in m_languages)
    {
      language_list.Add(kvp.Value);
    }
    // The list is sorted by native name, not by English key.
    language_list.Sort();
    
    m_popup_list_language.Clear();
    for(int i = 0; i < language_list.Count; i++)
    {
      m_popup_list_language.AddItem(language_list[i]);
    }
    
    // This throws if UIManager.Language is not one of the keys above.
    m_label_language.text = m_popup_list_language.value = m_languages[UIManager.Language];
  }
  #endregion
  
  #region Callbacks
  /// <summary>
  /// Raises the localize event.
  /// </summary>
  private void OnLocalize()
  {
    // A language change relocalizes the native names, so the list and the selection must be
    // rebuilt.
    this.build_languages();
  }

  /// <summary>
  /// Awake this instance.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();

    this.build_languages();
    EventDelegate.Set(m_popup_list_language.onChange, this.on_language_change);
  }
  #endregion
}
