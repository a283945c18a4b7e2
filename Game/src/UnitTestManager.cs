using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Finds static unit_test_ methods on the types in TYPES and runs them one per frame. It then
/// checks in-game time against real waits and counts passes, failures and method coverage.
/// </summary>
public class UnitTestManager : MonoBehaviourSingleton<UnitTestManager>
{
	public class Test
	{
		public Func<bool> Func;
		public string Name;
	}

	public const string METHOD_ADD_LISTENER = "unit_test_add_listener";
	public const string METHOD_CLEAR_AB_VARIABLES = "unit_test_clear_ab_variables";
	public const string METHOD_SET_AB_VARIABLES = "unit_test_set_ab_variables";
	public const string METHOD_PREFIX = "unit_test_";

	/// <summary>
	/// PlayerPrefs keys that keep the last failed test across sessions. Each setter saves
	/// immediately, so a crash mid-suite still leaves the target stored.
	/// </summary>
	private const string SAVE_KEY_TARGET_TEST_NAME = "UnitTestManager::TargetTestName";
	private const string SAVE_KEY_TARGET_TYPE_NAME = "UnitTestManager::TargetTypeName";

	// durations in seconds used to check elapsed game time
	public static readonly List<float> TIMES = new List<float>
	{
		0.1f,
		0.5f,
		1f,
		2f,
		5f,
		10f
	};

	// manager types containing tests
	public static readonly List<Type> TYPES = new List<Type>
	{
		typeof(AchievementManager),
		typeof(AdvisorManager),
		typeof(BuildingManager),
		typeof(FacebookRewardManager),
		typeof(FestivalManager),
		typeof(FortuneWheelManager),
		typeof(GameNotificationManager),
		typeof(GameSocialManager),
		typeof(GoldEmpireManager),
		typeof(KingdomManager),
		typeof(Main),
		typeof(PerkManager),
		typeof(PlayerManager),
		typeof(PlayerResourceManager),
		typeof(ProductManager),
		typeof(ProfitBoostManager),
		typeof(QuestManager),
		typeof(TapManager),
		typeof(TournamentManager),
		typeof(VisualEffectsManager),
		typeof(VIPManager),
	};

	// manager types for WIP
	public static readonly List<Type> TYPES_WIP = new List<Type>
	{
		typeof(AdvisorManager),
	};

	public static event Action on_unit_test_start_event;

	private static List<MethodInfo> s_cleanup_methods;
	private static Dictionary<Type, Queue<Test>> s_test_queue;
	private static Coroutine s_coroutine_test_suite;
	private static Type s_current_type;
	private static Type s_target_type;
	private static Test s_target_test;

	public static string CurrentTestName { get; private set; }
	public static string CurrentTypeName { get; private set; }
	public static int NumMethods { get; private set; }
	public static int NumMethodsTested { get; private set; }
	public static int NumTestsFailed { get; private set; }
	public static int NumTestsFound { get; private set; }
	public static int NumTestsPassed { get; private set; }
	public static int NumTestsRan { get; private set; }
	public static bool IsTestSuiteEnabled { get; private set; }
	public static bool IsSuiteRunning { get; private set; }

	public static double PercentCoverage
	{
		// Returns 0 when no methods were counted, which avoids dividing by zero. For example, 3
		// tested out of 4 gives 0.75.
		get { return NumMethods > 0 ? (double)NumMethodsTested / (double)NumMethods : 0f; }
	}

	public static string TargetTestName
	{
		get { return PlayerPrefs.GetString(SAVE_KEY_TARGET_TEST_NAME); }
		set
		{
			PlayerPrefs.SetString(SAVE_KEY_TARGET_TEST_NAME, value);
			PlayerPrefs.Save();
		}
	}

	public static string TargetTypeName
	{
		get { return PlayerPrefs.GetString(SAVE_KEY_TARGET_TYPE_NAME); }
		set
		{
			PlayerPrefs.SetString(SAVE_KEY_TARGET_TYPE_NAME, value);
			PlayerPrefs.Save();
		}
	}

	#region Test Suite
	public static void enter_test_suite()
	{
		// The suite clears save data before each test. It is therefore refused while saving is on
		// or once any franchise has been bought.
		if (Main.IsSavingEnabled || Statistics.get_num_purchases(BuildingType.Franchise) > 0)
		{
			return;
		}

		// Without a stored type, a stored test name cannot be matched, so it is dropped.
		if (string.IsNullOrEmpty(TargetTypeName))
		{
			TargetTestName = string.Empty;
		}

		IsTestSuiteEnabled = true;
	}

	public static void run_test_last_failed()
	{
		if (IsSuiteRunning)
		{
			return;
		}

		// This runs synchronously in one call, not one test per frame. Found is 1 only when a
		// failed test is held from this session.
		NumTestsRan = NumTestsPassed = NumTestsFailed = 0;
		NumTestsFound = s_target_test != null ? 1 : 0;

		Unit.clear();
		SaveSystem.clear_all();

		IsSuiteRunning = true;
		if (s_target_test != null)
		{
			run(s_target_test);
		}
		IsSuiteRunning = false;
	}

	public static void run_test_suite()
	{
		if (IsSuiteRunning || !IsTestSuiteEnabled)
		{
			return;
		}

		s_target_test = null;
		s_target_type = null;
		// Clearing both targets makes build_tests reload them from PlayerPrefs.
		start_coroutine(test_suite_coroutine(), ref s_coroutine_test_suite);
	}

	public static void stop_test_suite()
	{
		stop_coroutine(ref s_coroutine_test_suite);

		for (int i = 0, imax = s_cleanup_methods.Count; i < imax; ++i)
		{
			s_cleanup_methods[i].Invoke(null, null);
		}

		s_target_test = null;
		s_target_type = null;
		s_coroutine_test_suite = null;

		IsSuiteRunning = false;
	}

	public override void editor_validate()
	{
	}

	protected override void on_stop_all_coroutines()
	{
		s_coroutine_test_suite = null;
	}

	private static void build_tests()
	{
		NumTestsRan = NumTestsPassed = NumTestsFailed = NumMethodsTested = NumMethods = 0;
		// The timing checks are counted as tests up front, one per entry in TIMES.
		NumTestsFound = TIMES.Count;

		s_cleanup_methods = new List<MethodInfo>(TYPES.Count);
		s_test_queue = new Dictionary<Type, Queue<Test>>(TYPES.Count);

		if (s_target_type == null)
		{
			// A stored target applies only once. It is cleared right after it is read, so the
			// following run covers every type again.
			s_target_type = TYPES.Find(x => x.ToString() == TargetTypeName);
			TargetTypeName = string.Empty;
		}

		for (int i = 0, imax = TYPES.Count; i < imax; ++i)
		{
			fetch_tests(TYPES[i]);
		}
	}

	// count the methods of the current type and how many of them have a test
	private static void check_for_missing_unit_test()
	{
		// Coverage counts declared static methods of any visibility. A method counts as tested
		// when a test has the same name once the prefix is removed.
		var tests = s_test_queue[s_current_type].ToArray();
		var methods = s_current_type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

		// look for all methods in class flagged by GetMethods()
		for (int i = 0, imax = methods.Length; i < imax; ++i)
		{
			var method_info = methods[i];
			var method_name = method_info.Name;
			var method_name_lower = method_name.ToLower();

			// skip methods defined as either a test or part of test coverage
			if (method_name_lower.Contains(METHOD_PREFIX) ||
				method_name_lower.EndsWith("_listeners") ||
				method_name_lower.EndsWith("_event") ||
				method_name_lower.Contains("debug") ||
				method_name_lower.Contains("developer") ||
				method_name_lower.Contains("editor") ||
				method_name_lower.Contains("emulating") ||
				method_name_lower.Contains("emulator"))
			{
				continue;
			}

			// skip properties that don't have a function body; short circuit based on name
			if (is_property_without_body(method_info, methods))
			{
				continue;
			}

			++NumMethods;
			// For example, "get_Count" becomes "Count", and the lambda method "<update>b__3_0"
			// becomes "update". Tests for these are matched under those names.
			method_name = clean_method_name(method_name);

			// increment methods tested if method name is found by queue
			if (Array.Find(tests, x => x.Name == method_name) != null)
			{
				++NumMethodsTested;
			}
		}
	}

	private static string clean_method_name(string method_name)
	{
		// remove get_ as a prefix for properties
		if (is_property(method_name))
		{
			// Substring(4) relies on is_property having checked for a 4-character get_ or set_
			// prefix.
			return method_name.Substring(4); // get_ and set_
		}

		// remove <Method> as a post-fix for anon methods created in Lambdas
		if (method_name.StartsWith("<"))
		{
			return method_name.Substring(1, method_name.IndexOf(">") - 1);
		}

		return method_name;
	}

	// grabs all methods that begin with "unit_test_" and runs helper methods inside manager class
	private static void fetch_tests(Type type)
	{
		s_current_type = type;
		CurrentTypeName = s_current_type.ToString();

		// Only non-public static methods are scanned, so a public unit_test_ method is never
		// found.
		var methods = s_current_type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic);

		if (methods.Length == 0)
		{
			return;
		}

		// allocate a queue upfront for each manager
		var queue = new Queue<Test>(methods.Length / 2);
		s_test_queue[s_current_type] = queue;

		for (int i = 0, imax = methods.Length; i < imax; ++i)
		{
			var method_info = methods[i];
			var method_name = method_info.Name;

			// make sure it doesn't have any parameters!
			if (method_info.GetParameters().Length > 0)
			{
				continue;
			}

			// call helper static methods to set up test data
			if (method_name.Equals(METHOD_ADD_LISTENER) ||
				method_name.Equals(METHOD_SET_AB_VARIABLES))
			{
				// Setup helpers run for every type, even when another type is targeted. This keeps
				// listeners and A/B variables in place for the targeted test.
				method_info.Invoke(null, null);
			}
			// save these to call after all tests are run
			else if (method_name.Equals(METHOD_CLEAR_AB_VARIABLES))
			{
				// Cleanup methods are collected for every type. They run after the suite finishes
				// or when it is stopped.
				s_cleanup_methods.Add(method_info);
			}
			// another type is targeted; skip the tests of this one
			else if (s_target_type != null && s_current_type != s_target_type)
			{
				continue;
			}
			// only grab methods that return a boolean
			else if (!method_info.ReturnType.Equals(typeof(bool)))
			{
				continue;
			}
			// grab all unit tests
			else if (method_name.StartsWith(METHOD_PREFIX))
			{
				var test = new Test
				{
					Name = method_name.Replace(METHOD_PREFIX, string.Empty),
					Func = Expression.Lambda<Func<bool>>(Expression.Call(method_info)).Compile(),
				};

				queue.Enqueue(test);
				++NumTestsFound;

				// test was assigned to start at via last failed
				if (s_target_test == null && s_current_type == s_target_type && test.Name == TargetTestName)
				{
					s_target_test = test;
					TargetTestName = string.Empty;
				}
			}
		}

		// if a specific test has been targeted, do not warn about missing unit tests
		if (s_target_type != null && s_current_type != s_target_type)
		{
			return;
		}

		// wip managers may not have unit tests
		if (TYPES_WIP.Contains(s_current_type))
		{
			return;
		}

		check_for_missing_unit_test();
	}

	// property set/get C# style; assumes convention is get_PropertyName
	private static bool is_property(MethodInfo method_info)
	{
		return is_property(method_info.Name);
	}

	// property methods have formats get_PropertyName and set_PropertyName
	private static bool is_property(string method_name)
	{
		// Requires an uppercase letter right after the prefix. For example, "get_Count" qualifies
		// but "get_value" does not.
		return method_name.Length > 4 &&
			   char.IsUpper(method_name[4]) &&
			   (method_name.StartsWith("get_") || method_name.StartsWith("set_"));
	}

	// automatic properties are recognized by the shape of both accessor bodies
	private static bool is_property_without_body(MethodInfo method_info, MethodInfo[] methods)
	{
		var method_name = method_info.Name;

		if (!is_property(method_name))
		{
			return false;
		}

		// get body for identifying information
		var method_body = method_info.GetMethodBody();

		// assume never more than one local variable when creating a return
		if (method_name.StartsWith("get_") && method_body.MaxStackSize == 1 && method_body.LocalVariables.Count == 1)
		{
			// switch to do a lookup for the set method
			method_name = "s" + method_name.Substring(1);
			method_info = Array.Find(methods, x => x.Name == method_name);

			// no matching set method
			if (method_info == null)
			{
				return false;
			}

			method_body = method_info.GetMethodBody();

			// setter of an automatic property has no local variables
			return method_body.MaxStackSize == 8 && method_body.LocalVariables.Count == 0;
		}
		else if (method_name.StartsWith("set_") && method_body.MaxStackSize == 8 && method_body.LocalVariables.Count == 0)
		{
			// switch to do a lookup for the get method
			method_name = "g" + method_name.Substring(1);
			method_info = Array.Find(methods, x => x.Name == method_name);

			// no matching get method
			if (method_info == null)
			{
				return false;
			}

			method_body = method_info.GetMethodBody();
			return method_body.MaxStackSize == 1 && method_body.LocalVariables.Count == 1;
		}

		return false;
	}

	private static void run(Test test)
	{
		// Lets listeners reset state before each test.
		if (on_unit_test_start_event != null)
		{
			on_unit_test_start_event();
		}

		++NumTestsRan;

		try
		{
			// A test passes only by returning true. Returning false or throwing counts as a
			// failure.
			if (test.Func())
			{
				++NumTestsPassed;
				return;
			}
		}
		catch (Exception)
		{
			// a throwing test counts as failed
		}

		++NumTestsFailed;

		// The failure is persisted together with its type, so that exactly this test can be
		// targeted next session.
		TargetTestName = test.Name;
		TargetTypeName = CurrentTypeName;
		s_target_test = test;
	}

	private static IEnumerator test_suite_coroutine()
	{
		IsSuiteRunning = true;
		CurrentTestName = CurrentTypeName = string.Empty;
		Unit.clear();

		build_tests();
		var target_test = s_target_test;

		foreach (var entry in s_test_queue)
		{
			var queue = entry.Value;

			s_current_type = entry.Key;
			CurrentTypeName = s_current_type.ToString();

			while (queue.Count > 0)
			{
				var test = queue.Dequeue();

				// skip if a specific test was targeted after loading a game
				if (target_test != null && test != target_test)
				{
					continue;
				}

				// Save data is cleared and one frame is yielded before each test, so tests run one
				// per frame from a fresh save.
				SaveSystem.clear_all();
				CurrentTestName = test.Name;
				yield return null;

				run(test);

				// In the editor the suite stops at the first failure, keeping that failure as the
				// target.
				if (Application.isEditor && NumTestsFailed > 0)
				{
					break;
				}
			}

			if (Application.isEditor && NumTestsFailed > 0)
			{
				break;
			}
		}

		// wait for asynchronous timings to expire
		for (int i = 0, imax = TIMES.Count; i < imax; ++i)
		{
			// In the editor, timing waits are skipped after a failure or when one type is
			// targeted.
			if (Application.isEditor && (NumTestsFailed > 0 || s_target_type != null))
			{
				break;
			}

			// The waits run one after another. In total they take at least 18.6 seconds of real
			// time.
			yield return start_coroutine(test_time_coroutine(TIMES[i]));
		}

		// call cleanup methods
		for (int i = 0, imax = s_cleanup_methods.Count; i < imax; ++i)
		{
			s_cleanup_methods[i].Invoke(null, null);
		}

		s_coroutine_test_suite = null;
		IsSuiteRunning = false;
	}

	private static IEnumerator test_time_coroutine(float duration)
	{
		CurrentTestName = string.Format("test_time: {0}", duration);

		++NumTestsRan;

		// In-game time is compared with the real wait. For example, a 2 s wait is checked against
		// the change in Main.CurrentTime using TOLERANCE_TIME.
		var time_stamp = Main.CurrentTime;
		yield return new WaitForSeconds(duration);

		try
		{
			Unit.test(GameHelperTycoon.approximately(duration, Main.CurrentTime - time_stamp, TestConst.TOLERANCE_TIME));
			++NumTestsPassed;

			yield break;
		}
		catch (Exception)
		{
			// a failed check counts as failed
		}

		++NumTestsFailed;
	}
	#endregion
}
