// Stand-in for the NGUI UI library: the input controls UIToggle, this game's UIToggleTriState, UIInput,
// UIPopupList and this game's GCPopupList, UIProgressBar and UISlider, kept as state: nothing is drawn.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool m_is_active;

    public bool value
    {
        get { return m_is_active; }
        set
        {
            if (group == 0 || value || optionCanBeNone)
                Set(value);
        }
    }

    public void Set(bool state)
    {
        if (m_is_active == state)
            return;

        if (state && group != 0)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                UIToggle other = list[i];
                if (other != this && other != null && other.group == group)
                    other.Set(false);
            }
        }

        m_is_active = state;

        UIToggle before = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = before;
    }

    #region messages
    private void Awake()
    {
        m_is_active = startsActive;
    }

    private void OnEnable()
    {
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    protected virtual void OnClick()
    {
        if (enabled)
            value = !value;
    }
    #endregion
}

public class UIToggleTriState : MonoBehaviour
{
    public static UIToggleTriState Current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public virtual bool? State { get; set; }

    #region messages
    protected virtual void OnClick()
    {
        if (!enabled)
            return;

        State = State == null ? true : !State.Value;

        UIToggleTriState before = Current;
        Current = this;
        EventDelegate.Execute(onChange);
        Current = before;
    }
    #endregion
}

public class UIInput : MonoBehaviour
{
    public enum Validation
    {
        None,
        Username,
    }

    public static UIInput current;

    public UILabel label;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string validated = Validate(value ?? "");

            if (characterLimit > 0 && validated.Length > characterLimit)
                validated = validated.Substring(0, characterLimit);

            if (mValue == validated)
                return;

            mValue = validated;

            if (label != null)
                label.text = mValue;

            execute(onChange);
        }
    }

    public string Validate(string val)
    {
        if (validation == Validation.None)
            return val;

        StringBuilder builder = new StringBuilder(val.Length);
        for (int i = 0; i < val.Length; ++i)
        {
            char ch = val[i];

            if (ch >= 'A' && ch <= 'Z')
                builder.Append((char)(ch - 'A' + 'a'));
            else if ((ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9'))
                builder.Append(ch);
        }

        return builder.ToString();
    }

    public void Submit()
    {
        execute(onSubmit);
    }

    private void execute(List<EventDelegate> delegates)
    {
        if (current != null)
            return;

        current = this;
        EventDelegate.Execute(delegates);
        current = null;
    }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int fontSize = 16;
    public Vector2 padding = new Vector2(4f, 4f);

    [SerializeField] protected string mSelectedItem;

    protected GameObject mChild;
    protected List<UILabel> mLabels = new List<UILabel>();

    private bool m_is_executing = false;

    public bool isOpen { get { return mChild != null; } }

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            mSelectedItem = value;

            if (mSelectedItem != null)
                TriggerCallbacks();
        }
    }

    #region methods
    public void Clear()
    {
        items.Clear();
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }

    public void Show()
    {
        if (mChild != null || items.Count == 0)
            return;

        mChild = NGUITools.AddChild(gameObject);
        mChild.name = "Drop-down List";
        mLabels.Clear();

        float y = -padding.y;
        for (int i = 0; i < items.Count; ++i)
        {
            UILabel label = NGUITools.AddChild<UILabel>(mChild);
            label.name = items[i];
            label.text = items[i];
            label.pivot = UIWidget.Pivot.TopLeft;
            // Width is estimated as half the font size per character rather than measured from the
            // font as NGUI does: "Options" at 16 gives 7 * 16 * 0.5 = 56.
            label.width = Mathf.RoundToInt(items[i].Length * fontSize * 0.5f);
            label.height = fontSize;
            label.transform.localPosition = new Vector3(padding.x, y, 0f);
            label.gameObject.AddComponent<BoxCollider>();
            label.ResizeCollider();

            UIEventListener listener = UIEventListener.Get(label.gameObject);
            listener.parameter = items[i];
            listener.onPress = on_item_press;

            mLabels.Add(label);
            y -= fontSize + padding.y;
        }
    }

    public void Close()
    {
        if (mChild == null)
            return;

        NGUITools.Destroy(mChild);
        mChild = null;
        mLabels.Clear();
    }

    public virtual void OnClick()
    {
        if (!enabled)
            return;

        if (mChild == null)
            Show();
        else
            Close();
    }

    protected void TriggerCallbacks()
    {
        if (m_is_executing)
            return;

        m_is_executing = true;
        UIPopupList before = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = before;
        m_is_executing = false;
    }

    /// <summary>
    /// A choice closes the list.
    /// </summary>
    protected virtual bool CloseOnSelect { get { return true; } }

    private void on_item_press(GameObject go, bool is_pressed)
    {
        if (!is_pressed)
            return;

        value = UIEventListener.Get(go).parameter as string;
        if (CloseOnSelect)
            Close();
    }
    #endregion
}

public class GCPopupList : UIPopupList
{
    public GameObject DropDownList { get { return mChild; } }

    /// <summary>
    /// The debug menu's list stays open after a choice: its owner closes or reopens it.
    /// </summary>
    protected override bool CloseOnSelect { get { return false; } }

    public float get_background_width()
    {
        int width = 0;
        for (int i = 0; i < mLabels.Count; ++i)
            width = Mathf.Max(width, mLabels[i].width);

        return width + padding.x * 2f;
    }

    public Vector3 get_label_position(int index)
    {
        if (index >= 0 && index < mLabels.Count)
            return mLabels[index].transform.position;

        return transform.position;
    }
}

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (mValue == clamped)
                return;

            mValue = clamped;
            ForceUpdate();

            if (current == null && NGUITools.GetActive(this))
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    /// <summary>
    /// Only a sprite foreground's fillAmount follows the value here; NGUI also resizes a foreground
    /// widget that is not a filled sprite and moves the thumb.
    /// </summary>
    public void ForceUpdate()
    {
        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        if (sprite != null)
            sprite.fillAmount = mValue;
    }
}

/// <summary>
/// Empty, unlike NGUI's slider, which turns thumb and background drags into values. Here the value
/// changes only through the inherited setter.
/// </summary>
public class UISlider : UIProgressBar
{
}
