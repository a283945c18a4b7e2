// Stand-in for Unity's Resources: text assets from the game's Resources folder, and for any other path a
// blank placeholder view built from the script class of that name, as the prefab would carry it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private byte[] m_bytes;
		private string m_text;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			m_text = text ?? string.Empty;
			m_bytes = Encoding.UTF8.GetBytes(m_text);
		}

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
			m_text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		}

		public string text { get { return m_text; } }
		public byte[] bytes { get { return m_bytes; } }

		public override string ToString()
		{
			return m_text;
		}
	}

	public static class Resources
	{
		#region Variables

		private const int MAX_FILL_DEPTH = 2;
		private const int UI_LAYER = 5;
		private static readonly string[] EXTENSIONS = { ".json", ".txt", ".bytes", ".csv", ".xml", "" };

		private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Type> s_script_types = new Dictionary<string, Type>();
		private static string s_folder = null;

		#endregion

		#region Loading

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) { return null; }
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			Object cached;
			if (s_cache.TryGetValue(key, out cached) && cached != null) { return cached; }

			Object asset = null;
			string file = find_file(path);
			string asset_name = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(TextAsset)) && file != null)
			{
				asset = new TextAsset(File.ReadAllBytes(file)) { name = asset_name };
			}
			else if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				Type script = script_type(asset_name);
				if (typeof(Component).IsAssignableFrom(type) && (script == null || !type.IsAssignableFrom(script)))
				{
					script = type.IsAbstract ? null : type;
				}
				GameObject go = build_placeholder(asset_name, script);
				asset = typeof(Component).IsAssignableFrom(type) ? (Object)go.GetComponent(type) : go;
			}
			else if (type != typeof(TextAsset) && !type.IsAbstract)
			{
				asset = Serialization.create_instance(type) as Object;
				if (asset != null) { asset.name = asset_name; }
			}

			if (asset != null) { s_cache[key] = asset; }
			return asset;
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.m_asset = Load(path, type);
			Engine.add_operation(request);
			return request;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation operation = new AsyncOperation();
			Engine.add_operation(operation);
			return operation;
		}

		internal static void clear_cache()
		{
			s_cache.Clear();
		}

		#endregion

		#region Files

		private static string folder
		{
			get
			{
				if (s_folder != null) { return s_folder; }
				string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
				if (Directory.Exists(beside)) { return s_folder = beside; }
				for (DirectoryInfo dir = new DirectoryInfo(Environment.CurrentDirectory); dir != null; dir = dir.Parent)
				{
					string candidate = Path.Combine(dir.FullName, "Game", "Resources");
					if (Directory.Exists(candidate)) { return s_folder = candidate; }
				}
				return beside;
			}
		}

		private static string find_file(string path)
		{
			foreach (string extension in EXTENSIONS)
			{
				string file = Path.Combine(folder, path + extension);
				if (File.Exists(file)) { return file; }
			}
			return null;
		}

		#endregion

		#region Placeholder Views

		/// <summary>
		/// The blank placeholder asset for a script class: a GameObject named after it carrying it, on
		/// the UI layer with its parts, as NGUI's prefabs are.
		/// </summary>
		public static GameObject placeholder(Type type)
		{
			string key = "placeholder|" + type.FullName;
			Object cached;
			if (s_cache.TryGetValue(key, out cached) && cached != null) { return (GameObject)cached; }
			GameObject go = build_placeholder(type.Name, type);
			s_cache[key] = go;
			return go;
		}

		private static Type script_type(string name)
		{
			Type found;
			if (s_script_types.TryGetValue(name, out found)) { return found; }
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().OrderBy(x => x == typeof(Resources).Assembly ? 1 : 0))
			{
				if (assembly.IsDynamic) { continue; }
				found = Engine.loadable_types(assembly).FirstOrDefault(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
				if (found != null) { break; }
			}
			s_script_types[name] = found;
			return found;
		}

		private static GameObject build_placeholder(string name, Type script)
		{
			GameObject go = new GameObject(name, true) { layer = UI_LAYER };
			if (script == null) { return go; }
			Component component = go.AddComponent(script);
			if (component == null) { return go; }
			fill(go, component, 0);
			return go;
		}

		/// <summary>
		/// Applies Prefabs/&lt;class&gt;.json, if any, to a placeholder's component or to a part that
		/// fill made (as a nested prefab's values).
		/// </summary>
		private static void apply_data(Component component)
		{
			string file = find_file("Prefabs/" + component.GetType().Name);
			if (file == null || !file.EndsWith(".json")) { return; }
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				apply_data(document.RootElement, component);
			}
		}

		/// <summary>
		/// A component's serialized values, and under the name of a field holding one of its parts,
		/// that part's values, as a prefab overrides those of the parts it nests.
		/// </summary>
		private static void apply_data(JsonElement data, Component component)
		{
			JsonUtility.FromJsonOverwrite(data.GetRawText(), component);
			foreach (FieldInfo field in Serialization.unity_fields(component.GetType()))
			{
				JsonElement value;
				Component part = field.GetValue(component) as Component;
				if (part != null && data.TryGetProperty(field.Name, out value) && value.ValueKind == JsonValueKind.Object) { apply_data(value, part); }
			}
		}

		/// <summary>
		/// Gives each null serialized GameObject or component field a child named after the field
		/// carrying it (with its class's data; a button placed as a handler's is), the other
		/// serialized fields the empty values a prefab has, then the class's data, and each on_click /
		/// on_*_click handler the buttons wired to it (see wired_buttons; else a child UIButton named
		/// after it) with an onClick that names it (so that a copy's button calls the copy).
		/// </summary>
		private static void fill(GameObject go, Component component, int depth)
		{
			Type type = component.GetType();
			if (Serialization.is_stub_type(type)) { return; }
			if (depth > MAX_FILL_DEPTH)
			{
				Serialization.fill_defaults(component, 0);
				apply_data(component);
				return;
			}

			foreach (FieldInfo field in Serialization.unity_fields(type))
			{
				Type field_type = field.FieldType;
				if (field.GetValue(component) as Object != null) { continue; }

				if (field_type == typeof(GameObject))
				{
					field.SetValue(component, add_child(go, field.Name));
				}
				else if (typeof(Component).IsAssignableFrom(field_type))
				{
					if (field_type.IsAbstract || field_type == typeof(Component) || field_type == typeof(Behaviour) || field_type == typeof(MonoBehaviour)) { continue; }
					GameObject child = add_child(go, field.Name);
					Component part = field_type == typeof(Transform) ? child.transform : child.AddComponent(field_type);
					if (part == null) { continue; }
					field.SetValue(component, part);
					if (part is Transform) { continue; }
					if (part is UIButton) { place_button(child); }
					fill(child, part, depth + 1);
				}
				else if (typeof(Object).IsAssignableFrom(field_type) && !field_type.IsAbstract)
				{
					Object asset = Serialization.create_instance(field_type) as Object;
					if (asset != null) { asset.name = field.Name; }
					field.SetValue(component, asset);
				}
			}
			Serialization.fill_defaults(component, 0);
			apply_data(component);

			MonoBehaviour script = component as MonoBehaviour;
			HashSet<string> handlers = new HashSet<string>();
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				if (script == null || method.GetParameters().Length != 0 || method.ReturnType != typeof(void) || method.IsGenericMethodDefinition || Serialization.is_stub_type(method.DeclaringType)) { continue; }
				if (method.Name != "on_click" && !(method.Name.StartsWith("on_") && method.Name.EndsWith("_click"))) { continue; }
				if (!handlers.Add(method.Name)) { continue; }

				List<UIButton> buttons = wired_buttons(component, method.Name);
				if (buttons.Count == 0)
				{
					GameObject child = add_child(go, method.Name);
					place_button(child);
					buttons.Add(child.AddComponent<UIButton>());
				}
				foreach (UIButton button in buttons)
				{
					button.onClick.RemoveAll(x => x.methodName == method.Name);
					button.onClick.Add(new EventDelegate(script, method.Name));
				}
			}
		}

		/// <summary>
		/// The serialized UIButton fields that the prefab wires to the handler: m_button_X for
		/// on_X_click, and those whose data names it in their onClick.
		/// </summary>
		private static List<UIButton> wired_buttons(Component component, string handler)
		{
			string field_name = "m_button_" + handler.Substring(3, Math.Max(0, handler.Length - 9));
			List<UIButton> buttons = new List<UIButton>();
			foreach (FieldInfo field in Serialization.unity_fields(component.GetType()))
			{
				UIButton button = field.GetValue(component) as UIButton;
				if (button != null && (field.Name == field_name || button.onClick.Exists(x => x.methodName == handler))) { buttons.Add(button); }
			}
			return buttons;
		}

		/// <summary>
		/// A button, as a prefab has it: on the UI layer, with a collider, and (see
		/// PlaceholderButton) in a spot of its own on the UI camera's screen, so that a touch there
		/// hits it alone.
		/// </summary>
		private static void place_button(GameObject button)
		{
			button.layer = UI_LAYER;
			button.AddComponent<BoxCollider>().size = new Vector3(PlaceholderButton.CELL * 0.8f, PlaceholderButton.CELL * 0.8f, 0f);
			button.AddComponent<PlaceholderButton>();
		}

		private static GameObject add_child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, true);
			child.layer = parent.layer;
			child.transform.attach(parent.transform);
			return child;
		}

		#endregion
	}

	/// <summary>
	/// Each live copy of a placeholder's button takes the next cell of a grid laid over the UI
	/// camera's screen (its parents stay where they are), so no two buttons share a spot. The grid
	/// keeps within y -1 to 1, where NGUI's root puts the UI and the game looks for it.
	/// </summary>
	internal sealed class PlaceholderButton : MonoBehaviour
	{
		internal const float CELL = 0.02f;
		private const int COLUMNS = 250;
		private const int ROWS = 100;

		private static int s_next_cell = 0;

		private void Awake()
		{
			int cell = s_next_cell++ % (COLUMNS * ROWS);
			transform.localPosition = new Vector3((cell % COLUMNS - COLUMNS / 2) * CELL, (cell / COLUMNS - ROWS / 2) * CELL, 0f);
		}
	}
}
