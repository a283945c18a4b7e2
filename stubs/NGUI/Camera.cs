// Stand-in for the NGUI UI library: UICamera, the event system that turns touches into OnPress / OnClick
// messages, and this game's DebugTouch, a simulated touch that the first UICamera resolves each frame.
using System.Collections.Generic;
using UnityEngine;

public class DebugTouch
{
    public TouchPhase phase = TouchPhase.Began;
    public Vector2 position = Vector2.zero;
}

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public GameObject current;
        public GameObject pressed;
    }

    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void OnScreenResize();

    public static List<UICamera> list = new List<UICamera>();

    public static DebugTouch DebugTouch;
    public static Vector2 lastEventPosition = Vector2.zero;
    public static UICamera current;
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static GameObject hoveredObject;

    public static BoolDelegate onPress;
    public static OnScreenResize onScreenResize;

    public int eventReceiverMask = -1;

    private static MouseOrTouch s_touch = new MouseOrTouch();
    private static DebugTouch s_touch_pressed;
    private static int s_screen_width;
    private static int s_screen_height;

    private Camera m_camera;

    public Camera cachedCamera { get { if (m_camera == null) m_camera = GetComponent<Camera>(); return m_camera; } }

    public static UICamera eventHandler
    {
        get
        {
            refresh_list();

            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].enabled && list[i].gameObject.activeInHierarchy)
                    return list[i];
            }

            return null;
        }
    }

    #region static methods
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    public static GameObject Raycast(Vector2 position)
    {
        refresh_list();

        for (int i = 0; i < list.Count; ++i)
        {
            UICamera ui_camera = list[i];
            if (!ui_camera.enabled || !ui_camera.gameObject.activeInHierarchy || ui_camera.cachedCamera == null)
                continue;

            GameObject hit = ui_camera.raycast(position);
            if (hit != null)
            {
                currentCamera = ui_camera.cachedCamera;
                return hit;
            }
        }

        return null;
    }

    internal static Camera find_camera_for_layer(int layer)
    {
        refresh_list();

        for (int i = 0; i < list.Count; ++i)
        {
            UICamera ui_camera = list[i];
            if (ui_camera.enabled && ui_camera.cachedCamera != null && (ui_camera.get_mask() & (1 << layer)) != 0)
                return ui_camera.cachedCamera;
        }

        return null;
    }

    private static void refresh_list()
    {
        list.RemoveAll(x => x == null);
        list.Sort((a, b) => b.get_depth().CompareTo(a.get_depth()));
    }

    internal static Vector3 get_center(GameObject go)
    {
        BoxCollider2D collider_2D = go.GetComponent<BoxCollider2D>();
        if (collider_2D != null)
            return collider_2D.bounds.center;

        Collider collider_3D = go.GetComponent<Collider>();
        if (collider_3D != null)
            return collider_3D.bounds.center;

        return go.transform.position;
    }
    #endregion

    #region methods
    private float get_depth()
    {
        return cachedCamera != null ? cachedCamera.depth : 0f;
    }

    private int get_mask()
    {
        return cachedCamera.cullingMask & eventReceiverMask;
    }

    /// <summary>
    /// NGUI finds hits with physics raycasts, but this stub scans every enabled collider in the
    /// scene. It keeps those whose screen-space bounds box, widened by 1 pixel, holds the point and
    /// whose center is not behind the camera. The highest UIWidget depth wins, and on equal depth
    /// the smaller screen z wins.
    /// </summary>
    private GameObject raycast(Vector2 position)
    {
        Camera camera = cachedCamera;
        int mask = get_mask();
        GameObject best = null;
        int best_depth = int.MinValue;
        float best_distance = float.MaxValue;

        List<Bounds> bounds = new List<Bounds>();
        List<GameObject> objects = new List<GameObject>();

        foreach (Collider collider_3D in Object.FindObjectsOfType<Collider>())
        {
            if (collider_3D.enabled)
            {
                bounds.Add(collider_3D.bounds);
                objects.Add(collider_3D.gameObject);
            }
        }

        foreach (Collider2D collider_2D in Object.FindObjectsOfType<Collider2D>())
        {
            if (collider_2D.enabled)
            {
                bounds.Add(collider_2D.bounds);
                objects.Add(collider_2D.gameObject);
            }
        }

        for (int i = 0; i < objects.Count; ++i)
        {
            GameObject go = objects[i];
            if (!go.activeInHierarchy || (mask & (1 << go.layer)) == 0)
                continue;

            Vector3 a = camera.WorldToScreenPoint(bounds[i].min);
            Vector3 b = camera.WorldToScreenPoint(bounds[i].max);
            Vector3 center = camera.WorldToScreenPoint(bounds[i].center);

            if (center.z < 0f ||
                position.x < Mathf.Min(a.x, b.x) - 1f || position.x > Mathf.Max(a.x, b.x) + 1f ||
                position.y < Mathf.Min(a.y, b.y) - 1f || position.y > Mathf.Max(a.y, b.y) + 1f)
                continue;

            UIWidget widget = go.GetComponent<UIWidget>();
            int depth = widget != null ? widget.depth : 0;

            if (depth > best_depth || (depth == best_depth && center.z < best_distance))
            {
                best = go;
                best_depth = depth;
                best_distance = center.z;
            }
        }

        return best;
    }

    /// <summary>
    /// Only the simulated DebugTouch is handled here, unlike NGUI, which reads the mouse and device
    /// touches and also sends hover, select and drag events. A press sends OnPress(true) once for
    /// each new DebugTouch object, and OnClick fires only when an Ended phase lands on the object
    /// that was pressed. A Canceled phase releases the press without a click.
    /// </summary>
    private void process_debug_touch()
    {
        DebugTouch touch = DebugTouch;
        if (touch == null)
            return;

        current = this;
        currentCamera = cachedCamera;
        currentTouch = s_touch;
        lastEventPosition = touch.position;
        s_touch.pos = touch.position;

        if (s_touch_pressed != touch)
        {
            s_touch_pressed = touch;
            s_touch.current = hoveredObject = Raycast(touch.position);
            s_touch.pressed = s_touch.current;

            Notify(s_touch.pressed, "OnPress", true);
            if (onPress != null)
                onPress(s_touch.pressed, true);
        }

        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            GameObject pressed = s_touch.pressed;
            s_touch.current = hoveredObject = Raycast(touch.position);

            Notify(pressed, "OnPress", false);
            if (onPress != null)
                onPress(pressed, false);

            if (touch.phase == TouchPhase.Ended && pressed != null && pressed == s_touch.current)
                Notify(pressed, "OnClick", null);

            s_touch.pressed = null;
            s_touch_pressed = null;

            if (DebugTouch == touch)
                DebugTouch = null;
        }

        current = null;
        currentTouch = null;
    }
    #endregion

    #region messages
    private void OnEnable()
    {
        if (!list.Contains(this))
            list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    private void Update()
    {
        if (eventHandler != this)
            return;

        if (s_screen_width != Screen.width || s_screen_height != Screen.height)
        {
            bool is_resize = s_screen_width != 0;
            s_screen_width = Screen.width;
            s_screen_height = Screen.height;

            if (is_resize && onScreenResize != null)
                onScreenResize();
        }

        process_debug_touch();
    }
    #endregion
}
