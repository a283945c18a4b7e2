using System;
using Valteren.Util;
using UnityEngine;
using VELVOTEC_RUNNER;

#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.SceneManagement;
#endif

/// <summary>
/// Includes util functions	designed specifically for this project.
/// </summary>
public static partial class GameHelperTycoon
{
    /// <summary>
    /// Provides custom inspector GUI and functionality for a singleton. Should be used around an initial base super() call.
    /// </summary>
    /// <param name="singleton">The singleton to give custom inspector behavior to</param>
    public static void on_singleton_inspector_gui<T>(MonoBehaviourSingleton<T> singleton) where T : UnityEngine.MonoBehaviour
    {
#if UNITY_EDITOR
        bool has_prefab = (PrefabUtility.GetPrefabParent(singleton.gameObject) != null);

        UnityEditor.EditorGUILayout.BeginHorizontal();
        if (GUILayout.Button("Apply", GUILayout.Width(60)))
        {
            GameHelperTycoon.apply_changes_to_prefab(singleton);
        }
        if (GUILayout.Button("Revert", GUILayout.Width(60)))
        {
            GameHelperTycoon.revert_prefab(singleton);
        }
        GUILayout.Label("Prefab:", GUILayout.Width(60));
        GUILayout.Label(GameHelper.add_color_tag_block((has_prefab ? "YES" : "NO"), (has_prefab ? GameHelper.NGUITextColor.Kelly_Green : GameHelper.NGUITextColor.Vivid_Red)));
        GUILayout.FlexibleSpace();
        UnityEditor.EditorGUILayout.EndHorizontal();
#endif
    }

    public static void apply_changes_to_prefab<T>(MonoBehaviourSingleton<T> singleton) where T : UnityEngine.MonoBehaviour
    {
#if UNITY_EDITOR
        if (singleton == null ||
            singleton.gameObject == null)
        {
            logger.Warning("Can't apply prefab; singleton/object is null");
            return;
        }

        bool has_prefab = (PrefabUtility.GetPrefabParent(singleton.gameObject) != null);
        if (has_prefab)
        {
            string path = PrefabUtility.GetPrefabAssetPathOfNearestInstanceRoot(singleton.gameObject);
            if (!path.IsNullOrWhiteSpace())
            {
                Selection.activeObject = PrefabUtility.GetPrefabObject(singleton);
                PrefabUtility.ReplacePrefab(singleton.gameObject, PrefabUtility.GetPrefabObject(singleton.gameObject), ReplacePrefabOptions.ConnectToPrefab);
                AssetDatabase.SaveAssets();
                logger.Info("GameHelper.apply_changes_to_prefab SUCCESS : {0} : {1}", singleton.name, path);
            }
            else
            {
                logger.Error("GameHelper.apply_changes_to_prefab FAILURE : null/empty path");
            }
        }
        else
        {
            logger.Warning("GameHelper.apply_changes_to_prefab FAILURE : Can't apply; not a prefab");
        }
#endif
    }

    public static void revert_prefab<T>(MonoBehaviourSingleton<T> singleton) where T : UnityEngine.MonoBehaviour
    {
#if UNITY_EDITOR
        if (singleton == null ||
            singleton.gameObject == null)
        {
            logger.Warning("Can't revert prefab; singleton/object is null");
            return;
        }

        bool has_prefab = (PrefabUtility.GetPrefabParent(singleton.gameObject) != null);
        if (has_prefab)
        {
            string path = PrefabUtility.GetPrefabAssetPathOfNearestInstanceRoot(singleton.gameObject);
            if (!path.IsNullOrWhiteSpace())
            {
                Selection.activeObject = PrefabUtility.GetPrefabObject(singleton.gameObject);
                PrefabUtility.RevertPrefabInstance(singleton.gameObject);
                AssetDatabase.SaveAssets();
                logger.Info("GameHelper.revert_prefab SUCCESS : {0} : {1}", singleton.name, path);
            }
            else
            {
                logger.Error("GameHelper.revert_prefab FAILURE : null/empty path");
            }
        }
        else
        {
            logger.Warning("GameHelper.apply_changes_to_prefab FAILURE : Can't revert; not a prefab");
        }
#endif
    }

    public static void rename_asset(UnityEngine.Object obj, string find, string replace)
    {
#if UNITY_EDITOR
        if (obj == null)
        {
            return;
        }

        string path = AssetDatabase.GetAssetPath(obj);
        if (path.IsNullOrWhiteSpace())
        {
            return;
        }

        bool is_scene = obj is UnityEditor.SceneAsset;
        if (is_scene)
        {
            logger.Error("maybe this could work but for now use (replace scene in build menu)");
        }

        int name_start = path.LastIndexOf('/') + 1;
        string sp = path.Substring(0, name_start) + path.Substring(name_start).Replace(find, replace);
        if (is_scene)
        {
            int local_identifier = UnityEditor.Unsupported.GetLocalIdentifierInFile(obj.GetInstanceID());
            logger.Info(local_identifier.ToString());
        }
        else
        {
            AssetDatabase.MoveAsset(path, sp);
        }
#endif
    }

    public static void rename_all_assets<T>(string find, string replace)
    {
#if UNITY_EDITOR
        if (find.IsNullOrWhiteSpace() ||
            replace.IsNullOrWhiteSpace())
        {
            return;
        }

        UnityEngine.Object[] objs = GameHelper.get_all_assets<T>();
        if (objs.is_null_or_empty())
        {
            return;
        }

        foreach (UnityEngine.Object obj in objs)
        {
            if (obj == null)
            {
                continue;
            }

            if (find != null)
            {
                rename_asset(obj, find, replace);
            }
        }

        refresh_asset_database<T>();
#endif
    }

    public static void rename_all_assets(string find, string replace)
    {
#if UNITY_EDITOR
        if (find.IsNullOrWhiteSpace() ||
            replace.IsNullOrWhiteSpace())
        {
            return;
        }

        UnityEngine.Object[] objs = GameHelper.get_all_assets();
        if (objs.is_null_or_empty())
        {
            return;
        }

        foreach (UnityEngine.Object obj in objs)
        {
            if (obj == null)
            {
                continue;
            }

            if (find != null)
            {
                rename_asset(obj, find, replace);
            }
        }

        refresh_asset_database<SceneAsset>();
#endif
    }

    public static void rename_in_scene(string find, string replace)
    {
#if UNITY_EDITOR
        if (find.IsNullOrWhiteSpace() ||
            replace.IsNullOrWhiteSpace())
        {
            return;
        }

        var objs = UnityEngine.Object.FindObjectsOfType<UnityEngine.Object>();
        if (objs.is_null_or_empty())
        {
            return;
        }

        foreach (UnityEngine.Object obj in objs)
        {
            if (obj == null)
            {
                continue;
            }

            if (find != null)
            {
                obj.name = obj.name.Replace(find, replace);
                EditorUtility.SetDirty(obj);
            }
        }
#endif
    }

    public static void set_asset_database_dirty()
    {
#if UNITY_EDITOR
        EditorApplication.MarkSceneDirty();
        EditorSceneManager.MarkSceneDirty(EditorSceneManager.GetActiveScene());
#endif
    }

    public static void swap_all_assets(string text_a, string text_b)
    {
#if UNITY_EDITOR
        if (text_a.IsNullOrWhiteSpace() ||
            text_b.IsNullOrWhiteSpace())
        {
            return;
        }

        const string temp = "!@#$%";
        GameHelperTycoon.rename_all_assets(text_a, temp); // (1) text_a -> TEMP
        GameHelperTycoon.rename_all_assets(text_b, text_a); // (2) text_b -> text_a
        GameHelperTycoon.rename_all_assets(temp, text_b); // (3) TEMP -> text_b
        refresh_asset_database<UnityEditor.SceneAsset>();
#endif
    }

    private static void refresh_asset_database<T>()
    {
#if UNITY_EDITOR
        EditorApplication.MarkSceneDirty();
        EditorSceneManager.MarkSceneDirty(EditorSceneManager.GetActiveScene());
        AssetDatabase.SaveAssets();
        AssetDatabase.Refresh(ImportAssetOptions.ForceUpdate);
        logger.Info("{0} database refreshed.", typeof(T).Name);
#endif
    }
}
