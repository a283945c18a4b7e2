using UnityEngine;

// The HUD part that holds the toasts, one side of the screen each.
public class Toaster : UIBase
{
    public enum Side
    {
        Invalid = -1,
        Left,
        Right,
        Bottom,
    }

    #region public methods
    public T get<T>() where T : ToastBase
    {
        return GetComponentInChildren<T>(true);
    }

    public bool is_active<T>() where T : ToastBase
    {
        T toast = get<T>();
        return toast != null && toast.IsShowing;
    }

    public ToastBase get_toast_active(Side side)
    {
        ToastBase[] toasts = GetComponentsInChildren<ToastBase>(true);
        for (int i = 0, imax = toasts.Length; i < imax; ++i)
        {
            if (toasts[i].Side == side && toasts[i].IsShowing)
                return toasts[i];
        }

        return null;
    }
    #endregion
}
