// Stand-in for the NGUI UI library: UIButtonColor, UIButton (with this game's availability additions),
// UIEventListener, UIEventTrigger and OnClickRepeater. A click is NGUI's OnClick message, sent by UICamera or a
// caller.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    [SerializeField] private Color mDefaultColor = Color.white;

    /// <summary>
    /// Here setting defaultColor only stores the value; in NGUI it also reapplies the current
    /// state's color to the tween target.
    /// </summary>
    public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; } }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public static event Action on_unavailable_button_click;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] private bool m_is_available = true;
    [SerializeField] private bool m_is_enabled = true;

    #region properties
    public bool IsAvailable { get { return m_is_available; } set { m_is_available = value; } }
    public bool? WasAvailable { get; set; }
    public List<GameObject> DisableRequests { get; set; }

    public bool isEnabled
    {
        get
        {
            if (!enabled || !m_is_enabled)
                return false;

            Collider collider_3D = GetComponent<Collider>();
            if (collider_3D != null)
                return collider_3D.enabled;

            Collider2D collider_2D = GetComponent<Collider2D>();
            return collider_2D == null || collider_2D.enabled;
        }
        // Only the flag and colliders change here; NGUI's setter also switches the button to its
        // disabled or normal state color.
        set
        {
            m_is_enabled = value;

            Collider collider_3D = GetComponent<Collider>();
            if (collider_3D != null)
                collider_3D.enabled = value;

            Collider2D collider_2D = GetComponent<Collider2D>();
            if (collider_2D != null)
                collider_2D.enabled = value;
        }
    }

    public bool IsOnScreen
    {
        get
        {
            if (!gameObject.activeInHierarchy)
                return false;

            Camera camera = UICamera.find_camera_for_layer(gameObject.layer);
            if (camera == null)
                return true;

            Vector3 screen_position = camera.WorldToScreenPoint(UICamera.get_center(gameObject));
            return screen_position.x >= 0f && screen_position.x <= Screen.width &&
                   screen_position.y >= 0f && screen_position.y <= Screen.height;
        }
    }
    #endregion

    #region messages
    protected virtual void OnClick()
    {
        if (current != null || !isEnabled || !gameObject.activeInHierarchy)
            return;

        current = this;

        if (m_is_available)
            EventDelegate.Execute(onClick);
        else if (on_unavailable_button_click != null)
            on_unavailable_button_click();

        current = null;
    }
    #endregion
}

/// <summary>
/// Only click and press callbacks exist here; NGUI's listener also offers hover, select, drag and
/// other delegates.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public object parameter;

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    #region messages
    private void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    private void OnPress(bool is_pressed)
    {
        if (onPress != null)
            onPress(gameObject, is_pressed);
    }
    #endregion
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    #region messages
    /// <summary>
    /// NGUI sets UIEventTrigger.current while running these delegates; this stub has no current at
    /// all.
    /// </summary>
    private void OnPress(bool is_pressed)
    {
        EventDelegate.Execute(is_pressed ? onPress : onRelease);
    }
    #endregion
}

public class OnClickRepeater : MonoBehaviour
{
    public string Message = "OnClick";
    public float ClickRate = 0.1f;
    public float Delay = 0.5f;

    private bool m_is_pressed;
    private bool m_is_repeating;
    private float m_time_next;

    #region messages
    private void OnPress(bool is_pressed)
    {
        if (m_is_repeating)
            return;

        m_is_pressed = is_pressed;
        m_time_next = Time.unscaledTime + Delay;
    }

    private void OnDisable()
    {
        m_is_pressed = false;
    }

    private void Update()
    {
        if (!m_is_pressed || Time.unscaledTime < m_time_next)
            return;

        m_time_next = Time.unscaledTime + Mathf.Max(ClickRate, 0.01f);
        m_is_repeating = true;
        gameObject.SendMessage(Message, true, SendMessageOptions.DontRequireReceiver);
        m_is_repeating = false;
    }
    #endregion
}
