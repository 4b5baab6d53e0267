// Stand-in for NGUI, a UI plug-in that no registry serves: only what the scripts and the start call.
// As in the NGUI version the scripts are written for, a widget's size is its transform's localScale.
using System;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color;

    // The widget's size in units of its scale.
    public virtual Vector3 relativeSize => new Vector3(1, 1, 1);
}

public class UILabel : UIWidget
{
    public string text = "";

    public override Vector3 relativeSize
    {
        get
        {
            var lines = text.Split('\n');
            return new Vector3(lines.Max(l => l.Length), lines.Length, 1);
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIButton : MonoBehaviour
{
    // A disabled button takes no tap.
    public bool isEnabled = true;
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        target.SendMessage(functionName, gameObject);
    }
}

public class UIRoot : MonoBehaviour
{
    public float pixelSizeAdjustment = 1f;
    public int activeHeight = 640;
}

public static class NGUIMath
{
    // The bounds of the active widgets under root, relative to it.
    public static Bounds CalculateRelativeWidgetBounds(Transform root)
    {
        float left = float.MaxValue, bottom = float.MaxValue, right = float.MinValue, top = float.MinValue;

        void Add(Transform t, float x, float y)
        {
            if (!t.gameObject.activeSelf)
                return;
            var widget = t.GetComponent<UIWidget>();
            if (widget)
            {
                float halfWidth = widget.relativeSize.x * t.localScale.x / 2, halfHeight = widget.relativeSize.y * t.localScale.y / 2;
                left = Math.Min(left, x - halfWidth);
                right = Math.Max(right, x + halfWidth);
                bottom = Math.Min(bottom, y - halfHeight);
                top = Math.Max(top, y + halfHeight);
            }
            foreach (Transform child in t)
                Add(child, x + child.localPosition.x, y + child.localPosition.y);
        }

        Add(root, 0, 0);
        if (left > right)
            return new Bounds();
        return new Bounds { center = new Vector3((left + right) / 2, (bottom + top) / 2, 0), size = new Vector3(right - left, top - bottom, 0) };
    }
}
