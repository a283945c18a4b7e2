/*
 * Base MonoBehaviour for screens, popups and tutorials that drives a show/dismiss/tombstone
 * lifecycle and a reference-counted input lock. invoke_show activates the object, stamps show
 * times and runs on_show_start, while dismiss stamps dismiss times and runs on_dismiss_start,
 * which ends in on_dismiss_complete and revert_states to stop the timer, clear locks, restore
 * buttons and deactivate the object. Input is blocked while any GameObject sits in
 * m_disable_input_requests; the first request saves and disables every child UIButton and the last
 * release restores them. Shared helpers route social, Facebook, shop and incentive buttons to
 * popups, show an unavailable-info widget, and run a countdown coroutine fed by fetch_seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

// A base class for all kinds of UI elements
public abstract class UIBase : MonoBehaviour
{
    [SerializeField] protected bool m_pull_currency_premium;
    [SerializeField] protected bool m_pull_currency_soft;
    /// <summary>
    /// Label the countdown coroutine writes into; it is switched on when the countdown starts and
    /// off when it ends.
    /// </summary>
    [SerializeField] protected UILabel m_label_timer;
    [SerializeField] protected UITweener[] m_show_tweens;

    protected ParticleSystem[] m_particle_systems;
    protected WidgetUnavailableInfo m_widget_unavailable_info;
    protected Coroutine m_coroutine_timer;
    protected double m_seconds;
    /// <summary>
    /// Each GameObject here holds an input lock; input counts as blocked while any entry remains,
    /// and the same list instance is handed to every button's DisableRequests while locked.
    /// </summary>
    protected List<GameObject> m_disable_input_requests = new List<GameObject>();

    /// <summary>
    /// Keyed by the concrete UI type, by its category base (PopupBase, ScreenBase or TutorialBase)
    /// and by UIBase itself, so callers can ask when any UI of a kind last closed.
    /// </summary>
    private static Dictionary<Type, float> s_time_dismiss = new Dictionary<Type, float>();
    private static Dictionary<Type, float> s_time_show = new Dictionary<Type, float>();

    private UIButton[] m_buttons;
    private string m_class_name;
    /// <summary>
    /// Set by dismiss and cleared only in revert_states, so a show request arriving between the two
    /// is ignored.
    /// </summary>
    private bool m_dismiss_in_progress;

    /// <summary>
    /// Untracked unless a show call passed a source; reset to Untracked on dismiss.
    /// </summary>
    public UIShowSource ShowSource { get; private set; }

    public bool IsShowing { get; private set; }
    public bool IsTombstoned { get; private set; }

    public string ClassName
    {
        get
        {
            // Cached on first read; the value is the full type name as returned by ToString, not a
            // name set anywhere else.
            if (m_class_name == null)
                m_class_name = GetType().ToString();
            return m_class_name;
        }
    }

    public bool PullCurrencyPremium { get { return m_pull_currency_premium; } }
    public bool PullCurrencySoft { get { return m_pull_currency_soft; } }
    /// <summary>
    /// Prunes dead locks first, and also reports true whenever the UI is not showing, so hidden UIs
    /// never accept input.
    /// </summary>
    public bool IsInputDisabled { get { validate_disable_input_requests(); return m_disable_input_requests.Count > 0 || !IsShowing; } }

    #region static methods
    public static float get_time_show<T>() where T : UIBase
    {
        float result = 0f;
        // TryGetValue writes the default 0 when the type was never shown, so callers get 0 rather
        // than an exception.
        s_time_show.TryGetValue(typeof(T), out result);
        return result;
    }

    public static float get_time_dismiss<T>() where T : UIBase
    {
        float result = 0f;
        s_time_dismiss.TryGetValue(typeof(T), out result);
        return result;
    }

    /// <summary>
    /// Calls to this method are dropped unless DEBUG or UNITY_EDITOR is defined where it is called.
    /// </summary>
    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    public static void debug_set_time_dismiss<T>(float time) where T : UIBase
    {
        s_time_dismiss[typeof(T)] = time;
    }
    #endregion

    #region public methods
    /// <summary>
    /// A tombstoned UI gets past the first guard even though IsShowing is false, so it still
    /// records a dismiss time and completes a real dismissal.
    /// </summary>
    public void dismiss()
    {
        // -- Ignore if it is not showing
        // -- Unless it was tombstoned before this call
        if (!IsShowing && !IsTombstoned)
        {
            // -- Revert states
            if (!m_dismiss_in_progress)
                revert_states();
            // A second dismiss while one is pending returns here without reverting, leaving
            // on_dismiss_complete to finish the first.
            return;
        }

        // -- Update properties
        IsShowing = false;
        ShowSource = UIShowSource.Untracked;

        // -- Store the time this UI was dismissed
        if (this is PopupBase)
            s_time_dismiss[typeof(PopupBase)] = Time.time;

        else if (this is ScreenBase)
            s_time_dismiss[typeof(ScreenBase)] = Time.time;

        else if (this is TutorialBase)
            s_time_dismiss[typeof(TutorialBase)] = Time.time;

        // For a PopupX deriving from PopupBase, three entries are written: PopupBase, UIBase and
        // PopupX, all with the same Time.time.
        s_time_dismiss[typeof(UIBase)] = Time.time;
        s_time_dismiss[GetType()] = Time.time;

        if (m_widget_unavailable_info != null)
        {
            // The widget belongs to this UI, so it goes back to the pool before dismissal
            // proceeds.
            m_widget_unavailable_info.return_to_pool(false);
            m_widget_unavailable_info = null;
        }

        m_dismiss_in_progress = true;
        on_dismiss_start();
    }

    /// <summary>
    /// Hides the UI without a dismissal: it reverts state and deactivates at once, keeps
    /// ShowSource, and marks IsTombstoned so a later show or dismiss treats it specially.
    /// </summary>
    public void tombstone()
    {
        if (!IsShowing)
            return;

        // -- Update properties
        IsShowing = false;
        IsTombstoned = true;

        revert_states();
        on_tombstone();
    }

    public virtual void show(params object[] args)
    {
        // The show source is taken from the params array, falling back to Untracked when no
        // UIShowSource is among the arguments.
        invoke_show(GameHelperTycoon.get_enum<UIShowSource>(args, UIShowSource.Untracked));
    }

    public virtual bool navigate_backwards()
    {
        // Back navigation is refused, returning false, while any live input lock remains, so the
        // caller can tell nothing was closed.
        validate_disable_input_requests();
        if (m_disable_input_requests.Count > 0)
            return false;

        dismiss();
        return true;
    }

    public virtual void on_dismiss_click()
    {
        dismiss();
    }
    
    public virtual void on_game_social_click()
    {
        // -- If there is no internet or error with currently logged on account
        if (!NetworkStateManager.isConnected)
        {
            PopupManager.show<PopupGenericMessage>(Localization.Get("TITLE_ERROR"), Localization.Get("ERROR_NO_INTERNET"));
            return;
        }

        // -- Not logged in but connected to the internet, so ask to login
        if (GameSocialManager.IsLoggedIn)
        {
            // When already logged in, the social popup opens straight away with no login attempt.
            PopupManager.show<PopupGameSocial>(UIShowSource.UIBaseButtonGameSocial);
            return;
        }
        else
        {
            try
            {
                // This UI locks its own input before subscribing, and both listeners release the
                // lock and unsubscribe; if login throws, the failure listener runs at once.
                disable_input(this);
                GameSocialManager.on_login_complete_event += on_game_social_login_complete_listener;
                GameSocialManager.on_login_failed_event += on_game_social_login_failed_listener;
                GameSocialManager.login();
            }
            catch (Exception)
            {
                on_game_social_login_failed_listener();
            }

            // Scheduled whatever happens above with a 20f delay; if a listener already released
            // the lock, enable_input finds no entry and only runs validation.
            GameHelperTycoon.wait_to_call(this, () => enable_input(this), 20f);
        }
    }

    public void on_add_keys_click(UIShowSource source)
    {
        dismiss();
        // Dismisses first, then opens the shop on the one-crate-key variant with the caller's
        // source.
        ScreenManager.show<ScreenShop>(ProductShop.Variant.CrateKeyOne, source);
    }

    public void on_facebook_connect_click()
    {
        // Clicks do nothing while gameplay automation is active.
        if (GameplayAutomation.IsActive)
            return;

        if (!NetworkStateManager.isConnected)
        {
            PopupManager.show<PopupNoInternet>(UIShowSource.UIBaseButtonFacebookConnect);
            return;
        }

        // Returns silently with no popup while the Facebook manager is not initialized.
        if (!GCFacebookManager.Instance.IsInitialized)
            return;

        PopupManager.show<PopupFacebookConnecting>(UIShowSource.UIBaseButtonFacebookConnect);
    }

    public void on_facebook_inbox_click()
    {
        if (!NetworkStateManager.isConnected)
        {
            PopupManager.show<PopupNoInternet>(UIShowSource.UIBaseButtonFacebookInbox);
            return;
        }

        if (GCFacebookManager.Instance.IsLoggedIn)
            ScreenManager.show<ScreenFacebookInbox>(UIShowSource.UIBaseButtonFacebookInbox);
        else
            PopupManager.show<PopupFacebookInfo>(UIShowSource.UIBaseButtonFacebookInbox);
    }

    public static event Action<UIBase> on_iron_source_clicked_event;
    public virtual void on_iron_source_click()
    {
        // The redirect runs before the static event, so subscribers see the click after the
        // incentive flow has been started.
        PopupManager.incent_redirect(this, IncentType.IronSource);

        if (on_iron_source_clicked_event != null)
            on_iron_source_clicked_event(this);
    }

    public static event Action<UIBase> on_tapjoy_clicked_event;
    public virtual void on_tapjoy_click()
    {
        PopupManager.incent_redirect(this, IncentType.Tapjoy);

        if (on_tapjoy_clicked_event != null)
            on_tapjoy_clicked_event(this);
    }

    public static event Action<UIBase> on_watch_video_clicked_event;
    public virtual void on_watch_video_click()
    {
        PopupManager.incent_redirect(this, IncentType.VideoProvider);

        if (on_watch_video_clicked_event != null)
            on_watch_video_clicked_event(this);
    }

    public void show_facebook_request(PlayerResourceType player_resource_type)
    {
        if (!NetworkStateManager.isConnected)
        {
            PopupManager.show<PopupNoInternet>(UIShowSource.UIBaseButtonFacebookRequest);
            return;
        }

        if (!GCFacebookManager.Instance.IsLoggedIn)
        {
            PopupManager.show<PopupFacebookInfo>(UIShowSource.UIBaseButtonFacebookRequest);
            return;
        }

        // The resource type is turned into its cached key before checking the request limit; once
        // the limit is hit a limit popup is shown instead of the request screen.
        if (FacebookRewardManager.can_send_requests(EnumCache.PLAYER_RESOURCE_TYPE[player_resource_type]))
            ScreenManager.show<ScreenFacebookRequest>(player_resource_type, UIShowSource.UIBaseButtonFacebookRequest);
        else
            PopupManager.show<PopupFacebookLimitReached>(false, UIShowSource.UIBaseButtonFacebookRequest);
    }

    public void show_widget_unavailable_info(Transform anchor, string text, Transform parent = null)
    {
        show_widget_unavailable_info<WidgetUnavailableInfo>(anchor, text, parent);
    }
    public void show_widget_unavailable_info<T>(Transform anchor, string text, Transform parent = null) where T : WidgetUnavailableInfo
    {
        // -- Destroy previously created widget if it was for another anchor.
        if (m_widget_unavailable_info != null && m_widget_unavailable_info.GetType() != typeof(T))
        {
            m_widget_unavailable_info.return_to_pool(false);
            m_widget_unavailable_info = null;
        }

        // -- Hide previous widget
        if (m_widget_unavailable_info != null)
        {
            // Same type and same anchor means the widget already shown stays as it is and nothing
            // new is created.
            if (m_widget_unavailable_info.Anchor == anchor)
                return;

            // The old widget is only hidden here; its hide-complete callback pools it later, and
            // because the field then points to the new widget the callback leaves the field alone.
            m_widget_unavailable_info.hide();
        }

        // -- Spawn new widget
        if (parent == null)
            parent = anchor;

        // Without an explicit parent the widget is parented under the anchor.
        m_widget_unavailable_info = ResourceManager.create<T>(
            UIPrefabReferences.get_resource_id<T>(),
            parent);

        // -- Show widget and propose a hide completion callback
        m_widget_unavailable_info.show(anchor, text, on_widget_unavailable_info_hide_complete);
    }

    /// <summary>
    /// Base UIs don't handle incentive completion and report false; subclasses override to claim
    /// it.
    /// </summary>
    public virtual bool on_incent_complete(int points = 0)
    {
        return false;
    }

    public void validate_disable_input_requests()
    {
        // -- Remove null references
        if (m_disable_input_requests.Count > 0)
        {
            // -- Remove destroyed requests
            m_disable_input_requests.RemoveAll(x => x == null);
            // -- Remove inactive requests
            m_disable_input_requests.RemoveAll(x => x.activeInHierarchy == false);
            // Pruning can empty the list without any enable_input call, and this restores the
            // buttons in that case.
            if (m_disable_input_requests.Count == 0)
            {
                toggle_all_buttons_available(true);
                toggle_additional_input(true);
            }
        }
    }

    public void disable_input(MonoBehaviour requester)
    {
        if (requester != null)
            disable_input(requester.gameObject);
    }
    /// <summary>
    /// Duplicates are ignored, so a requester that locks twice is released by one enable_input
    /// call.
    /// </summary>
    public void disable_input(GameObject requester)
    {
        // -- Don't add the request if:
        // -- The requester is null
        // -- This UIBase is already inactive
        // -- The requester is already on the list
        if (requester == null ||
            !gameObject.activeSelf ||
            m_disable_input_requests.Contains(requester))
            return;

        m_disable_input_requests.Add(requester);

        // -- If this is the first request then disable all buttons
        if (m_disable_input_requests.Count == 1)
        {
            toggle_all_buttons_available(false);
            toggle_additional_input(false);
        }
    }

    public void enable_input(MonoBehaviour requester)
    {
        if (requester != null)
            enable_input(requester.gameObject);
        else
            validate_disable_input_requests();
    }
    /// <summary>
    /// A requester that is null, unknown or belongs to an inactive UI still triggers validation, so
    /// stale locks can be cleared along this path.
    /// </summary>
    public void enable_input(GameObject requester)
    {
        // -- Don't remove the request if:
        // -- The requester is null
        // -- This UIBase is already inactive
        // -- The requester is not on the list
        if (requester == null ||
            !gameObject.activeSelf ||
            !m_disable_input_requests.Contains(requester))
        {
            validate_disable_input_requests();
            return;
        }

        m_disable_input_requests.Remove(requester);

        // Buttons return only when the last lock is released, e.g. two requesters lock, the first
        // release leaves one entry and buttons stay disabled.
        if (m_disable_input_requests.Count == 0)
        {
            toggle_all_buttons_available(true);
            toggle_additional_input(true);
        }
    }

    public void enable_input(MonoBehaviour requester, float delay)
    {
        if (requester != null)
            enable_input(requester.gameObject, delay);
        else
            validate_disable_input_requests();
    }
    public void enable_input(GameObject requester, float delay)
    {
        // The requester is captured now and released later through UIManager's scheduler, not this
        // component.
        UIManager.ui_delayed_call(() => enable_input(requester), delay);
    }
    #endregion

    #region internal methods
    /// <summary>
    /// Hook for subclasses with input other than UIButtons; it is called next to every button
    /// toggle with the same flag.
    /// </summary>
    protected virtual void toggle_additional_input(bool available)
    {
    }
    #endregion

    #region events
    protected virtual void on_show_start()
    {
        // -- Show Tweens
        UITweener longest_tween = UIHelper.play(m_show_tweens);
        // Tween cleanup fires 0.01 after the longest show tween's duration, while on_show_complete
        // is queued with no delay argument, so it does not wait for the tweens.
        GameHelperTycoon.wait_to_call(this, on_show_tweens_complete, UIHelper.get_duration(longest_tween) + 0.01f);
        GameHelperTycoon.wait_to_call(this, on_show_complete);
    }

    protected virtual void on_dismiss_start()
    {
        // A tombstoned UI was already deactivated by revert_states, so completion is routed
        // through UIManager instead of a call tied to this component.
        if (IsTombstoned)
            UIManager.ui_delayed_call(on_dismiss_complete, 0f);
        else
            GameHelperTycoon.wait_to_call(this, on_dismiss_complete, 0f);
    }

    protected virtual void on_show_complete()
    {
    }

    protected virtual void on_show_tweens_complete()
    {
        for (int i = 0, imax = m_show_tweens.Length; i < imax; ++i)
        {
            UITweener tween = m_show_tweens[i];
            if (tween == null)
                continue;

            Transform tween_transform = tween.transform;
            // After the tweens finish each tweened transform has its local values reset, and
            // MarkAsChanged is broadcast to its hierarchy without requiring a receiver.
            GameHelper.reset_locals(tween_transform);
            tween_transform.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
        }
    }

    protected virtual void on_dismiss_complete()
    {
        IsShowing = false;
        IsTombstoned = false;
        // Clears both flags before revert_states, which also clears m_dismiss_in_progress, so the
        // UI can be shown again.
        revert_states();
    }

    protected virtual void add_listeners()
    {
        // Subscribed in Awake and removed in OnDestroy, so these listeners stay attached while the
        // UI is hidden.
        AdSystem.OnInterstitialDismissedEvent += on_interstitial_dismissed_listener;
        AdSystem.OnInterstitialDisplayedEvent += on_interstitial_displayed_listener;

        Main.on_game_unpause_event += on_game_unpause_listener;

        SaveSystem.on_load_game_state_finished_event += on_load_game_state_finished_listener;
    }

    protected virtual void remove_listeners()
    {
        AdSystem.OnInterstitialDismissedEvent -= on_interstitial_dismissed_listener;
        AdSystem.OnInterstitialDisplayedEvent -= on_interstitial_displayed_listener;

        Main.on_game_unpause_event -= on_game_unpause_listener;

        SaveSystem.on_load_game_state_finished_event -= on_load_game_state_finished_listener;
    }
    #endregion

    #region virtual functions
    /// <summary>
    /// Subclasses set m_seconds here; the base does nothing, so a base countdown ends as soon as it
    /// starts.
    /// </summary>
    protected virtual void fetch_seconds()
    {
    }
    protected virtual void on_timer_changed()
    {
    }
    protected virtual void on_timer_complete()
    {
        // Resetting the handle and seconds lets start_timer or stop_timer run cleanly afterwards.
        m_coroutine_timer = null;
        m_seconds = 0d;
    }

    protected virtual void on_tombstone()
    {
    }
    #endregion

    #region shared
    /// <summary>
    /// Any running countdown is stopped first, so at most one coroutine runs; a hidden UI only gets
    /// the reset.
    /// </summary>
    protected void start_timer()
    {
        stop_timer();

        if (!IsShowing)
            return;

        m_coroutine_timer = StartCoroutine(timer_coroutine());
    }

    protected IEnumerator timer_coroutine()
    {
        // If timer widget has not been initialized then skip a frame so it can
        if (m_label_timer == null)
            yield return UIManager.WAIT_FOR_TIMER;

        NGUITools.SetActive(m_label_timer, true);

        // Get current timer
        fetch_seconds();

        // Listen for time changes
        while (m_seconds > 0d)
        {
            // Each pass subtracts 0.5 before display: m_seconds of 1.2 shows 0.7, then 0.2, then
            // -0.3.
            m_seconds -= 0.5d;
            UIHelper.set_timer(m_label_timer, m_seconds);
            on_timer_changed();

            yield return UIManager.WAIT_FOR_TIMER;

            // Because the game is frozen while connection to the
            // server we might have to fetch new seconds
            if (m_seconds <= 0d)
                fetch_seconds();
        }

        NGUITools.SetActive(m_label_timer, false);

        yield return UIManager.WAIT_FOR_TIMER;

        // One extra tick passes after the label is hidden before the completion hook runs.
        on_timer_complete();
    }

    protected void on_widget_unavailable_info_hide_complete(WidgetUnavailableInfo widget)
    {
        // Only clears the field if it still points at this widget; a replaced widget is pooled
        // without touching the current one.
        if (widget == m_widget_unavailable_info)
            m_widget_unavailable_info = null;

        widget.return_to_pool(false);
    }

    protected void on_interstitial_displayed_listener(string provider, string placement_alias)
    {
        // Interstitials whose provider name contains InternalInterstitial don't lock input; all
        // others lock it until the dismissed event.
        if (provider.Contains("InternalInterstitial"))
        {
            return;
        }
        disable_input(this);
    }

    protected void on_interstitial_dismissed_listener(string provider, string placement_alias)
    {
        // The release comes on any dismissal; without a matching lock it only validates.
        enable_input(this);
    }

    protected virtual void on_game_social_login_complete_listener()
    {
        enable_input(this);
        // Both handlers are removed on either outcome, so one login attempt never fires a listener
        // twice.
        GameSocialManager.on_login_complete_event -= on_game_social_login_complete_listener;
        GameSocialManager.on_login_failed_event -= on_game_social_login_failed_listener;
        PopupManager.show<PopupGameSocial>(UIShowSource.UIBaseButtonGameSocial);
    }

    protected virtual void on_game_social_login_failed_listener()
    {
        enable_input(this);
        GameSocialManager.on_login_complete_event -= on_game_social_login_complete_listener;
        GameSocialManager.on_login_failed_event -= on_game_social_login_failed_listener;
        PopupManager.show<PopupGenericMessage>(Localization.Get("TITLE_ERROR"), Localization.Get("ERROR_GOOGLE_PLAY_CANNOT_LOGIN"));
    }

    protected virtual void on_game_unpause_listener()
    {
        // Hidden UIs skip the refresh; showing ones refetch their countdown after unpause.
        if (IsShowing)
            fetch_seconds();
    }

    protected virtual void on_load_game_state_finished_listener()
    {
    }
    #endregion

    #region internals
    private void invoke_show(UIShowSource source)
    {
        // Showing twice is ignored, as is showing during a dismissal that hasn't finished.
        if (IsShowing || m_dismiss_in_progress)
            return;

        NGUITools.SetActive(gameObject, true);

        // A tombstoned UI shown again with Untracked keeps its earlier source; any tracked source,
        // or a UI that wasn't tombstoned, takes the new one.
        if (source != UIShowSource.Untracked || !IsTombstoned)
            ShowSource = source;

        IsShowing = true;
        IsTombstoned = false;

        // -- Store the time this UI was showing
        if (this is PopupBase)
            s_time_show[typeof(PopupBase)] = Time.time;

        else if (this is ScreenBase)
            s_time_show[typeof(ScreenBase)] = Time.time;

        else if (this is TutorialBase)
            s_time_show[typeof(TutorialBase)] = Time.time;

        s_time_show[typeof(UIBase)] = Time.time;
        s_time_show[GetType()] = Time.time;

        on_show_start();
    }

    private void revert_states()
    {
        stop_timer();
        m_dismiss_in_progress = false;

        // All locks are dropped regardless of who requested them.
        if (m_disable_input_requests != null)
            m_disable_input_requests.Clear();

        // m_buttons is only set once buttons have been toggled, so a UI whose input was never
        // locked skips the restore.
        if (m_buttons != null)
        {
            toggle_all_buttons_available(true);
            toggle_additional_input(true);
        }

        NGUITools.SetActive(gameObject, false);
    }

    private void stop_timer()
    {
        if (m_coroutine_timer != null)
            StopCoroutine(m_coroutine_timer);

        m_coroutine_timer = null;
        m_seconds = 0d;

        // The label is set to zero even when no coroutine was running.
        UIHelper.set_timer(m_label_timer, 0d);
    }

    private void toggle_all_buttons_available(bool available)
    {
        // Child buttons, including inactive ones, are gathered on the first toggle and then
        // cached; the array is only rebuilt while empty.
        if (m_buttons.is_null_empty())
            m_buttons = GetComponentsInChildren<UIButton>(true);

        for (int i = 0, imax = m_buttons.Length; i < imax; ++i)
        {
            UIButton button = m_buttons[i];

            if (button == null)
                continue;

            if (available)
            {
                // Restores the saved state: a button unavailable before locking stays unavailable,
                // while one with no saved state is made available.
                button.IsAvailable = button.WasAvailable != null ? button.WasAvailable.Value : available;
                button.WasAvailable = null;
                button.DisableRequests = null;
            }
            else
            {
                // -- We can save current state and restore when pop-up is hidden
                button.DisableRequests = m_disable_input_requests;
                // The current state is saved before forcing unavailable, which is why disable runs
                // only once per lock cycle.
                button.WasAvailable = button.IsAvailable;
                button.IsAvailable = available;
            }
        }
    }
    #endregion

    #region messages
    protected virtual void OnDestroy()
    {
        remove_listeners();
    }
    protected virtual void Awake()
    {
        ShowSource = UIShowSource.Untracked;
        // Particle systems below this object, inactive ones included, are collected once here for
        // subclasses.
        m_particle_systems = GetComponentsInChildren<ParticleSystem>(true);
        add_listeners();
    }
    #endregion
}
