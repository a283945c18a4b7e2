using System;
using System.Collections.Generic;
using UnityEngine;

// The game's scene: the scene singletons, the cameras and the UI roots, built as the scene file
// would hold them, each from its placeholder and its data file (Resources/Prefabs/<Type>.json).
public static class GameScene
{
	#region Constants

	private static readonly Type[] SCENE_SINGLETONS =
	{
		typeof(Main),
		typeof(SessionManager),
		typeof(InputHandler),
		typeof(InputManager),
		typeof(UIManager),
		typeof(ScreenManager),
		typeof(PopupManager),
		typeof(TutorialManager),
		typeof(FlyoffManager),
		typeof(NoticeManager),
		typeof(SoundManager),
		typeof(VisualEffectsManager),
		typeof(PlayerResourceManager),
		typeof(PlayerManager),
		typeof(PerkManager),
		typeof(KingdomManager),
		typeof(BuildingManager),
		typeof(TapManager),
		typeof(AdvisorManager),
		typeof(AchievementManager),
		typeof(VIPManager),
		typeof(ProfitBoostManager),
		typeof(GemBoostManager),
		typeof(GoldEmpireManager),
		typeof(LuckyEventManager),
		typeof(ProductManager),
		typeof(AdManager),
		typeof(RewardManager),
		typeof(LootManager),
		typeof(QuestManager),
		typeof(DailyGiftManager),
		typeof(FortuneWheelManager),
		typeof(FestivalManager),
		typeof(TournamentManager),
		typeof(GameNotificationManager),
		typeof(GameMetrics),
		typeof(GameplayAutomation),
		typeof(UnitTestManager),
	};

	#endregion

	#region Loading

	/// <summary>
	/// Every object is made under an inactive root first, so that all exist before any Awake runs;
	/// then each is moved to the scene's top level, which wakes it.
	/// </summary>
	[RuntimeInitializeOnLoadMethod]
	private static void load_scene()
	{
		GameObject root = new GameObject("Scene");
		root.SetActive(false);

		List<GameObject> objects = new List<GameObject>();
		for (int i = 0; i < SCENE_SINGLETONS.Length; ++i)
		{
			GameObject game_object = UnityEngine.Object.Instantiate(Resources.placeholder(SCENE_SINGLETONS[i]), root.transform);
			game_object.name = SCENE_SINGLETONS[i].Name;
			objects.Add(game_object);
		}

		setup_ui(objects[Array.IndexOf(SCENE_SINGLETONS, typeof(UIManager))]);

		for (int i = 0; i < objects.Count; ++i)
		{
			objects[i].transform.SetParent(null, false);
		}

		UnityEngine.Object.Destroy(root);
	}

	/// <summary>
	/// The UI root's cameras: the 3D camera is the main camera and looks at the map; the 2D camera
	/// draws the UI above it. Both take NGUI touches.
	/// </summary>
	private static void setup_ui(GameObject ui_root)
	{
		foreach (Transform child in ui_root.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.layer = LayerDefinitions.UI;
		}

		setup_camera(ui_root.transform.Find("m_camera_2D"), 1 << LayerDefinitions.UI, 1f).gameObject.AddComponent<UICamera>();
		setup_camera(ui_root.transform.Find("m_camera_3D"), (1 << LayerDefinitions.Map) | (1 << LayerDefinitions.MapSelected), 0f).gameObject.AddComponent<UICamera>();
		setup_camera(ui_root.transform.Find("m_camera_3D_focus"), 1 << LayerDefinitions.MapSelected, 0.5f);
		ui_root.transform.Find("m_camera_3D").gameObject.tag = "MainCamera";
	}

	private static Camera setup_camera(Transform transform, int culling_mask, float depth)
	{
		Camera camera = transform.GetComponent<Camera>();
		camera.cullingMask = culling_mask;
		camera.depth = depth;
		return camera;
	}

	#endregion
}
