// Stand-in for the NGUI UI library: NGUITools, the helpers that activate, find, add and destroy objects
// (with this game's SetActive overloads for components and arrays).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Null-checked wrappers over GameObject and Transform calls for showing, hiding, parenting,
/// layering and destroying objects. AddChild resets the new child's local transform and gives it
/// the parent's layer.
/// </summary>
public static class NGUITools
{
    #region activation
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
            go.SetActive(state);
    }

    public static void SetActive(Component component, bool state)
    {
        if (component != null)
            SetActive(component.gameObject, state);
    }

    public static void SetActive<T>(IList<T> list, bool state) where T : Object
    {
        if (list == null)
            return;

        for (int i = 0; i < list.Count; ++i)
        {
            Object obj = list[i];

            if (obj is GameObject)
                SetActive((GameObject)obj, state);
            else if (obj is Component)
                SetActive((Component)obj, state);
        }
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null)
            return;

        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
            SetActive(t.GetChild(i).gameObject, state);
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }
    #endregion

    #region hierarchy
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
            return;

        go.layer = layer;

        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
            SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? go.GetComponentInParent<T>() : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans != null ? trans.GetComponentInParent<T>() : null;
    }

    public static void MarkParentAsChanged(GameObject go)
    {
        if (go == null)
            return;

        UIRect[] rects = go.GetComponentsInChildren<UIRect>();
        for (int i = 0, imax = rects.Length; i < imax; ++i)
            rects[i].ParentHasChanged();
    }

    public static GameObject AddChild(GameObject parent)
    {
        return attach(new GameObject("GameObject"), parent);
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        return go != null ? attach(go, parent) : null;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    public static void Destroy(Object obj)
    {
        if (obj == null)
            return;

        if (obj is Transform)
            obj = ((Transform)obj).gameObject;

        if (obj is GameObject)
            ((GameObject)obj).transform.parent = null;

        // This always uses the deferred Object.Destroy, even outside play mode, where NGUI
        // destroys immediately.
        Object.Destroy(obj);
    }

    private static GameObject attach(GameObject go, GameObject parent)
    {
        if (parent == null)
            return go;

        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
    #endregion
}
