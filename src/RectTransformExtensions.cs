/*
 * Static helpers that set a RectTransform's edge distances from its anchors. The component's Start
 * and Update methods are empty.
 */
using UnityEngine;

public class RectTransformExtensions : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Zeroing all four offsets makes the rect fill its anchor area exactly.
    /// </summary>
    public static void FullStretchRectTransform(RectTransform rt)
    {
        SetLeft(rt, 0);
        SetRight(rt, 0);
        SetTop(rt, 0);
        SetBottom(rt, 0);
    }

    public static void SetLeft(RectTransform rt, float left)
    {
        rt.offsetMin = new Vector2(left, rt.offsetMin.y);
    }

    /// <summary>
    /// offsetMax points toward the top-right, so right and top insets are stored negated:
    /// SetRight(rt, 10) sets offsetMax.x to -10.
    /// </summary>
    public static void SetRight(RectTransform rt, float right)
    {
        rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
    }

    public static void SetTop(RectTransform rt, float top)
    {
        rt.offsetMax = new Vector2(rt.offsetMax.x, -top);
    }

    public static void SetBottom(RectTransform rt, float bottom)
    {
        rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
    }
}
