// The game started in-process for tests, as the console player starts it.
//
//   using GameHarness game = GameHarness.start();          // fresh save folder; runs until playable
//   using GameHarness game = GameHarness.start(tutorials_done: true);  // every tutorial saved as done first
//   GameHarness.start(before_start: () => SaveSystem.set_int("Key", 1));  // seed the save before Main.Start
//   game.run(30f);  game.frames(5);                       // game time (the clock is simulated)
//   bool ok = game.click("on_shop_click");                 // a tap, as the player's "click NAME" ("Parent/name" too)
//   game.decline_offer();                                  // closes an offer an internal interstitial showed
//   string text = game.ui();                               // the player's "ui" text
//   T view = game.find<T>();                              // an active component of the scene
//   game.pause(true); game.pause(false);                   // the app sent to the background and back
//   game.Log                                               // every log line since the start
//   game.Errors                                            // the lines that are exceptions, errors or asserts
//   game = game.restart();                                 // quit (saving) and start again on the same folder
//   game.quit();                                          // quit as the player does (Dispose quits and deletes the folder)
//
// Between starts the engine, the game's static state and the stand-ins' static state are reset.
// The log is not echoed to the console unless GAME_TEST_ECHO is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Tests
{
	public sealed class GameHarness : IDisposable
	{
		#region Variables and Properties

		public const float START_TIMEOUT = 60f;

		private static List<Type> s_reset_types = null;

		private readonly List<string> m_log = new List<string>();
		private bool m_keep_folder = false;
		private bool m_disposed = false;

		public string DataPath { get; private set; }
		public bool IsPlayable { get; private set; }
		public IReadOnlyList<string> Log { get { return m_log; } }

		public List<string> Errors
		{
			get { return m_log.Where(x => x.StartsWith("Exception: ") || x.StartsWith("Error: ") || x.StartsWith("Assert: ")).ToList(); }
		}

		#endregion

		#region Starting

		/// <summary>
		/// Starts the game on a fresh save folder (or on data_path) and runs it until it logs that it
		/// is playable (at most START_TIMEOUT seconds of game time).
		/// </summary>
		public static GameHarness start(bool tutorials_done = false, Action before_start = null, string data_path = null)
		{
			GameHarness game = new GameHarness();
			game.DataPath = data_path ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(game.DataPath);

			reset(game.DataPath);
			Engine.on_log += game.on_log;

			if (tutorials_done) { complete_tutorials(); }
			if (before_start != null) { before_start(); }

			Engine.start();
			game.IsPlayable = Engine.run_until(() => Main.IsGamePlayable, START_TIMEOUT);
			return game;
		}

		/// <summary>
		/// Quits as the player does (the game saves) and starts again on the same folder.
		/// </summary>
		public GameHarness restart(bool tutorials_done = false, Action before_start = null)
		{
			quit();
			m_keep_folder = true;
			Dispose();
			return start(tutorials_done, before_start, DataPath);
		}

		public void quit()
		{
			Engine.quit();
		}

		public void Dispose()
		{
			if (m_disposed) { return; }
			m_disposed = true;
			Engine.on_log -= on_log;
			if (!Engine.HasQuit) { Engine.quit(); }
			if (m_keep_folder) { return; }
			try { Directory.Delete(DataPath, true); }
			catch (Exception) { }
		}

		private void on_log(string line)
		{
			m_log.Add(line);
		}

		#endregion

		#region Driving

		public void run(float seconds)
		{
			Engine.run_seconds(seconds);
		}

		public void frames(int count)
		{
			Engine.run_frames(count);
		}

		public bool run_until(Func<bool> condition, float max_seconds)
		{
			return Engine.run_until(condition, max_seconds);
		}

		public void pause(bool paused)
		{
			Engine.pause(paused);
		}

		public bool click(string name)
		{
			return Program.click(name);
		}

		public string ui()
		{
			return Program.ui();
		}

		public T find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		public bool logged(string text)
		{
			return m_log.Any(x => x.Contains(text));
		}

		/// <summary>
		/// Closes the game's own offer (a popup an internal interstitial showed) as the player
		/// declines it; true when one was open.
		/// </summary>
		public bool decline_offer()
		{
			PopupBase popup = PopupManager.get_active();
			if (popup == null || popup.ShowSource != UIShowSource.InternalInterstitial) { return false; }
			popup.dismiss();
			return true;
		}

		#endregion

		#region Reset

		private static void complete_tutorials()
		{
			MethodInfo skip = typeof(TutorialManager).GetMethod("skip");
			foreach (Type type in typeof(TutorialBase).Assembly.GetTypes().Where(x => !x.IsAbstract && typeof(TutorialBase).IsAssignableFrom(x)))
			{
				skip.MakeGenericMethod(type).Invoke(null, null);
			}
		}

		/// <summary>
		/// The engine reset, then the static state of the game and of the stand-ins (outside the
		/// engine's own) made anew: every type initialized once by the runtime, every static field
		/// that is not readonly set to its default (events included), then every static initializer
		/// run again, the stand-ins' first (the readonly fields get the new values it makes).
		/// </summary>
		private static void reset(string data_path)
		{
			Engine.LogEcho = Environment.GetEnvironmentVariable("GAME_TEST_ECHO") != null;
			Engine.DataPath = data_path;
			Engine.reset();

			List<Type> types = reset_types();
			foreach (Type type in types)
			{
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			}
			foreach (Type type in types)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsLiteral || field.IsInitOnly) { continue; }
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			foreach (Type type in types)
			{
				if (type.TypeInitializer != null) { run_initializer(type.TypeInitializer); }
			}
		}

		/// <summary>
		/// Reflection runs a static initializer only once per process: this calls its body again.
		/// </summary>
		private static unsafe void run_initializer(ConstructorInfo initializer)
		{
			((delegate*<void>)initializer.MethodHandle.GetFunctionPointer())();
		}

		private static List<Type> reset_types()
		{
			if (s_reset_types != null) { return s_reset_types; }

			Assembly game = typeof(Main).Assembly;
			Assembly stubs = typeof(Engine).Assembly;
			List<Type> types = new List<Type>();
			// The stand-ins first: the game's static initializers subscribe to their events.
			foreach (Type type in stubs.GetTypes().Concat(game.GetTypes()))
			{
				if (type.Name.Contains('<') || type.IsGenericTypeDefinition || type.IsInterface) { continue; }
				if (type.Assembly == stubs && type.Namespace == "UnityEngine") { continue; }
				types.Add(type);
			}

			// The closed generic types whose statics the game uses: its singletons' bases.
			List<Type> generics = new List<Type>();
			foreach (Type type in game.GetTypes().Where(x => !x.IsGenericTypeDefinition))
			{
				for (Type t = type.BaseType; t != null; t = t.BaseType)
				{
					if (t.IsConstructedGenericType && t.Assembly == game && !generics.Contains(t)) { generics.Add(t); }
				}
			}
			generics.Add(typeof(Singleton<ABTestManager>));
			types.AddRange(generics);

			s_reset_types = types;
			return s_reset_types;
		}

		#endregion
	}
}
