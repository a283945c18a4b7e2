using System.Collections;
using UnityEngine;

// The HUD part that holds the toasts, one side of the screen each. While it shows, each side shows
// its relevant toast of the highest priority.
public class Toaster : UIBase
{
    public enum Side
    {
        Invalid = -1,
        Left,
        Right,
        Bottom,
    }

    private static readonly Side[] SIDES = { Side.Left, Side.Right, Side.Bottom };

    private ToastBase[] m_toasts = new ToastBase[0];
    private float[] m_times_show = new float[0];

    #region public methods
    /// <summary>
    /// The toaster's toast of type T, also while a tutorial holds it elsewhere.
    /// </summary>
    public T get<T>() where T : ToastBase
    {
        for (int i = 0, imax = m_toasts.Length; i < imax; ++i)
        {
            if (m_toasts[i] is T)
                return (T)m_toasts[i];
        }

        return null;
    }

    public bool is_active<T>() where T : ToastBase
    {
        T toast = get<T>();
        return toast != null && toast.IsShowing;
    }

    public ToastBase get_toast_active(Side side)
    {
        for (int i = 0, imax = m_toasts.Length; i < imax; ++i)
        {
            if (m_toasts[i].Side == side && m_toasts[i].IsShowing)
                return m_toasts[i];
        }

        return null;
    }
    #endregion

    #region events
    protected override void Awake()
    {
        base.Awake();

        m_toasts = new ToastBase[]
        {
            create<ToastHouse>(),
            create<ToastLuckyEventTimer>(),
            create<ToastFestivalReward>(),
            create<ToastFestivalTimer>(),
            create<ToastTournamentTimer>(),
            create<ToastOfferWall>(),
            create<ToastIronSource>(),
            create<ToastMidasTap>(),
            create<ToastShopOffer>(),
            create<ToastShopPackStatus>(),
            create<ToastCrossPromo>(),
        };
        m_times_show = new float[m_toasts.Length];
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        StartCoroutine(refresh_coroutine());
    }

    /// <summary>
    /// The toasts hide with the toaster; the next show brings back the relevant ones.
    /// </summary>
    protected override void on_dismiss_start()
    {
        for (int i = 0, imax = m_toasts.Length; i < imax; ++i)
            m_toasts[i].tombstone();

        base.on_dismiss_start();
    }
    #endregion

    #region internals
    private T create<T>() where T : ToastBase
    {
        T toast = ResourceManager.create<T>(UIPrefabReferences.get_resource_id<T>(), transform, true);
        NGUITools.SetActive(toast.gameObject, false);
        return toast;
    }

    private IEnumerator refresh_coroutine()
    {
        while (IsShowing)
        {
            for (int i = 0; i < SIDES.Length; ++i)
                refresh(SIDES[i]);

            yield return UIManager.WAIT_FOR_UI_REFRESH;
        }
    }

    /// <summary>
    /// A side waits while its toast tweens out. The best toast is the relevant one of the highest
    /// priority, of equal ones the one shown least lately, so that toasts of one priority take
    /// turns. A toast that stops being relevant, or that a relevant toast of a higher priority
    /// outranks, is dismissed, and the next refresh shows the best one in its place.
    /// </summary>
    private void refresh(Side side)
    {
        ToastBase current = null;
        int best = -1;
        for (int i = 0, imax = m_toasts.Length; i < imax; ++i)
        {
            ToastBase toast = m_toasts[i];
            if (toast.Side != side)
                continue;

            if (toast.IsShowing || (toast.IsTweening && toast.gameObject.activeSelf))
                current = toast;

            if ((best < 0 || toast.Priority > m_toasts[best].Priority || (toast.Priority == m_toasts[best].Priority && m_times_show[i] < m_times_show[best])) && toast.is_relevant())
                best = i;
        }

        if (current == null)
        {
            if (best < 0)
                return;

            m_times_show[best] = Time.time;
            m_toasts[best].show();
        }
        else if (current.IsShowing && (best < 0 || m_toasts[best].Priority > current.Priority || !current.is_relevant()))
        {
            current.dismiss();
        }
    }
    #endregion
}
