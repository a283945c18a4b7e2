// Class to get and store cross promo data from server
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Static store for the promoted package, its store link and its button and popup textures. setup
/// must run first: it resets every string property to NONE and starts the downloads, and the other
/// members read what it leaves behind.
/// </summary>
public static class CrossPromo
{
    public const string BASE_URL = "http://localhost:8765/crosspromo/";

    private const string PACKAGE_NAME_LIST_URL = BASE_URL + "package_names.txt";
    /// <summary>
    /// In these templates {0} is the folder and {1} the file prefix, and both are filled with
    /// GameName. {2} is the lowercased platform name for the market file and a two-digit A/B
    /// variant number for the images.
    /// </summary>
    private const string BUTTON_URL_TEMPLATE = BASE_URL + "{0}/{1}_button_{2}.png";
    private const string POPUP_URL_TEMPLATE = BASE_URL + "{0}/{1}_popup_{2}.png";
    private const string MARKET_URL_TEMPLATE = BASE_URL + "{0}/{1}_market_url_{2}.txt";
    /// <summary>
    /// {0} is a package name. The flag that download sets under this key is matched later against
    /// each PackageNameList entry, so the two spellings must be identical.
    /// </summary>
    private const string DOWNLOAD_SAVE_KEY = "CrossPromo::Download{0}";
    private const string COIN_DOZER_IPAD = "com.dalratec.CoinDozerforiPad"; // Temp hack while we don't have a proper crosspromo

    // Platform names
    private const string PLATFORM_AMAZON = "Amazon";
    private const string PLATFORM_GOOGLE = "Google";
    private const string PLATFORM_IPAD = "iPad";
    private const string PLATFORM_IOS = "iOS";

    // Non-set values
    private const string NONE = "NONE";
    /// <summary>
    /// Any package name containing this substring gets this single GameName, and on iPad it is
    /// resolved to the separate package constant above.
    /// </summary>
    private const string COIN_DOZER_NAME = "CoinDozer";

    // Current event delegates
    public static event Action<string> on_cross_promo_decline_event = null;
    public static event Action<string> on_cross_promo_download_event = null;
    public static event Action<string> on_cross_promo_installed_event = null;

    public static Texture ButtonTexture { get; private set; }
    public static Texture PopupTexture { get; private set; }
    public static string[] PackageNameList { get; private set; }
    public static string PackageName { get; private set; }
    public static string GameName { get; private set; }
    public static string PlatformName { get; private set; }
    public static string ButtonURL { get; private set; }
    public static string PopupURL { get; private set; }
    public static string MarketFilename { get; private set; }
    public static string MarketURL { get; private set; }

    /// <summary>
    /// All four coroutines share this owner key, so fetch_data_from_urls can stop earlier runs by
    /// name before starting new ones.
    /// </summary>
    private static object s_coroutine_object = new object();

    public static void setup()
    {
        // Everything starts as NONE. If the waterfall is empty or every package is installed,
        // PackageName stays NONE, fetch_game_name then yields NONE, and fetch_data_from_urls skips
        // the asset downloads.
        PopupURL = ButtonURL = GameName = PackageName = PlatformName = MarketURL = MarketFilename = NONE;

        // The order matters: resolve_package_name reads PlatformName, fetch_game_name reads
        // PackageName, and the URLs are built from both names.
        fetch_platform_name();
        fetch_package_name();
        fetch_game_name();
        fetch_data_from_urls();

        // Each resume rechecks whether a package the player went to download has since been
        // installed.
        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
    }

    public static void decline()
    {
        if (on_cross_promo_decline_event != null)
        {
            on_cross_promo_decline_event(PackageName);
        }
    }

    /// <summary>
    /// The per-package download flag is saved before the store opens, so a later resume or list
    /// fetch can detect the install and fire on_cross_promo_installed_event. MarketURL stays NONE
    /// until market_url_coroutine finishes.
    /// </summary>
    public static void download()
    {
        if (on_cross_promo_download_event != null)
        {
            on_cross_promo_download_event(PackageName);
        }
        string save_key = string.Format(DOWNLOAD_SAVE_KEY, PackageName);
        SaveSystem.set_bool(save_key, true);
        Application.OpenURL(MarketURL);
    }

    /// <summary>
    /// Calls to this method are compiled away unless DEBUG or UNITY_EDITOR is defined. It bypasses
    /// the waterfall and the installed check and rebuilds only the name and the downloads.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void debug_set_package_name(string package_name)
    {
        PackageName = package_name;
        fetch_game_name();
        fetch_data_from_urls();
    }

    /// <summary>
    /// Each prefix is removed from the package name to get GameName, so one of these prefixes
    /// followed by foo yields foo.
    /// </summary>
    static string[] PACKAGE_PREFIXES = new string[] {"com.dalratec.", "com.leftover."};

    private static void fetch_platform_name()
    {
        // Only Amazon or Google is ever assigned here.
        PlatformName = Platforms.IsAmazon ? PLATFORM_AMAZON : PLATFORM_GOOGLE;
    }

    private static void fetch_package_name()
    {
        if (string.IsNullOrEmpty(ABVariables.CROSS_PROMO_WATERFALL.Value))
        {
            return;
        }

        // Waterfall entries are separated by newlines or '|' and tried in order, and the first one
        // not installed wins. For "a|b" with a installed, b is chosen; if both are installed,
        // PackageName keeps its previous value.
        string[] packages = ABVariables.CROSS_PROMO_WATERFALL.Value.Split(new char[]{'\n', '|'});
        for (int i = 0; i < packages.Length; ++i)
        {
            // Trailing CR or spaces from CRLF text are trimmed so they cannot break the installed
            // check or the later URLs.
            string package_name = resolve_package_name(packages[i]).TrimEnd(new char[] { '\r', '\n', ' ' });

            if (MarketUtilities.is_application_installed(package_name))
            {
                continue;
            }

            PackageName = package_name;
            break;
        }
    }

    private static void fetch_game_name()
    {
        if (PackageName.Contains(COIN_DOZER_NAME))
        {
            GameName = COIN_DOZER_NAME;
            return;
        }

        GameName = PackageName;
        // Replace removes each prefix wherever it appears, not only at the start.
        for (int i = 0; i < PACKAGE_PREFIXES.Length; ++i)
        {
            GameName = GameName.Replace(PACKAGE_PREFIXES[i], string.Empty);
        }
    }

    private static void fetch_data_from_urls()
    {
        // Earlier downloads are stopped first, so a second run, such as debug_set_package_name,
        // cannot have a late reply overwrite the new textures or link.
        CoroutineManager.Instance.stop_coroutine(s_coroutine_object, "cross_promo_button_texture_coroutine");
        CoroutineManager.Instance.stop_coroutine(s_coroutine_object, "cross_promo_popup_texture_coroutine");
        CoroutineManager.Instance.stop_coroutine(s_coroutine_object, "cross_promo_market_url_coroutine");
        CoroutineManager.Instance.stop_coroutine(s_coroutine_object, "cross_promo_package_name_list_coroutine");

        // The package list is fetched even when no game is promoted, because install tracking
        // depends on it alone.
        CoroutineManager.Instance.start_coroutine(s_coroutine_object, "cross_promo_package_name_list_coroutine", package_name_list_coroutine());

        if (GameName == NONE || PlatformName == NONE)
        {
            return;
        }

        // For GameName foo, PlatformName Google and button variant 3, this gives BASE_URL +
        // foo/foo_market_url_google.txt and foo/foo_button_03.png. ToLower lowercases the whole
        // URL, including BASE_URL.
        MarketFilename = string.Format(MARKET_URL_TEMPLATE, GameName, GameName, PlatformName).ToLower();
        ButtonURL = string.Format(BUTTON_URL_TEMPLATE, GameName, GameName, ABVariables.CROSS_PROMO_BUTTON_VARIANT.Value.ToString("00")).ToLower();
        PopupURL = string.Format(POPUP_URL_TEMPLATE, GameName, GameName, ABVariables.CROSS_PROMO_POPUP_VARIANT.Value.ToString("00")).ToLower();

        CoroutineManager.Instance.start_coroutine(s_coroutine_object, "cross_promo_button_texture_coroutine", button_texture_coroutine());
        CoroutineManager.Instance.start_coroutine(s_coroutine_object, "cross_promo_popup_texture_coroutine", popup_texture_coroutine());
        CoroutineManager.Instance.start_coroutine(s_coroutine_object, "cross_promo_market_url_coroutine", market_url_coroutine());
    }

    private static string resolve_package_name(string package_name)
    {
        if (package_name.Contains(COIN_DOZER_NAME) && PlatformName == PLATFORM_IPAD)
        {
            return COIN_DOZER_IPAD;
        }
        return package_name;
    }

    private static void resolve_installed_games()
    {
        // PackageNameList is null until package_name_list_coroutine completes, so a resume before
        // then does nothing.
        if (PackageNameList == null)
        {
            return;
        }

        // The event fires only when the key exists, its flag is true and the app is now installed.
        // Deleting the key makes each install reported once.
        for (int i = 0; i < PackageNameList.Length; ++i)
        {
            string save_key = string.Format(DOWNLOAD_SAVE_KEY, PackageNameList[i]);
            if (!SaveSystem.has_key(save_key, SaveKeyType.Other))
            {
                continue;
            }

            if (!SaveSystem.get_bool(save_key, false))
            {
                continue;
            }

            if (!MarketUtilities.is_application_installed(PackageNameList[i]))
            {
                continue;
            }

            SaveSystem.delete_key(save_key, SaveKeyType.Other);

            if (on_cross_promo_installed_event != null)
            {
                on_cross_promo_installed_event(PackageNameList[i]);
            }
        }
    }

    private static IEnumerator package_name_list_coroutine()
    {
        WWW www = new WWW(PACKAGE_NAME_LIST_URL);

        yield return www;

        // Split on '\n' leaves an empty last entry when the text ends with a newline.
        PackageNameList = www.text.Split(new char[]{'\n'});
        for (int i = 0; i < PackageNameList.Length; ++i)
        {
            PackageNameList[i] = PackageNameList[i].TrimEnd(new char[] { '\r', '\n', ' ' });
        }

        // Checking right after the list arrives reports installs that happened while the game was
        // closed.
        resolve_installed_games();
    }

    private static IEnumerator market_url_coroutine()
    {
        WWW www = new WWW(MarketFilename);

        yield return www;

        // The raw text of the market file becomes the store link that download opens.
        MarketURL = www.text;
    }

    private static IEnumerator button_texture_coroutine()
    {
        WWW www = new WWW(ButtonURL);

        yield return www;

        ButtonTexture = www.texture;
    }

    private static IEnumerator popup_texture_coroutine()
    {
        WWW www = new WWW(PopupURL);

        yield return www;

        PopupTexture = www.texture;
    }

    /// <summary>
    /// The flag is ignored, and every resume triggers the same check.
    /// </summary>
    private static void on_application_resume_listener(bool is_new_session_on_return)
    {
        resolve_installed_games();
    }
}
