using UnityEngine;

public static class RectTransformExtensions
{
    public static float GetWidth(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta.x;
    }

    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta.y;
    }
}
