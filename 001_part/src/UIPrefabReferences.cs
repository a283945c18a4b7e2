using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Finds the prefab of each view class: the prefab of a class carries the class's name, and
/// Resources holds it under that name.
/// </summary>
public static class UIPrefabReferences
{
    private static Dictionary<Type, ResourceID> s_resource_ids = new Dictionary<Type, ResourceID>();

    #region Setup
    public static void setup()
    {
        s_resource_ids.Clear();
    }

    /// <summary>
    /// Calls the static register() of every tutorial class, so each tutorial chain subscribes to
    /// the events that start it.
    /// </summary>
    public static void register_tutorials()
    {
        List<Type> tutorials = typeof(TutorialBase).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && typeof(TutorialBase).IsAssignableFrom(t))
            .OrderBy(t => t.Name, StringComparer.Ordinal)
            .ToList();

        for (int i = 0; i < tutorials.Count; ++i)
        {
            MethodInfo register = tutorials[i].GetMethod("register", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
            if (register != null)
            {
                register.Invoke(null, null);
            }
        }
    }
    #endregion

    #region API
    public static string get_name(Type type)
    {
        return type.Name;
    }

    public static ResourceID get_resource_id<T>() where T : Component
    {
        Type type = typeof(T);
        ResourceID resource_id = null;
        if (!s_resource_ids.TryGetValue(type, out resource_id))
        {
            resource_id = new ResourceID(get_name(type));
            s_resource_ids[type] = resource_id;
        }

        return resource_id;
    }

    /// <summary>
    /// Instantiates the prefab of T. With is_renamed the instance takes the prefab's name instead
    /// of the name with "(Clone)".
    /// </summary>
    public static T instantiate<T>(bool is_renamed) where T : Component
    {
        return ResourceManager.create<T>(get_resource_id<T>(), null, is_renamed);
    }
    #endregion
}
