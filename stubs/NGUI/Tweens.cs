// Stand-in for the NGUI UI library: UITweener and the tweens (alpha, position, scale, rotation, color) played
// over the engine's frame loop, and UIPlayTween.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// Each UITweener moves a factor at 1/duration per second in its Update. It wraps the factor
    /// for Loop, bounces it for PingPong, and hands it to a subclass's OnUpdate, which writes the
    /// blended value onto the object. UIPlayTween starts one group's tweens on a target and runs
    /// its own onFinished once all of them have finished.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool m_is_started = false;
    private float m_time_start = 0f;
    private float m_duration = 0f;
    private float m_amount_per_delta = 1000f;
    private float m_factor = 0f;

    #region properties
    public float amountPerDelta
    {
        get
        {
            if (m_duration != duration)
            {
                m_duration = duration;
                m_amount_per_delta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(m_amount_per_delta);
            }

            return m_amount_per_delta;
        }
    }

    public float tweenFactor { get { return m_factor; } set { m_factor = Mathf.Clamp01(value); } }

    public AnimationOrTween.Direction direction { get { return amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }
    #endregion

    #region methods
    public void Sample(float factor, bool isFinished)
    {
        // The factor reaches OnUpdate unchanged, so every tween here is linear. NGUI's Sample
        // first shapes it with the tweener's animation curve and easing method.
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        m_amount_per_delta = Mathf.Abs(amountPerDelta);

        if (!forward)
            m_amount_per_delta = -m_amount_per_delta;

        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        m_is_started = false;
        m_factor = amountPerDelta < 0f ? 1f : 0f;
        Sample(m_factor, false);
    }

    public void Toggle()
    {
        if (m_factor > 0f)
            m_amount_per_delta = -amountPerDelta;
        else
            m_amount_per_delta = Mathf.Abs(amountPerDelta);

        enabled = true;
    }

    public virtual void SetStartToCurrentValue()
    {
    }

    public virtual void SetEndToCurrentValue()
    {
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();

        comp.m_is_started = false;
        comp.duration = duration;
        comp.m_factor = 0f;
        comp.m_amount_per_delta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
    #endregion

    #region messages
    protected virtual void Start()
    {
        Update();
    }

    protected virtual void OnDisable()
    {
        m_is_started = false;
    }

    private void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

        if (!m_is_started)
        {
            m_is_started = true;
            m_time_start = time + delay;
        }

        if (time < m_time_start)
            return;

        m_factor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (m_factor > 1f)
                m_factor -= Mathf.Floor(m_factor);
        }
        else if (style == Style.PingPong)
        {
            if (m_factor > 1f)
            {
                m_factor = 1f - (m_factor - Mathf.Floor(m_factor));
                m_amount_per_delta = -m_amount_per_delta;
            }
            else if (m_factor < 0f)
            {
                m_factor = -m_factor;
                m_factor -= Mathf.Floor(m_factor);
                m_amount_per_delta = -m_amount_per_delta;
            }
        }

        if (style == Style.Once && (duration == 0f || m_factor > 1f || m_factor < 0f))
        {
            m_factor = Mathf.Clamp01(m_factor);
            Sample(m_factor, true);
            enabled = false;

            if (current != this)
            {
                UITweener before = current;
                current = this;

                List<EventDelegate> finished = onFinished;
                onFinished = new List<EventDelegate>();
                EventDelegate.Execute(finished);

                for (int i = 0; i < finished.Count; ++i)
                {
                    if (finished[i] != null && !finished[i].oneShot)
                        EventDelegate.Add(onFinished, finished[i], false);
                }

                current = before;
            }
        }
        else
        {
            Sample(m_factor, false);
        }
    }
    #endregion
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float m_value = 1f;

    public float value
    {
        get
        {
            // Only a UIRect takes the alpha here; without one, the alpha is kept in m_value alone.
            // NGUI's TweenAlpha can also drive a SpriteRenderer or a material.
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : m_value;
        }
        set
        {
            m_value = value;
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
                rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace = false;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
                transform.position = value;
            else
                transform.localPosition = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // This always blends the Euler angles. NGUI's TweenRotation can slerp between quaternions
        // instead when quaternionLerp is set.
        value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
    }

    public override void SetStartToCurrentValue() { from = value.eulerAngles; }
    public override void SetEndToCurrentValue() { to = value.eulerAngles; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private Color m_value = Color.white;

    public Color value
    {
        get
        {
            // Only a UIWidget takes the color here; otherwise it stays in m_value. NGUI's
            // TweenColor can also drive a light, a SpriteRenderer or a material.
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : m_value;
        }
        set
        {
            m_value = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
                widget.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
    public bool resetOnPlay = false;
    public bool includeChildren = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private int m_num_active;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();

        if (playDirection == AnimationOrTween.Direction.Reverse)
            forward = !forward;

        m_num_active = 0;

        for (int i = 0; i < tweens.Length; ++i)
        {
            UITweener tween = tweens[i];
            if (tween.tweenGroup != tweenGroup)
                continue;

            ++m_num_active;

            if (resetOnPlay)
                tween.ResetToBeginning();

            EventDelegate.Add(tween.onFinished, on_tween_finished, true);

            if (playDirection == AnimationOrTween.Direction.Toggle)
                tween.Toggle();
            else
                tween.Play(forward);
        }
    }

    private void on_tween_finished()
    {
        if (--m_num_active == 0)
            EventDelegate.Execute(onFinished);
    }

    /// <summary>
    /// Every click plays forward. NGUI's UIPlayTween chooses its trigger, which is click by default
    /// but can also be hover, press, select and others.
    /// </summary>
    private void OnClick()
    {
        if (enabled)
            Play(true);
    }
}
