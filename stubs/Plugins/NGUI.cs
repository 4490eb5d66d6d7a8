// Replacement for NGUI (user-interface widgets, grid, input events, helpers), written from its callers in src/.
using System.Collections.Generic;
using UnityEngine;

// Widget state lives in public fields so that Instantiate copies it, as the scene's serialized data would be.
public class UIRect : MonoBehaviour { }

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    // Widgets here have no source image size to snap to, so the size stays as set.
    public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple }
    public Type type = Type.Simple;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont bitmapFont;
    public bool supportEncoding = true;
    public NGUIText.SymbolStyle symbolStyle;

    // No symbols or markup are rendered here, so the processed text is the text itself.
    public string processedText { get { return text; } }
}

public static class NGUIText
{
    public enum SymbolStyle { None }
}

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }

public class UIPanel : UIRect
{
    public float alpha = 1f;
}

/// <summary>Lays its active children out in cells, in name order, along one line.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        List<Transform> cells = new List<Transform>();
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) cells.Add(child);
        cells.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < cells.Count; i++)
        {
            float z = cells[i].localPosition.z;
            cells[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(i * cellWidth, 0f, z)
                : new Vector3(0f, -i * cellHeight, z);
        }
    }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIToggle : MonoBehaviour
{
    public bool value;

    void OnClick() { value = !value; }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { Left, Right }

    public Side side;
    public Vector2 relativeOffset;
    public Vector2 pixelOffset;
}

/// <summary>The dragged content: a drag moves this object by the drag delta (UI units are pixels).</summary>
public class UIScrollView : MonoBehaviour
{
    public bool restrictWithinPanel = true;

    internal void Scroll(Vector2 delta)
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
    }
}

/// <summary>Passes drags on an item to the scroll view above it.</summary>
public class UIDragScrollView : MonoBehaviour
{
    void OnDrag(Vector2 delta)
    {
        UIScrollView view = GetComponentInParent<UIScrollView>();
        if (view != null) view.Scroll(delta);
    }
}

/// <summary>On click sends functionName to target (or its own object), with the clicked object as argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject);
    }
}

/// <summary>
/// Keeps its object over the target on screen. The UI is taken to be laid out in pixels with its
/// origin at the screen centre, so the parent's local plane is the screen shifted by half its size.
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        Camera cam = Camera.main;
        if (target == null || cam == null) return;
        Vector3 s = cam.WorldToScreenPoint(target.position);
        transform.localPosition = new Vector3(s.x - Screen.width * 0.5f, s.y - Screen.height * 0.5f, 0f);
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("New Game Object");
        Attach(go, parent);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        Attach(go, parent);
        return go;
    }

    static void Attach(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>A new child object named after the widget type, holding a widget of that type.</summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        GameObject child = AddChild(go);
        child.name = typeof(T).Name;
        return child.AddComponent<T>();
    }

    /// <summary>A BoxCollider sized to the object's widget (the first in it or below it), if it has one.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        BoxCollider col = go.AddComponent<BoxCollider>();
        UIWidget w = go.GetComponentInChildren<UIWidget>();
        if (w != null) col.size = new Vector3(w.width, w.height, 0f);
        return col;
    }
}

public static class RealTime
{
    public static float time { get { return Time.time; } }
}
