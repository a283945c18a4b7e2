/*
 * Runs the game's startup, its clock and its save schedule from one singleton whose state is
 * almost all static. Start reads saved play time and rebuilds the session clock in set_time. It
 * then raises the session count, registers listeners and sets up the managers, and
 * finalize_start_coroutine finishes over later frames by building the UI, requesting the unpause,
 * starting network setup and starting the save loop. Game time starts at the later of the saved
 * logout date and the device clock and advances by real elapsed ticks in update_times on every
 * frame, while a counter flags runs where the device clock sits well behind the saved date. Saving
 * runs on a local and a cloud countdown: gameplay listeners zero them to pull a save forward, and
 * save resets them after each write.
 */
using DalraTec;
using CoreTech.NativeUtilities;
using System;
using System.Collections;
using System.Diagnostics;
using TycoonCloudSave;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Singleton MonoBehaviour. Its only instance state is the serialized recycling bin, which is
/// reached through Data. Everything else is static, so other systems read times and flags without
/// holding a reference.
/// </summary>
public class Main : MonoBehaviourSingleton<Main>
{
  // Constants ..................................................................

  public const string GAME_NAME = "Taps to Riches";
  public const double MAX_VALUE = 1.0E308;
  public const int MINUTES_IN_DAY = 24 * 60;
  public const int SECONDS_IN_HOUR = 60 * 60;
  public const int SECONDS_IN_DAY = 24 * SECONDS_IN_HOUR;
  public const int SECONDS_IN_WEEK = 7 * SECONDS_IN_DAY;
  /// <summary>
  /// A 365-day year, 31,536,000 seconds. get_seconds_out_of_sync also reports this value for a
  /// cheat session.
  /// </summary>
  public const int SECONDS_IN_YEAR = 365 * SECONDS_IN_DAY;

  /// <summary>
  /// Epoch for every seconds-based time in this class: CurrentTime, InstallTime and the login tick
  /// counts all count from this date.
  /// </summary>
  public static readonly DateTime DEFAULT_DATE = new DateTime(2016, 1, 1, 0, 0, 0);

  // Save Keys
  public const string SAVE_KEY_APP_VERSION = "Main::Version";
  public const string SAVE_KEY_APP_REVISION = "Main::Revision";
  /// <summary>
  /// Stored as a double. Start falls back to a float stored under the same key when no double is
  /// found.
  /// </summary>
  public const string SAVE_KEY_PLAY_TIME_SECONDS = "Main::PlayTimeSeconds";

  // URLs
  private const string APP_URL_IOS = "https://itunes.apple.com/us/app/taps-to-riches/id1069160488?ls=1&mt=8";
  private const string APP_URL_AMAZON = "https://www.amazon.com/DalraTec-LLC-Taps-to-Riches/dp/B01JH0267S";
  private const string APP_URL_GOOGLE = "https://play.google.com/store/apps/details?id=com.dalratec.tycoon";
  private const string MARKET_URL_GOOGLE = "https://play.google.com/store/apps/details?id=com.dalratec.tycoon";

  // Save Keys
  private const string SAVE_KEY_INSTALL_VERSION = "Main::InstallVersion";
  /// <summary>
  /// Holds seconds since DEFAULT_DATE. Deleting this key makes the next set_time or debug_set_date
  /// write it again from the current login tick count.
  /// </summary>
  private const string SAVE_KEY_INSTALL_TIME = "Main::InstallTime";
  /// <summary>
  /// The count only grows through its setter; debug_clear_timer_cheat_counter writes the key
  /// directly to reset it.
  /// </summary>
  private const string SAVE_KEY_TIME_CHEAT_COUNT = "Main::TimeCheatCount";
  private const string SAVE_KEY_LOG_OUT = "Main::LogOut";
  private const string SAVE_KEY_SESSION = "Main::Session";
  private const string SAVE_KEY_NOTIFICATIONS = "Main::Notifications";
  private const string SAVE_KEY_VIBRATION = "Main::Vibration";

  // Time Conversion
  private const double SECONDS_PER_TICK = 1.0E-07;

  // Save
  private const float SAVE_INTERVAL = 30f;
  /// <summary>
  /// How long IsWaitingForSave keeps reporting busy after a cloud post starts, while the cloud data
  /// handler is still processing.
  /// </summary>
  private const float CLOUD_SAVE_TIMEOUT = 3.0f;

  // Events .....................................................................

  public static event Action on_game_pause_event = null;
  public static event Action on_game_unpause_event = null;
  /// <summary>
  /// Receives the new value, and fires only when NotificationsOn actually changes.
  /// </summary>
  public static event Action<bool> on_notifications_toggled_event = null;

  // Instance Properties ........................................................

  public static Camera Camera { get; private set; }

  /// <summary>
  /// The login date plus real elapsed ticks. It can run ahead of the device clock when the saved
  /// logout date was later than the device clock at login.
  /// </summary>
  public static DateTime Date { get; private set; }

  /// <summary>
  /// The device login date plus the same elapsed ticks, so the gap between Date and DateDevice
  /// stays fixed until set_time runs again.
  /// </summary>
  public static DateTime DateDevice { get; private set; }

  public static string AdvertiserID { get; private set; }

  /// <summary>
  /// Value of CurrentTime at the next 04:00 UTC on Date's calendar. Setting it to 0 makes
  /// update_times recompute it on its next call.
  /// </summary>
  public static double Midnight { get; private set; }

  public static double SecondsCurrentSession { get; private set; }

  public static double SecondsInGame { get; private set; }

  /// <summary>
  /// Absolute gap in seconds between the game and device login dates. It is a full year during a
  /// cheat session and 0 while the debug variable allows time cheating.
  /// </summary>
  public static double SecondsOutOfSync { get; private set; }

  public static double SecondsSinceInstall { get; private set; }

  public static double SecondsUntilMidnight { get; private set; }

  /// <summary>
  /// Seconds since DEFAULT_DATE on the game clock. CurrentTimeDevice is the same measure on the
  /// device clock.
  /// </summary>
  public static double CurrentTime { get; private set; }

  public static double CurrentTimeDevice { get; private set; }

  /// <summary>
  /// Set only by the Session setter: true exactly when the stored session count is 1.
  /// </summary>
  public static bool IsFirstSession { get; private set; }

  public static bool IsGameInitialized { get; private set; }

  public static bool IsGamePlayable { get; private set; }

  public static bool IsPaused { get; private set; }

  /// <summary>
  /// Publicly settable. While false, save returns at once and the save loop only restarts its
  /// countdowns.
  /// </summary>
  public static bool IsSavingEnabled { get; set; }

  /// <summary>
  /// update_times refreshes this: true for a cheat session, or once the stored counter reaches the
  /// TIME_CHEAT_COUNT variable.
  /// </summary>
  public static bool IsTimeCheater { get; private set; }

  // True if the game is busy, or if its not yet time to save data.
  public static bool IsWaitingForSave {
    // The checks run in order, so an elapsed countdown reports true even when no cloud post is
    // pending. Example: a post started at 100.0 seconds of real time. At 101.5, with the handler
    // still busy, this is true; at 103.2 the 3.2-second gap is past the timeout and it is false.
    get {
      if (s_is_saving_locally) {
        // Save in progress.
        return true;
      }
      if (s_save_delay_local <= 0f || s_save_delay_cloud <= 0f) {
        // Its time to save.
        return true;
      }
      if (s_time_cloud_save == 0) {
        // Cloud data posting never started.
        return false;
      }
      if (!GCCloudDataHandler.IsPostProcessBusy) {
        // Cloud data posting done.
        return false;
      }
      // Its been less that 3 seconds since starting the cloud data post.
      return (UnityEngine.Time.realtimeSinceStartup - s_time_cloud_save) < CLOUD_SAVE_TIMEOUT;
    }
  }

  public static DateTime InstallDate {
    get {
      // An InstallTime of 100 gives DEFAULT_DATE plus 100 seconds. With no stored key it reads 0
      // and gives DEFAULT_DATE itself.
      return DEFAULT_DATE.AddSeconds(InstallTime);
    }
  }

  public static double InstallTime {
    get {
      return SaveSystem.get_double(SAVE_KEY_INSTALL_TIME, 0.0);
    }
    private set {
      SaveSystem.set_double(SAVE_KEY_INSTALL_TIME, value);
    }
  }

  public static float InstallVersion {
    get {
      return SaveSystem.get_float(SAVE_KEY_INSTALL_VERSION, 0f);
    }
    private set {
      SaveSystem.set_float(SAVE_KEY_INSTALL_VERSION, value);
    }
  }

  public static DateTime DateLogin {
    get {
      return s_login_date;
    }
  }

  public static DateTime DateLoginDevice {
    get {
      return s_login_date_device;
    }
  }

  public static bool NotificationsOn {
    get {
      return SaveSystem.get_bool(SAVE_KEY_NOTIFICATIONS, false);
    }
    set {
      // Setting the current value returns here, so the manager and the listeners never see a
      // repeated value.
      if (NotificationsOn == value) {
        return;
      }
      SaveSystem.set_bool(SAVE_KEY_NOTIFICATIONS, value);
      // Any exception from the notifications manager is swallowed, so the stored preference and
      // the toggle event still go through.
      try {
        NotificationsManager.Instance.NotificationsEnabled = value;
      }
      catch (Exception) {
      }
      on_notifications_toggled_event?.Invoke(value);
    }
  }

  public static Transform RecyclingBin {
    get {
      return Data.m_recycling_bin;
    }
  }

  public static float SaveSystemDataAppVersion {
    get {
      return SaveSystem.get_float(SAVE_KEY_APP_VERSION, 0f);
    }
    private set {
      SaveSystem.set_float(SAVE_KEY_APP_VERSION, value);
    }
  }

  public static int SaveSystemDataAppRevision {
    get {
      return SaveSystem.get_int(SAVE_KEY_APP_REVISION, 0);
    }
    private set {
      SaveSystem.set_int(SAVE_KEY_APP_REVISION, value);
    }
  }

  public static int Session {
    get {
      return SaveSystem.get_int(SAVE_KEY_SESSION, 0);
    }
    private set {
      SaveSystem.set_int(SAVE_KEY_SESSION, value);
      // Stamps real time since startup. on_application_resume_listener starts a new session when
      // more than 30 minutes of real time pass after this stamp.
      s_time_session_set = UnityEngine.Time.realtimeSinceStartup;
      IsFirstSession = (value == 1);
    }
  }

  public static int TimeCheatCounter {
    get {
      return SaveSystem.get_int(SAVE_KEY_TIME_CHEAT_COUNT, 0);
    }
    private set {
      // Only increases are stored. A value at or below the current count is ignored, so a negative
      // delta in debug_change_timer_cheat_counter leaves the count unchanged.
      if (value <= TimeCheatCounter) {
        return;
      }
      SaveSystem.set_int(SAVE_KEY_TIME_CHEAT_COUNT, value);
      // A raise marks this run as a cheat session and zeroes both countdowns. The next local save
      // can then write the new count and include a cloud pass.
      s_is_cheat_session = true;
      s_save_delay_local = 0f;
      s_save_delay_cloud = 0f;
    }
  }

  public static bool VibrationOn {
    get {
      // Vibration defaults to on when no value has been saved.
      return SaveSystem.get_bool(SAVE_KEY_VIBRATION, true);
    }
    set {
      SaveSystem.set_bool(SAVE_KEY_VIBRATION, value);
    }
  }

  public static string WebAddressApp {
    // WebAddressApp and WebAddressMarket should be the same.
    // Unless the version the user currently has is being found on
    // a different market.
    get {
      // Chooses APP_URL_IOS, then APP_URL_AMAZON, and otherwise APP_URL_GOOGLE. WebAddressMarket
      // makes the same choice but ends on its own Google constant.
      if (Platforms.IsiOS) {
        return APP_URL_IOS;
      }
      if (Platforms.IsAmazon) {
        return APP_URL_AMAZON;
      }
      return APP_URL_GOOGLE;
    }
  }

  public static string WebAddressMarket {
    get {
      if (Platforms.IsiOS) {
        return APP_URL_IOS;
      }
      if (Platforms.IsAmazon) {
        return APP_URL_AMAZON;
      }
      return MARKET_URL_GOOGLE;
    }
  }

  // Life Cycle Methods .........................................................

  protected override void Awake() {
    base.Awake();

    // The game starts paused. It stays paused until finalize_start_coroutine or a listener
    // requests the unpause, which Update then performs.
    pause_game();
  }

  public override void editor_validate() {}

  protected override void on_stop_all_coroutines() {
    // Drops the stored handles once all coroutines stop, so the handles never refer to coroutines
    // that have ended.
    s_coroutine_cloud_patch = null;
    s_coroutine_garbage_collect = null;
  }

  // Update is called once per frame
  private void Update() {
    // Clocks advance on every frame, paused or not. The unpause request is consumed here, so
    // unpause events fire from Update and not from the code that asked for them.
    update_times();

    if (s_is_unpause_requested) {
      unpause_game();
    }
  }

  // Start is called before the first frame update
  private void Start() {
    Debug.Log(string.Format("--- Spinning Up Main --- Time: {0} ---", UnityEngine.Time.realtimeSinceStartup.ToString("N4")));

    // Activity Indicator .......................................................

    // Start using an activity indicator to block the UI.
    // Then delay and stop the activity indicator when we think we care ready to start the game.
    // This helps to mitigate a race condition that can stall out our game in the release build.
    StartCoroutine(GameHelperTycoon.start_activity_indicator_coroutine());

    Application.targetFrameRate = 60; // High quality

    // A fixed timestep of one second makes FixedUpdate callbacks run once per second of scaled
    // time.
    Time.fixedDeltaTime = 1f;

    UnityEngine.Input.multiTouchEnabled = false; // Disable multi-touch detection for shipping.

    // Reading Save Data ........................................................

    SecondsInGame = SaveSystem.get_double(SAVE_KEY_PLAY_TIME_SECONDS, SaveSystem.get_float(SAVE_KEY_PLAY_TIME_SECONDS, 0f));

    // Add time spent to its seed values.
    set_time();

    // Each launch counts as a new session. The setter also stamps the session time and sets
    // IsFirstSession, which is true when the stored count was 0 before this launch.
    SecondsCurrentSession = 0;
    Session = Session + 1;

    add_core_listeners();
    setup_global_managers();

    add_save_listeners();

    // Session equals 1 only on the first launch, so starter buildings are created just once per
    // install.
    if (Session == 1) {
      BuildingManager.create_starter_buildings(LineageType.Earth); // even if starting country chosen on title screen, might switch later
    }

    // The rest of startup continues over later frames; the game stays paused until that coroutine
    // requests the unpause.
    StartCoroutine(finalize_start_coroutine());
  }

  // Global Methods .............................................................

  // returns true if the dates are found in this order, no requirements to
  // being back to back.
  public static bool are_dates_consecutive(DateTime preview, DateTime active, DateTime concluding, DateTime end) {
    // The earlier dates may equal the later ones, so preview equal to active passes, but
    // concluding must be strictly before end. Ticks 100, 200, 300 and 300 therefore return false.
    if (preview > active || preview > concluding || preview > end) {
      return false;
    }

    if (active > concluding || active > end) {
      return false;
    }

    return concluding < end;
  }

  public static FeatureState get_feature_state(string feature_state_string) {
    // Null, empty and unmatched strings all give Invalid. Matching ignores case, and Enum.Parse
    // also accepts numeric strings.
    if (string.IsNullOrEmpty(feature_state_string)) {
      return FeatureState.Invalid;
    }

    try {
      return (FeatureState)Enum.Parse(typeof(FeatureState), feature_state_string, true);
    }
    catch (Exception) { }

    return FeatureState.Invalid;
  }

  /// <summary>
  /// Only raises flags. A zero cloud countdown makes the next save include the cloud pass. A forced
  /// flag makes save_coroutine call save without waiting for the local interval or for modified
  /// data. Passing false for force_cloud leaves an earlier forced request in place.
  /// </summary>
  public static void save(bool post_to_cloud, bool force_cloud = false) {
    if (post_to_cloud) {
      s_save_delay_cloud = 0f;
    }
    if (force_cloud) {
      s_is_cloud_save_forced = force_cloud;
    }
  }

  /// <summary>
  /// The Conditional attributes remove calls to these debug methods from builds where neither DEBUG
  /// nor UNITY_EDITOR is defined.
  /// </summary>
  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_add_time(double seconds, bool is_quitting) {
    if (is_quitting) {
      debug_add_time_quit(seconds);
    }
    else {
      debug_add_time(seconds);
    }
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_add_time(double seconds) {
    // Only forward moves are applied; zero or negative offsets are ignored.
    if (seconds <= 0) {
      return;
    }
    debug_set_date(Date.AddSeconds(seconds));
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_add_time_quit(double seconds) {
    // On a debug build, the quit save runs save_logout_date, which writes the logout date this
    // many seconds ahead.
    s_time_debug_seconds = seconds;
    Application.Quit();
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_change_session(int delta) {
    // Clamped at 0 before the setter stores it and stamps the session time.
    Session = Mathf.Max(0, Session + delta);
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_change_timer_cheat_counter(int delta) {
    TimeCheatCounter = Mathf.Max(0, TimeCheatCounter + delta);
    // IsTimeCheater is recomputed here, so a raised count takes effect before the next
    // update_times.
    IsTimeCheater = (s_is_cheat_session || TimeCheatCounter >= ABVariables.TIME_CHEAT_COUNT.Value);
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_clear_timer_cheat_counter() {
    // Writes the key directly, because the TimeCheatCounter setter cannot lower the count.
    SaveSystem.set_int(SAVE_KEY_TIME_CHEAT_COUNT, 0);
    s_is_cheat_session = false;
    IsTimeCheater = false;
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_save_seed() {
    // Writes a separate snapshot named TycoonSeed instead of the regular save. It writes only when
    // the save system reports changed data, and the version keys are set before that check.
    if (!IsSavingEnabled) return;

    SaveSystemDataAppVersion = (AppInfo.Instance.Version);
    SaveSystemDataAppRevision = (AppInfo.Instance.Revision);

    if (SaveSystem.IsDataModified == false) {
      return;
    }

    if (DebugManager.IsDebugBuild) {
      if (s_time_debug_seconds > 0) {
        // if we are debugging, add the time delta to keep things consistent between debug sessions.
        // Having the app paused longer than the seed would produce can disrupt or break about anything system
        // from production message alignment to calculating offline progression.
        s_login_date = s_login_date.AddSeconds(s_time_debug_seconds);
      }
    }

    // Unlike save_logout_date, this writes Date as it is, not the earlier of Date and the device
    // clock.
    SaveSystem.set_date(SAVE_KEY_LOG_OUT, Date);
    SaveSystem.set_double(SAVE_KEY_PLAY_TIME_SECONDS, SecondsInGame);

    SaveSystem.save_game_state("TycoonSeed");
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_set_date(DateTime date) {
    // Pauses while the clock fields are rewritten. The unpause is requested at the end and
    // performed by Update.
    pause_game();

    // Moving to before the current login date deletes the install time. It is then written again
    // at the new date, so SecondsSinceInstall starts from zero instead of a negative value.
    if (date < s_login_date) {
      SaveSystem.delete_key(SAVE_KEY_INSTALL_TIME, SaveKeyType.Other);
    }

    // The game and device dates are made equal, so SecondsOutOfSync becomes 0 outside a cheat
    // session. s_ticks restarts the elapsed-tick base at the real clock.
    s_login_date = s_login_date_device = date;
    s_login_ticks = s_login_ticks_device = (s_login_date.Ticks - DEFAULT_DATE.Ticks);
    s_ticks = DateTime.UtcNow.Ticks;

    if (!SaveSystem.has_key(SAVE_KEY_INSTALL_TIME, SaveKeyType.Other)) {
      InstallTime = s_login_ticks * SECONDS_PER_TICK;
      InstallVersion = AppInfo.Instance.Version;
    }

    // Zero puts the boundary in the past, which forces update_times to recompute Midnight.
    Midnight = 0;
    CurrentTime = CurrentTimeDevice = s_login_ticks * SECONDS_PER_TICK;

    s_is_unpause_requested = true;
    // While a unit test suite runs, Data.Update is called directly, so the new times and the
    // unpause request take effect without waiting for a frame.
    if (UnitTestManager.IsSuiteRunning) {
      Data.Update();
    }
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_set_seconds_in_game(double value) {
    if (value < 0) {
      return;
    }
    SecondsInGame = value;
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_set_seconds_since_install(double value) {
    if (value < 0) {
      return;
    }

    // Moves InstallTime back from CurrentTime so that SecondsSinceInstall equals value: a
    // CurrentTime of 5,000 and a value of 300 give an InstallTime of 4,700.
    InstallTime = CurrentTime - value;
    update_times();
  }

  [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
  public static void debug_set_session(int value) {
    if (value < 0) {
      return;
    }
    Session = value;
  }

  // Local Methods ..............................................................

  private static void add_core_listeners() {
    // A save event comes later in Start.
    CloudSaveHandler.on_load_begin_event += on_cloud_save_load_begin_listener;
    // The cloud-load pair pauses the game and detaches the resume listener during a load, then
    // reattaches it and requests the unpause when the load completes.
    CloudSaveHandler.on_load_complete_event += on_cloud_save_load_complete_listener;

    PlayerManager.on_player_level_changed_event += on_player_level_changed_listener;
    PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
    ProductBase.on_product_purchased_event += on_product_purchased_listener;
    ScreenBase.on_screen_show_event += on_screen_show_listener;
    // These pause and quit listeners only pause and shut down. The variants that also save are
    // attached later in finalize_start_coroutine.
    SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
    SessionManager.OnApplicationQuitEvent += on_application_quit_listener;
    SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
    TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
  }

  private static void add_save_listeners() {
    // Any time along here is good.
    AdvisorBase.on_advisor_count_changed_event += on_advisor_count_changed_listener;
    GCFacebookManager.on_login_complete_event += on_facebook_login_complete_listener;
    PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;
    PlayerResource.on_currency_premium_changed_event += on_currency_premium_changed_listener;
    TournamentReward.on_tournament_reward_claim_event += on_tournament_reward_claim_listener;
  }

  private static void collect_garbage() {
    // Resets the request count, so ten more UI events are needed before the next collection is
    // scheduled.
    GC.Collect();
    s_collect_garbage_requests = 0;
  }

  private static double get_seconds_out_of_sync() {
    // The debug flag overrides a cheat session, so allowed cheating always reports 0.
    if (ABVariables.DEBUG_ALLOW_TIME_CHEATING.Value) {
      return 0;
    }

    // A cheat session reports a full year, so the one-hour check in save_logout_date is always
    // exceeded.
    if (s_is_cheat_session) {
      return SECONDS_IN_YEAR;
    }

    // Otherwise it returns the absolute difference: a device login 2 hours away from the game
    // login gives 7,200.
    if (s_login_date_device > s_login_date) {
      return ((s_login_date_device - s_login_date).TotalSeconds);
    }

    return ((s_login_date - s_login_date_device).TotalSeconds);
  }

  private static void pause_game() {
    // Repeated calls do nothing, so pause listeners hear one event per pause.
    if (IsPaused) {
      return;
    }

    IsPaused = true;
    on_game_pause_event?.Invoke();
  }

  private static void queue_garbage_collection() {
    // Counts screen shows, popup dismissals and tutorial dismissals. From the tenth request on,
    // each call schedules collect_garbage one second later through the stored handle, and the
    // collection resets the count. Example: a count of 9 plus this call reaches 10 and schedules
    // it.
    s_collect_garbage_requests = s_collect_garbage_requests + 1;
    if (s_collect_garbage_requests < 10) {
      return;
    }

    MonoBehaviourSingleton<Main>.wait_to_call(collect_garbage, ref s_coroutine_garbage_collect, 1f, true);
  }

  private static void request_permissions() {
    // Runs only on developer devices, asking for external storage write permission when it is not
    // granted yet. The save loop calls this once before its first pass.
    if (DebugManager.IsDeveloperDevice) {
      // Debug builds between August of 2017 and September of 2017 could have thrown and exception and crashed on Android devices without READ_EXTERNAL_STORAGE or WRITE_EXTERNAL_STORAGE.
      if (!DeviceUtilities.is_permission_granted(AndroidDangerousPermissions.WRITE_EXTERNAL_STORAGE)) {
        DeviceUtilities.check_and_request_permission(AndroidDangerousPermissions.WRITE_EXTERNAL_STORAGE);
      }
    }
  }

  private static void save() {
    // This code happens very quickly, but just in case, guard against reentry.
    if (s_is_saving_locally || !IsSavingEnabled) {
      return;
    }

    s_is_saving_locally = true;

    // Version keys and the logout date are written before serializing, so the snapshot carries
    // them.
    SaveSystemDataAppVersion = AppInfo.Instance.Version;
    SaveSystemDataAppRevision = AppInfo.Instance.Revision;
    save_logout_date();

    // Save the game state.
    byte[] saveString = SaveSystem.save_game_state("TycoonSave");

    // The cloud pass runs only when the cloud countdown has run out. Scores are posted each time,
    // but the save is posted only with an initialized, logged-in social session and a non-empty
    // cloud id. The countdown and the forced flag reset even when no post is made.
    if (s_save_delay_cloud <= 0f) {
      LeaderboardManager.post_scores();
      if (GCFacebookManager.Instance.IsInitialized && GCFacebookManager.Instance.IsLoggedIn && !string.IsNullOrEmpty(CloudSaveHandler.PrimaryId)) {
        CloudSaveHandler.post(saveString, s_is_cloud_save_forced);
        // Real-time stamp that IsWaitingForSave compares against its three-second window.
        s_time_cloud_save = UnityEngine.Time.realtimeSinceStartup;
      }
      s_save_delay_cloud = ABVariables.CLOUD_SAVE_HEARTBEAT_DURATION.Value;
      s_is_cloud_save_forced = false;
    }

    // The local countdown restarts after every completed save.
    s_save_delay_local = (float)SAVE_INTERVAL;
    s_is_saving_locally = false;
  }

  private static void save_logout_date() {
    // Play time is stored on every call, before any of the early returns below.
    SaveSystem.set_double(SAVE_KEY_PLAY_TIME_SECONDS, SecondsInGame);

    if (DebugManager.IsDebugBuild) {
      if (s_time_debug_seconds > 0) {
        // If we are debugging, save the time delta to keep things consistent
        // between debug sessions.
        s_login_date = s_login_date.AddSeconds(s_time_debug_seconds);
        // Shifts both the in-memory login date and the stored logout date by the debug seconds,
        // then skips the checks below.
        SaveSystem.set_date(SAVE_KEY_LOG_OUT, Date.AddSeconds(s_time_debug_seconds));
        return;
      }
    }

    if (TimeCheatCounter < ABVariables.TIME_CHEAT_COUNT.Value) {
      // If the user hasn't been caught cheating by going too far back in time,
      // Then write the date logged out.
      DateTime system_now = DateTime.UtcNow;
      // Stores the earlier of the game date and the device clock. A game date 2 days ahead of the
      // device is saved as the device time, so the next launch does not start from a future date.
      DateTime system_minimum = Date < system_now ? Date : system_now;
      SaveSystem.set_date(SAVE_KEY_LOG_OUT, system_minimum);
      return;
    }

    // With the counter at or above the threshold, Date is written only while the game and device
    // clocks are within an hour of each other. Otherwise this call writes no logout date.
    if (SecondsOutOfSync < SECONDS_IN_HOUR) {
      SaveSystem.set_date(SAVE_KEY_LOG_OUT, Date);
      return;
    }

    if (s_time_debug_message_sent) {
      return;
    }

    s_time_debug_message_sent = true;
  }

  private static void set_time() {
    s_login_date_device = DateTime.UtcNow;
    s_login_date = SaveSystem.get_date(SAVE_KEY_LOG_OUT, s_login_date_device);
    // s_ticks is never lowered here. If the device clock is now behind an earlier base,
    // update_times keeps elapsed time at 0 until the clock passes that base again.
    s_ticks = Math.Max(s_ticks, s_login_date_device.Ticks);

    // Normal case: the device clock is later than the saved logout, so the game date follows the
    // device.
    if (s_login_date_device > s_login_date) {
      s_login_date = s_login_date_device;
    }
    else if (ABVariables.DEBUG_ALLOW_TIME_CHEATING.Value) {
      s_login_date = s_login_date_device;
      s_is_cheat_session = false;
      SaveSystem.set_int(SAVE_KEY_TIME_CHEAT_COUNT, 0);
    }
    else if (!IsTimeCheater) {
      double delta = (s_login_date - s_login_date_device).TotalDays;
      if (delta >= ABVariables.TIME_CHEAT_DAYS.Value) {
        TimeCheatCounter++;
      }
    }

    // Login dates become tick counts since DEFAULT_DATE, which update_times turns into seconds.
    s_login_ticks_device = s_login_date_device.Ticks - DEFAULT_DATE.Ticks;
    // A cheat session runs on the earlier of the device and saved dates. Otherwise the game login
    // tick count never falls below its earlier value.
    if (s_is_cheat_session) {
      s_login_ticks = ((s_login_date_device < s_login_date) ? s_login_date_device : s_login_date).Ticks - DEFAULT_DATE.Ticks;
    }
    else {
      s_login_ticks = Math.Max(s_login_ticks, (s_login_date.Ticks - DEFAULT_DATE.Ticks));
    }

    // The install time and version are written only when the key is missing, which normally means
    // the first run.
    if (!SaveSystem.has_key(SAVE_KEY_INSTALL_TIME, SaveKeyType.Other)) {
      InstallTime = s_login_ticks * SECONDS_PER_TICK;
      InstallVersion = AppInfo.Instance.Version;
    }

    // Derived times are refreshed at once, so callers see the new login dates without waiting for
    // a frame.
    update_times();
  }

  private static void setup_developer_options() {
    // Developer starting resources are granted only on the first session.
    if (Session == 1) {
      PlayerResourceManager.add_amount(PlayerResourceType.CurrencyPremium, ABVariables.DEBUG_STARTING_CURRENCY_PREMIUM.Value, PlayerResourceSource.Debug);
      PlayerResourceManager.add_amount(PlayerResourceType.IncomeMultiplierA, ABVariables.DEBUG_STARTING_INCOME_MULTIPLIER.Value, PlayerResourceSource.Debug);
      PlayerResourceManager.add_amount(PlayerResourceType.IncomeMultiplierB, ABVariables.DEBUG_STARTING_INCOME_MULTIPLIER.Value, PlayerResourceSource.Debug);
      PlayerResourceManager.add_amount(PlayerResourceType.IncomeMultiplierC, ABVariables.DEBUG_STARTING_INCOME_MULTIPLIER.Value, PlayerResourceSource.Debug);
    }

    if (ABVariables.DEBUG_FUCNTIONAL_TESTS.Value) {
      FunctionalTestManager.start();
    }
  }

  private static void setup_global_managers() {
    Camera = Camera.main;
    Camera.transparencySortMode = TransparencySortMode.Orthographic;

    EnumCache.setup();
    EnumList.setup();
    UIManager.load_language();

    // Resource and responders.
    PlayerResourceManager.setup();

    // Other responders.
    Statistics.setup();
    AdvisorManager.setup();
    PerkManager.setup();
    PlayerManager.setup();
    KingdomManager.setup();
    ProfitBoostManager.setup();
    GoldEmpireManager.setup();
    BuildingManager.setup();
    LuckyEventManager.setup();
    GemBoostManager.Instance.setup();

    // These managers have no external dependencies.
    SoundManager.setup();

    FestivalManager.setup();
    ProductManager.setup();
    RewardManager.setup();
    VisualEffectsManager.setup();
    AchievementManager.setup();
    TapManager.setup();
    QuestManager.setup();
    DailyGiftManager.setup();

    // Tournaments.
    TournamentManager.setup();

    // VIP Member Program.
    VIPManager.setup();

    // These managers need to be setup AFTER Statistics.
    GameNotificationManager.setup(); // Must be before or early in the networking coroutine.
    AssetBundleManager.setup();
  }

  private static IEnumerator setup_network_plugins_coroutine() {
    // A short wait separates each step, which spreads plugin setup over several frames.
    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;

    while (!NetworkStateManager.isConnected) {
      // Do NOT ABORT. We need to wait until we have a network connection to setup these services.
      yield return GameHelperTycoon.WAIT_FOR_SECOND;
    }

    // Removing the handler before adding it keeps one subscription if this coroutine runs more
    // than once. A failure here ends the coroutine before any later service is set up.
    DeviceUtilities.OnAdvertiserIDObtained -= on_advertiser_id_obtained_listener;
    try {
      DeviceUtilities.OnAdvertiserIDObtained += on_advertiser_id_obtained_listener;
    }
    catch (Exception) {
      // This is a bad exception.
      // No assetbundle download
      // No notifications
      // No Valid server times...
      yield break;
    }

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;

    // Exceptions from the ad and purchase setup are swallowed, so the services after them still
    // set up.
    try {
      AdManager.setup();
    }
    catch (Exception) {
    }

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;

    try {
      IAPManager.Instance.initialize();
    }
    catch (Exception) {
    }

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;

    // Values other than 1, 2 and 3 leave the ad adapter's reward method unchanged.
    switch (ABVariables.TAPJOY_METHOD.Value) {
    case 1:
      TapjoyAdapter.RewardMethod = TapjoyAdapter.Method.PLACEMENT_SINGLE;
      break;
    case 2:
      TapjoyAdapter.RewardMethod = TapjoyAdapter.Method.PLACEMENT_MULTIPLE;
      break;
    case 3:
      TapjoyAdapter.RewardMethod = TapjoyAdapter.Method.OFFER_POINT;
      break;
    }

    // Network time is initialized and a network date update is requested before the cloud save and
    // patch handlers set up.
    NetworkTime.initialize();
    NetworkTime.update_network_date();
    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
    CrossPromo.setup(); // async network call.

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
    FacebookRewardManager.setup();

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
    CloudSaveHandler.setup();

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
    CloudPatchHandler.setup();

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
    GameSocialManager.setup();

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
    LeaderboardManager.setup();

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
    RetentionDecisionTreeManager.setup();

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
    Debug.Log(string.Format("--- Network Plugins Ready --- Time: {0} ---", UnityEngine.Time.realtimeSinceStartup.ToString("N4")));
    // Banner ads and the camera position are refreshed once all plugins are set up.
    UIManager.refresh_banner_ads();
    UIManager.refresh_camera_position();
  }

  private static void update_times() {
    // Counts real elapsed ticks since the s_ticks base, clamped at 0, so a device clock set back
    // during play freezes the clocks instead of running them backward.
    long delta = System.Math.Max(0L, DateTime.UtcNow.Ticks - s_ticks);
    Date = s_login_date + new TimeSpan(delta);
    DateDevice = s_login_date_device + new TimeSpan(delta);
    // Example: a login 1 day after DEFAULT_DATE gives s_login_ticks 864,000,000,000. Five seconds
    // later delta is 50,000,000 and CurrentTime is 86,405.
    CurrentTime = (s_login_ticks + delta) * SECONDS_PER_TICK;
    CurrentTimeDevice = (s_login_ticks_device + delta) * SECONDS_PER_TICK;

    // Play-time counters grow by Unity's unscaled frame time, not by the tick clock, so they
    // advance only while frames run.
    float dt = UnityEngine.Time.unscaledDeltaTime;
    SecondsCurrentSession += dt;
    SecondsInGame += dt;
    SecondsOutOfSync = get_seconds_out_of_sync();

    SecondsSinceInstall = CurrentTime - InstallTime;

    // This uses the Midnight held before the rollover check below, so on a call that moves
    // Midnight it still shows the old gap.
    SecondsUntilMidnight = Midnight - CurrentTime;

    // Updates the next midnight if it's already passed.
    double time_until_midnight = Midnight - CurrentTime;
    // Recomputes when the boundary has passed or lies more than a day ahead. Example: at 10:00
    // UTC, 04:00 that day is already past, so the next day's 04:00 is used and Midnight becomes
    // CurrentTime plus 64,800. At 02:00 it becomes CurrentTime plus 7,200.
    if (time_until_midnight < 0 || time_until_midnight > SECONDS_IN_DAY) {
      DateTime next_midnight = new DateTime(Date.Year, Date.Month, Date.Day, 4, 0, 0, DateTimeKind.Utc);
      if (next_midnight < Date) {
        // This is a correction from the previous day midnight.
        next_midnight = next_midnight.AddDays(1);
      }
      Midnight = CurrentTime + ((next_midnight - Date).TotalSeconds);
    }

    // The cheat flag keeps its value until the TIME_CHEAT_COUNT variable exists.
    if (ABVariables.TIME_CHEAT_COUNT == null) {
      return;
    }
    IsTimeCheater = (s_is_cheat_session || TimeCheatCounter >= ABVariables.TIME_CHEAT_COUNT.Value);
  }

  private static IEnumerator finalize_start_coroutine() {
    // Force the Tool scrips and event registration to happen.
    yield return null;

    // UI setup starts one frame after Start, behind a faded background that is lifted after
    // network setup begins.
    UIManager.setup();
    UIManager.enable_faded_background<Main>(FadedBackgroundType.Popup, true);

    PlayerResourceManager.refresh();
    ProductManager.refresh();

    Debug.Log("--- Game Initialized ---");
    Debug.Log(string.Format("--- Core Initialized --- Time: {0} ---", UnityEngine.Time.realtimeSinceStartup.ToString("N4")));
    yield return null;

    if (DebugManager.IsDeveloperDevice) {
      setup_developer_options();
    }

    UIManager.show();
    // Waits for the map to finish loading before the game is marked initialized.
    while (ScreenMap.IsLoading) {
      yield return null;
    }
    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;

    GameMetrics.setup();

    // Removing most things from this listener that way we don't have errors when suspending the app before this point.
    SessionManager.OnApplicationPauseEvent += on_application_pause_listener_final;
    SessionManager.OnApplicationQuitEvent += on_application_quit_listener_final;

    IsGameInitialized = true;
    // Update performs the unpause on the next frame, ending the pause begun in Awake.
    s_is_unpause_requested = true;

    Debug.Log(string.Format("--- Game Is Initialized --- Time: {0} ---", UnityEngine.Time.realtimeSinceStartup.ToString("N4")));
    PopupManager.queue_pending_popups();
    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;

    // Network setup runs alongside the rest of this coroutine.
    start_coroutine(setup_network_plugins_coroutine());
    UIManager.disable_faded_background<Main>(FadedBackgroundType.Popup, false);
    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;

    try {
      // The stored preference is pushed to the notifications manager, and any exception is
      // swallowed so startup continues.
      NotificationsManager.Instance.NotificationsEnabled = NotificationsOn;
    }
    catch (Exception) {
    }

    yield return GameHelperTycoon.WAIT_FOR_SECOND;
    if (NotificationsManager.Instance != null) {
      yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
      GameNotificationManager.check_for_push_notifications();
    }
    Debug.Log(string.Format("--- Notifications Processed --- Time: {0} ---", UnityEngine.Time.realtimeSinceStartup.ToString("N4")));

    LuckyEventManager.start_timer();

    StarterPack.refresh_product(); // have to come after main, can't be finalized by GameManager because it's destroyed on title screen.
    // The save loop starts only here, so the save countdowns do not run during startup.
    start_coroutine(save_coroutine());

    yield return GameHelperTycoon.WAIT_FOR_DECISECOND;

    // Start Screen is fading out.
    Handheld.StopActivityIndicator();

    // IsGamePlayable is set after the activity indicator stops. The two 10-second waits that
    // follow delay incentive caching and the cloud patch fetch.
    IsGamePlayable = true;
    Debug.Log(string.Format("--- Game Is Now Playable --- Time: {0} ---", UnityEngine.Time.realtimeSinceStartup.ToString("N4")));
    yield return new WaitForSeconds(10);

    IncentivizeManager.cache_incentivized();

    yield return new WaitForSeconds(10);

    CloudPatchHandler.fetch_new_cloud_data();
  }

  private static IEnumerator save_coroutine() {
    // Called once, before the loop's first pass.
    request_permissions();

    while (true) {
      // Runs at the end of every frame. Paused frames leave the countdowns untouched.
      yield return GameHelper.WAIT_FOR_END_OF_FRAME;
      if (IsPaused) {
        continue;
      }

      // While saving is off the timers restart, so nothing waits on a save that cannot happen.
      if (!IsSavingEnabled) {
        s_save_delay_local = (float)SAVE_INTERVAL;
        s_save_delay_cloud = ABVariables.CLOUD_SAVE_HEARTBEAT_DURATION.Value;
        continue;
      }

      float delta = UnityEngine.Time.deltaTime; // Delta Time treats the initial frame as a "Zero" second.
      s_save_delay_cloud -= delta;
      s_save_delay_local -= delta;

      // A local save needs both an elapsed interval and modified data, while a forced request
      // saves regardless. An elapsed cloud countdown alone starts no save: its cloud pass waits
      // for the next save that does run.
      if ((s_save_delay_local <= 0 && SaveSystem.IsDataModified) || s_is_cloud_save_forced) {
        save();
      }
    }
  }

  private static void on_cloud_save_load_begin_listener() {
    // Detaching the resume listener keeps a resume during the load from rebuilding the clock or
    // requesting an unpause.
    SessionManager.OnApplicationResumeEvent -= on_application_resume_listener;
    pause_game();
  }

  private static void on_cloud_save_load_complete_listener() {
    SessionManager.OnApplicationResumeEvent -= on_application_resume_listener;
    // Removing the handler before adding it leaves exactly one resume subscription, whether or not
    // the begin listener ran first.
    SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
    s_is_unpause_requested = true;
    // Play time is reloaded from the newly loaded data, without the float fallback that Start
    // uses.
    SecondsInGame = SaveSystem.get_double(SAVE_KEY_PLAY_TIME_SECONDS, 0.0);

    // Add time spent to its seed values.
    // Pass through the lack of seed values indication.
    set_time();

    // Saving turns on only when that tutorial is complete; while it stays off, the save below
    // returns at once.
    IsSavingEnabled = TutorialManager.is_complete<TutorialFranchise03>();
    save(); // Immediate post to cloud, that way we don't lose any potential progress from a loaded record.
  }

  private static void on_advertiser_id_obtained_listener(string id) {
    AdvertiserID = id;
    // The cloud data handler is initialized with the advertiser id as soon as the id arrives.
    GCCloudDataHandler.initialize(id);
  }

  private static void on_application_resume_listener(bool is_new_session_on_return) {
    // Outside a cheat session, the clock is rebuilt from the saved logout date and the device
    // clock. In a cheat session, or with cheating allowed, the clocks only advance.
    if (!s_is_cheat_session && !ABVariables.DEBUG_ALLOW_TIME_CHEATING.Value) {
      set_time();
    }
    else {
      update_times();
    }

    BuildingManager.setup();
    PopupManager.queue_pending_popups();

    // Example: a session stamped at 100 seconds of real time and resumed at 2,000 seconds has a
    // gap of 1,900, which exceeds 1,800, so a new session starts.
    if (UnityEngine.Time.realtimeSinceStartup - s_time_session_set > 30 * 60) { // 30 minutes
      Session = Session + 1;
      SecondsCurrentSession = 0;
    }

    if (ScreenSendFeedback.NumEmailSent > 0) {
      // Only after feedback has been sent, the cloud patch fetch is scheduled 10 seconds after the
      // resume.
      MonoBehaviourSingleton<Main>.wait_to_call(CloudPatchHandler.fetch_new_cloud_data, ref s_coroutine_cloud_patch, 10f, false); // Delayed since this is a protected method that shouldn't be called during pause or OnApplicationResume methods.
    }

    s_is_unpause_requested = true;
  }

  private static void on_application_pause_listener(bool is_new_session_on_return) {
    pause_game();
  }

  // This is not guaranteed to get called on Android unless the app is alt-f4 from the debugger.
  // On a debug build, expired apps may not always force quit on that platform as well. More info here: https://blogs.unity3d.com/2015/05/29/unity-5-1-overview/
  // Changing into PlayerPrefs writing solutions isn't going to fix this delay in disk writes immediately.
  private static void on_application_quit_listener() {
    // Pauses and stops all coroutines, including the save loop, before the network, error and UI
    // systems shut down.
    pause_game();
    MonoBehaviourSingleton<Main>.stop_all_coroutines();
    NetworkStateManager.stop();
    ErrorManager.shut_down();
    UIManager.shut_down();
  }

  private static void on_application_quit_listener_final() {
    // On quit, the final listener saves.
    save();
  }

  private static void on_application_pause_listener_final(bool is_new_session_on_return) {
    save();
  }

  private static void on_advisor_count_changed_listener(AdvisorBase advisor, bool is_new_level, bool is_new_unlock, AdvisorSource source) {
    // Advisor changes zero both countdowns. The next save then includes the cloud pass once the
    // save system reports modified data.
    s_save_delay_local = 0f;
    s_save_delay_cloud = 0f;
  }

  private static void on_currency_premium_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source) {
    if (source == PlayerResourceSource.CloudSaveResolution) {
      // Do NOT reset the "wait until we're ready to save" counters if the resource changed because of a cloud save.
      return;
    }
    // Premium currency changes from any other source pull only the local save forward.
    s_save_delay_local = 0f;
  }

  private static void on_facebook_login_complete_listener() {
    // A completed social login pulls only the cloud pass forward; the post goes out with the next
    // save that runs.
    s_save_delay_cloud = 0f;
  }

  private static void on_popup_dismiss_listener(PopupBase popup) {
    // Each dismissal counts toward the next scheduled garbage collection.
    queue_garbage_collection();
  }

  private static void on_product_purchased_listener(ProductBase product, ProductSource source) {
    s_save_delay_local = 0f;
    s_save_delay_cloud = 0f;
  }

  private static void on_player_prestige_complete_listener(bool reset, PlayerResourceDelta amount) {
    s_save_delay_local = 0f;
    s_save_delay_cloud = 0f;
  }

  private static void on_player_level_changed_listener() {
  }

  private static void on_screen_show_listener(ScreenBase screen) {
    queue_garbage_collection();
  }

  private static void on_tournament_reward_claim_listener(TournamentReward tournament_reward) {
    s_save_delay_local = 0f;
    s_save_delay_cloud = 0f;
  }

  private static void on_tutorial_dismiss_listener(TutorialBase tutorial) {
    queue_garbage_collection();
  }

  private static void unpause_game() {
    if (!IsPaused) {
      return;
    }

    IsPaused = false;
    // Clears the request so that Update stops calling this method.
    s_is_unpause_requested = false;
    on_game_unpause_event?.Invoke();
  }

  // Unit Tests .................................................................

  private static bool unit_test_IsWaitingForSave() {
    // Walks the branches of IsWaitingForSave. Two pending countdowns give false, while a save in
    // progress or either elapsed countdown gives true. The cloud-post timestamp cases follow.
    s_save_delay_local = 1;
    s_save_delay_cloud = 1;
    Unit.test(IsWaitingForSave == false);
    s_is_saving_locally = true;
    Unit.test(IsWaitingForSave == true);
    s_is_saving_locally = false;
    s_save_delay_local = 0;
    Unit.test(IsWaitingForSave == true);
    s_save_delay_local = 1;
    s_save_delay_cloud = 0;
    Unit.test(IsWaitingForSave == true);
    s_save_delay_local = 1;
    s_save_delay_cloud = 1;
    s_time_cloud_save = 1;
    Unit.test(IsWaitingForSave == GCCloudDataHandler.IsPostProcessBusy);
    Unit.test(IsWaitingForSave == false);
    s_time_cloud_save = UnityEngine.Time.realtimeSinceStartup;
    Unit.test(IsWaitingForSave == false);
    return true;
  }

  private static bool unit_test_InstallDate() {
    Unit.test(InstallDate == DEFAULT_DATE);
    InstallTime = 100;
    Unit.test(InstallDate == DEFAULT_DATE.AddSeconds(100));
    return true;
  }

  private static bool unit_test_InstallTime() {
    Unit.test(InstallTime == 0);
    // InstallTime round-trips through the save system as a double.
    InstallTime = CurrentTime;
    Unit.test(InstallTime == CurrentTime);
    return true;
  }

  private static bool unit_test_InstallVersion() {
    Unit.test(InstallVersion == 0);
    InstallVersion = 9.9f;
    Unit.test(InstallVersion == 9.9f);
    return true;
  }

  private static bool unit_test_DateLogin() {
    Unit.test(DateLogin == s_login_date);
    return true;
  }

  private static bool unit_test_DateLoginDevice() {
    Unit.test(DateLoginDevice == s_login_date_device);
    return true;
  }

  private static bool unit_test_NotificationsOn() {
    Unit.test(NotificationsOn == false);
    NotificationsOn = true;
    Unit.test(NotificationsOn == true);
    Unit.test(NotificationsManager.Instance.NotificationsEnabled == true);
    return true;
  }

  private static bool unit_test_RecyclingBin() {
    Unit.test(RecyclingBin != null);
    Unit.test(RecyclingBin == MonoBehaviourSingleton<Main>.Data.m_recycling_bin);
    return true;
  }

  private static bool unit_test_SaveSystemDataAppVersion() {
    Unit.test(SaveSystemDataAppVersion == 0);
    SaveSystemDataAppVersion = 9.9f;
    Unit.test(SaveSystemDataAppVersion == 9.9f);
    return true;
  }

  private static bool unit_test_SaveSystemDataAppRevision() {
    Unit.test(SaveSystemDataAppRevision == 0);
    SaveSystemDataAppRevision = 999;
    Unit.test(SaveSystemDataAppRevision == 999);
    return true;
  }

  private static bool unit_test_Session() {
    // IsFirstSession is reset first, so the test sees the setter turn it on for a value of 1.
    IsFirstSession = false;
    Unit.test(Session == 0);
    Unit.test(IsFirstSession == false);
    Session = 1;
    Unit.test(Session == 1);
    Unit.test(IsFirstSession == true);
    Unit.test(s_time_session_set > 0);
    Session++;
    Unit.test(Session == 2);
    return true;
  }

  private static bool unit_test_TimeCheatCounter() {
    Unit.test(TimeCheatCounter == 0);
    TimeCheatCounter = 1;
    Unit.test(TimeCheatCounter == 1);
    Unit.test(s_is_cheat_session == true);
    Unit.test(s_save_delay_local == 0);
    Unit.test(s_save_delay_cloud == 0);
    // Lowering the count to 0 is ignored, so it stays 1.
    TimeCheatCounter = 0;
    Unit.test(TimeCheatCounter == 1);
    return true;
  }

  private static bool unit_test_VibrationOn() {
    Unit.test(VibrationOn == true);
    VibrationOn = false;
    Unit.test(VibrationOn == false);
    return true;
  }

  private static bool unit_test_WebAddressApp() {
    if (Platforms.IsiOS) {
      Unit.test(WebAddressApp == APP_URL_IOS);
    }
    else if (Platforms.IsAmazon) {
      Unit.test(WebAddressApp == APP_URL_AMAZON);
    }
    else {
      Unit.test(WebAddressApp == APP_URL_GOOGLE);
    }
    return true;
  }

  private static bool unit_test_WebAddressMarket() {
    if (Platforms.IsiOS) {
      Unit.test(WebAddressMarket == APP_URL_IOS);
    }
    else if (Platforms.IsAmazon) {
      Unit.test(WebAddressMarket == APP_URL_AMAZON);
    }
    else {
      Unit.test(WebAddressMarket == MARKET_URL_GOOGLE);
    }
    return true;
  }

  private static bool unit_test_are_dates_consecutive() {
    // Tick values 100 to 400 in order pass, and each swap that breaks the order fails.
    var A = new DateTime(100);
    var B = new DateTime(200);
    var C = new DateTime(300);
    var D = new DateTime(400);
    Unit.test(are_dates_consecutive(A, B, C, D) == true);
    Unit.test(are_dates_consecutive(B, A, C, D) == false);
    Unit.test(are_dates_consecutive(B, C, A, D) == false);
    Unit.test(are_dates_consecutive(B, C, D, A) == false);
    return true;
  }

  private static bool unit_test_get_feature_state() {
    Unit.test(get_feature_state(null) == FeatureState.Invalid);
    // Every enum name from the cache must parse back to its own value.
    for (int i = 0; i < EnumList.FEATURE_STATE.Length; i++) {
      FeatureState value = EnumList.FEATURE_STATE[i];
      Unit.test(get_feature_state(EnumCache.FEATURE_STATE[value]) == value);
    }
    return true;
  }

  private static bool unit_test_save() {
    s_save_delay_cloud = 1;
    s_is_cloud_save_forced = false;

    // save(true, true) only raises flags. The private save with saving disabled then writes
    // nothing, so the stored version stays 0.
    save(true, true);
    Unit.test(s_save_delay_cloud == 0);
    Unit.test(s_is_cloud_save_forced == true);

    save();
    Unit.test(SaveSystemDataAppVersion == 0.0f);

    IsSavingEnabled = true;
    // With saving enabled, save writes the version keys, play time and logout date, and resets
    // both countdowns and the forced flag.
    save();
    IsSavingEnabled = false;

    Unit.test(SaveSystemDataAppVersion == AppInfo.Instance.Version);
    Unit.test(SaveSystemDataAppRevision == AppInfo.Instance.Revision);
    Unit.test(SaveSystem.get_double(SAVE_KEY_PLAY_TIME_SECONDS, 0) > 0);
    Unit.test(SaveSystem.get_date(SAVE_KEY_LOG_OUT) != DEFAULT_DATE);
    Unit.test(s_save_delay_local == SAVE_INTERVAL);
    Unit.test(s_save_delay_cloud == ABVariables.CLOUD_SAVE_HEARTBEAT_DURATION.Value);
    Unit.test(s_is_cloud_save_forced == false);
    Unit.test(s_is_saving_locally == false);

    return true;
  }

  private static bool unit_test_on_stop_all_coroutines() {
    Unit.test(s_coroutine_cloud_patch == null);
    Unit.test(s_coroutine_garbage_collect == null);
    return true;
  }

  private static bool unit_test_collect_garbage() {
    // Any pending request count is cleared by a collection.
    s_collect_garbage_requests = 2;
    collect_garbage();
    Unit.test(s_collect_garbage_requests == 0);
    return true;
  }

  private static bool unit_test_get_seconds_out_of_sync() {
    Unit.test(get_seconds_out_of_sync() == 0);
    // A cheat session reports a full year.
    s_is_cheat_session = true;
    Unit.test(get_seconds_out_of_sync() == SECONDS_IN_YEAR);
    s_is_cheat_session = false;
    Unit.test(get_seconds_out_of_sync() >= 0);
    return true;
  }

  private static bool unit_test_pause_game() {
    pause_game();
    Unit.test(IsPaused == true);
    return true;
  }

  private static bool unit_test_queue_garbage_collection() {
    s_collect_garbage_requests = 0;
    queue_garbage_collection();
    Unit.test(s_collect_garbage_requests == 1);
    Unit.test(s_coroutine_garbage_collect == null);
    // A ninth earlier request plus this call reaches 10 and schedules the collection.
    s_collect_garbage_requests = 9;
    queue_garbage_collection();
    Unit.test(s_coroutine_garbage_collect != null);
    return true;
  }

  private static bool unit_test_request_permissions() {
    Unit.test(request_permissions);
    return true;
  }

  private static bool unit_test_save_logout_date() {
    save_logout_date();
    Unit.test(SaveSystem.get_double(SAVE_KEY_PLAY_TIME_SECONDS, 0) > 0);
    Unit.test(SaveSystem.get_date(SAVE_KEY_LOG_OUT) > DEFAULT_DATE);
    return true;
  }

  private static bool unit_test_set_time() {
    set_time();
    // After set_time, the device login tick count is at or below the elapsed-tick base.
    Unit.test(s_login_date_device > DEFAULT_DATE);
    Unit.test(s_login_date > DEFAULT_DATE);
    Unit.test(s_ticks > 0);
    Unit.test(s_login_date_device.Ticks <= s_ticks);
    Unit.test(s_login_ticks > 0);
    Unit.test(InstallTime > 0);
    Unit.test(InstallVersion == AppInfo.Instance.Version);
    return true;
  }

  private static bool unit_test_setup_global_managers() {
    // Most of the sub managers are just classes in need of unit tests themselves.
    return true;
  }

  private static bool unit_test_update_times() {
    // Clocks only move forward from the login values.
    Unit.test(Date >= s_login_date);
    Unit.test(DateDevice >= s_login_date_device);
    Unit.test(CurrentTime >= s_login_ticks * SECONDS_PER_TICK);
    Unit.test(CurrentTimeDevice >= s_login_ticks_device * SECONDS_PER_TICK);
    Unit.test(SecondsCurrentSession > 0);
    Unit.test(SecondsInGame > 0);
    Unit.test(SecondsOutOfSync >= 0);
    Unit.test(SecondsSinceInstall > 0);
    Unit.test(SecondsUntilMidnight > 0);
    Unit.test(Midnight >= CurrentTime);
    return true;
  }

  // Coroutines .....

  private static bool unit_test_finalize_start_coroutine() {
    // too mixed up with other instantiated objects.
    return true;
  }

  private static bool unit_test_save_coroutine() {
    // Content revealed through other methods.
    return true;
  }

  private static bool unit_test_setup_network_plugins_coroutine() {
    // too mixed up with other instantiated objects.
    return true;
  }

  // Listeners .....

  private static bool unit_test_on_cloud_save_load_begin_listener() {
    on_cloud_save_load_begin_listener();
    Unit.test(IsPaused == true);
    return true;
  }

  private static bool unit_test_on_cloud_save_load_complete_listener() {
    on_cloud_save_load_complete_listener();
    Unit.test(SecondsInGame > 0);
    Unit.test(s_save_delay_local == SAVE_INTERVAL);
    return true;
  }

  private static bool unit_test_on_advertiser_id_obtained_listener() {
    on_advertiser_id_obtained_listener("Test");
    Unit.test(AdvertiserID == "Test");
    return true;
  }

  private static bool unit_test_on_application_resume_listener() {
    on_application_resume_listener(true);
    Unit.test(Session == 0);
    // A stamp of -1800 makes the gap exceed 30 minutes at any positive real time, which forces a
    // new session.
    s_time_session_set = -1800.0f;
    on_application_resume_listener(true);
    Unit.test(Session == 1);
    Unit.test(SecondsCurrentSession == 0);
    Unit.test(s_is_unpause_requested == true);
    return true;
  }

  private static bool unit_test_on_application_pause_listener() {
    on_application_pause_listener(true);
    Unit.test(IsPaused == true);
    return true;
  }

  private static bool unit_test_on_application_quit_listener() {
    return true;
  }

  private static bool unit_test_on_application_quit_listener_final() {
    on_application_quit_listener_final();
    Unit.test(s_save_delay_local == SAVE_INTERVAL);
    return true;
  }

  private static bool unit_test_on_application_pause_listener_final() {
    on_application_pause_listener_final(true);
    Unit.test(s_save_delay_local == SAVE_INTERVAL);
    return true;
  }

  private static bool unit_test_on_advisor_count_changed_listener() {
    // Both countdowns start pending, so the test can see the listener zero them.
    s_save_delay_local = 1;
    s_save_delay_cloud = 1;
    on_advisor_count_changed_listener(null, false, false, AdvisorSource.Debug);
    Unit.test(s_save_delay_local == 0);
    Unit.test(s_save_delay_cloud == 0);
    return true;
  }

  private static bool unit_test_on_currency_premium_changed_listener() {
    s_save_delay_local = 1;
    // CloudSaveResolution leaves the countdown untouched, while any other source zeroes it.
    on_currency_premium_changed_listener(null, 0, PlayerResourceSource.CloudSaveResolution);
    Unit.test(s_save_delay_local == 1);
    on_currency_premium_changed_listener(null, 0, PlayerResourceSource.UnitTest);
    Unit.test(s_save_delay_local == 0);
    return true;
  }

  private static bool unit_test_on_facebook_login_complete_listener() {
    s_save_delay_cloud = 1;
    on_facebook_login_complete_listener();
    Unit.test(s_save_delay_cloud == 0);
    return true;
  }

  private static bool unit_test_on_popup_dismiss_listener() {
    on_popup_dismiss_listener(null);
    Unit.test(s_coroutine_garbage_collect != null);
    return true;
  }

  private static bool unit_test_on_product_purchased_listener() {
    s_save_delay_local = 1;
    s_save_delay_cloud = 1;
    on_product_purchased_listener(null, ProductSource.UnitTest);
    Unit.test(s_save_delay_local == 0);
    Unit.test(s_save_delay_cloud == 0);
    return true;
  }

  private static bool unit_test_on_player_prestige_complete_listener() {
    s_save_delay_local = 1;
    s_save_delay_cloud = 1;
    on_player_prestige_complete_listener(true, null);
    Unit.test(s_save_delay_local == 0);
    Unit.test(s_save_delay_cloud == 0);
    return true;
  }

  private static bool unit_test_on_player_level_changed_listener() {
    Unit.test(on_player_level_changed_listener);
    return true;
  }

  private static bool unit_test_on_screen_show_listener() {
    on_screen_show_listener(null);
    Unit.test(s_coroutine_garbage_collect != null);
    return true;
  }

  private static bool unit_test_on_tournament_reward_claim_listener() {
    s_save_delay_local = 1;
    s_save_delay_cloud = 1;
    on_tournament_reward_claim_listener(null);
    Unit.test(s_save_delay_local == 0);
    Unit.test(s_save_delay_cloud == 0);
    return true;
  }

  private static bool unit_test_on_tutorial_dismiss_listener() {
    on_tutorial_dismiss_listener(null);
    Unit.test(s_coroutine_garbage_collect != null);
    return true;
  }

  private static bool unit_test_unpause_game() {
    unpause_game();
    Unit.test(IsPaused == false);
    pause_game();
    unpause_game();
    Unit.test(s_is_unpause_requested == false);
    return true;
  }

  private static void unit_test_add_listener() {
    // Removing the handler before adding it keeps one subscription.
    UnitTestManager.on_unit_test_start_event -= on_unit_test_start_listener;
    UnitTestManager.on_unit_test_start_event += on_unit_test_start_listener;
  }

  /// <summary>
  /// Resets run state for a test pass: stops coroutines, clears the cheat session, requests the
  /// unpause and runs one Update at once.
  /// </summary>
  private static void on_unit_test_start_listener() {
    stop_all_coroutines();
    s_is_cheat_session = false;
    s_is_unpause_requested = true;
    Data.Update();
  }

  #region Private Variables

  /// <summary>
  /// Scene object returned by RecyclingBin.
  /// </summary>
  [SerializeField]
  private Transform m_recycling_bin;

  /// <summary>
  /// Handles passed by reference to wait_to_call; on_stop_all_coroutines sets them back to null.
  /// </summary>
  private static Coroutine s_coroutine_cloud_patch = null;
  private static Coroutine s_coroutine_garbage_collect = null;

  /// <summary>
  /// Both countdowns start at the local interval. After the first cloud pass, save sets the cloud
  /// countdown to the heartbeat variable.
  /// </summary>
  private static float s_save_delay_cloud = SAVE_INTERVAL;
  private static float s_save_delay_local = SAVE_INTERVAL;

  /// <summary>
  /// UI events counted since the last collection.
  /// </summary>
  private static int s_collect_garbage_requests = 0;

  /// <summary>
  /// Game and device dates at the last set_time or debug_set_date; update_times adds elapsed ticks
  /// to these.
  /// </summary>
  private static DateTime s_login_date = new DateTime();
  private static DateTime s_login_date_device = new DateTime();

  /// <summary>
  /// The same login moments as tick counts since DEFAULT_DATE.
  /// </summary>
  private static long s_login_ticks = 0;
  private static long s_login_ticks_device = 0;

  /// <summary>
  /// Real time when the last cloud post started; 0 means no post has started in this run.
  /// </summary>
  private static double s_time_cloud_save = 0;
  /// <summary>
  /// Debug seconds that save_logout_date adds at quit; 0 means no offset.
  /// </summary>
  private static double s_time_debug_seconds = 0;
  /// <summary>
  /// Real time when Session was last set, used for the 30-minute new-session rule.
  /// </summary>
  private static double s_time_session_set = 0;

  /// <summary>
  /// Device UTC tick count that elapsed time is measured from. set_time never lowers it, and
  /// debug_set_date sets it to the current clock.
  /// </summary>
  private static long s_ticks = 0;

  private static bool s_time_debug_message_sent = false;
  /// <summary>
  /// True once the cheat counter rises in this run. It makes the out-of-sync gap a full year and
  /// switches set_time to the earlier of the two dates.
  /// </summary>
  private static bool s_is_cheat_session = false;
  private static bool s_is_cloud_save_forced = false;
  /// <summary>
  /// Set while save runs, which makes IsWaitingForSave report busy.
  /// </summary>
  private static bool s_is_saving_locally = false;
  /// <summary>
  /// Read by Update, which calls unpause_game while the flag is set.
  /// </summary>
  private static bool s_is_unpause_requested = false;

  #endregion
}
