// Stand-in for the NGUI UI library: EventDelegate, the callback lists of buttons, toggles and tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;
    public bool oneShot = false;

    [NonSerialized] private Callback mCachedCallback;

    #region properties
    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mMethodName = null; mCachedCallback = null; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; } }
    public bool isValid { get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }
    public bool isEnabled { get { return mCachedCallback != null && mTarget == null || (mTarget != null && mTarget.enabled); } }
    #endregion

    #region constructors
    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }
    #endregion

    #region methods
    public void Set(Callback call)
    {
        Clear();

        if (call == null)
            return;

        mTarget = call.Target as MonoBehaviour;

        if (mTarget == null)
            mCachedCallback = call;
        else
            mMethodName = call.Method.Name;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        Clear();
        mTarget = target;
        mMethodName = methodName;
    }

    public void Clear()
    {
        mTarget = null;
        mMethodName = null;
        mCachedCallback = null;
    }

    public bool Execute()
    {
        if (mCachedCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            MethodInfo method = find_method(mTarget.GetType(), mMethodName);

            if (method != null)
                mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
            else
                Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
        }

        if (mCachedCallback == null)
            return false;

        mCachedCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return !isValid;

        Callback callback = obj as Callback;
        if (callback != null)
        {
            if (callback.Equals(mCachedCallback))
                return true;

            MonoBehaviour callback_target = callback.Target as MonoBehaviour;
            return callback_target != null && mTarget == callback_target && mMethodName == callback.Method.Name;
        }

        EventDelegate other = obj as EventDelegate;
        if (other != null)
            return other.mTarget == mTarget && other.mMethodName == mMethodName && Equals(other.mCachedCallback, mCachedCallback);

        return false;
    }

    public override int GetHashCode()
    {
        return mMethodName != null ? mMethodName.GetHashCode() : 0;
    }

    public override string ToString()
    {
        if (mTarget != null)
            return mTarget.GetType() + "/" + mMethodName;

        return mCachedCallback != null ? "[delegate]" : "[none]";
    }

    /// <summary>
    /// Only parameterless methods returning void are found, searching up the base types. NGUI's
    /// EventDelegate also binds methods with parameters, so a method name that exists only with
    /// arguments logs an error here and the call returns false.
    /// </summary>
    private static MethodInfo find_method(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                null, Type.EmptyTypes, null);

            if (method != null && method.ReturnType == typeof(void))
                return method;
        }

        return null;
    }
    #endregion

    #region static methods
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;

        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];

            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex.InnerException ?? ex);
                }

                if (i >= list.Count)
                    break;

                if (list[i] != del)
                    continue;

                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }

            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null)
            return false;

        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].isValid)
                return true;
        }

        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return null;

        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null)
            return;

        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null)
            return null;

        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate existing = list[i];
            if (existing != null && existing.Equals(callback))
                return existing;
        }

        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        Add(list, ev, ev != null && ev.oneShot);
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null)
            return;

        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate existing = list[i];
            if (existing != null && existing.Equals(ev))
                return;
        }

        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return false;

        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }

        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null)
            return false;

        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.Equals(ev))
            {
                list.RemoveAt(i);
                return true;
            }
        }

        return false;
    }
    #endregion
}
