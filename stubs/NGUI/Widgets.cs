// Stand-in for the NGUI UI library: the widgets (UIRect, UIWidget, UILabel, the sprites, UITexture, UIPanel),
// kept as state: nothing is drawn.
using UnityEngine;

/// <summary>
/// Widgets and panels keep their color, size, depth, pivot and clip values as plain fields, which
/// some setters clamp. Nothing is drawn, so ParentHasChanged and MarkAsChanged do nothing here,
/// while in NGUI they update anchors and queue a redraw.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    private Transform m_cached_transform;

    public Transform cachedTransform { get { if (m_cached_transform == null) m_cached_transform = transform; return m_cached_transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }

    public abstract float alpha { get; set; }

    public virtual void ParentHasChanged()
    {
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    #region properties
    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
    /// <summary>
    /// This weighs only the widget's own alpha. NGUI's version also counts the parents' alpha and
    /// whether panel clipping hides the widget.
    /// </summary>
    public bool isVisible { get { return enabled && gameObject.activeInHierarchy && mColor.a > 0.001f; } }

    public Vector2 pivotOffset
    {
        get
        {
            float x = (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) ? 0f
                : (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) ? 1f : 0.5f;
            float y = (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) ? 0f
                : (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) ? 1f : 0.5f;
            return new Vector2(x, y);
        }
    }

    public Vector3 localCenter
    {
        get
        {
            Vector2 offset = pivotOffset;
            return new Vector3((0.5f - offset.x) * mWidth, (0.5f - offset.y) * mHeight, 0f);
        }
    }
    #endregion

    #region methods
    public virtual void MarkAsChanged()
    {
    }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            box.center = localCenter;
            box.size = new Vector3(mWidth, mHeight, 0f);
            return;
        }

        BoxCollider2D box_2D = GetComponent<BoxCollider2D>();
        if (box_2D != null)
        {
            box_2D.offset = localCenter;
            box_2D.size = new Vector2(mWidth, mHeight);
        }
    }
    #endregion
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public abstract class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] private string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] private Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UI2DSprite : UIBasicSprite
{
}

public class UIPanel : UIRect
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth = 0;
    [SerializeField] private Vector2 mClipOffset = Vector2.zero;
    [SerializeField] private Vector4 mClipRange = Vector4.zero;

    #region properties
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    #endregion

    public Vector2 GetViewSize()
    {
        // This clips whenever the clip range has a positive size. NGUI decides by the panel's
        // clipping mode, which this stub lacks.
        if (mClipRange.z > 0f && mClipRange.w > 0f)
            return new Vector2(mClipRange.z, mClipRange.w);

        return new Vector2(Screen.width, Screen.height);
    }
}
