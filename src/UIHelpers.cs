using UnityEngine;
using UnityEngine.UI;

public static class UIHelpers
{
    public static Image CreateImage(RectTransform parent, Sprite sprite, Vector2 anchoredPosition, Vector2 size, bool preserveAspect)
    {
        var go = new GameObject("Image", typeof(RectTransform), typeof(Image));
        var rectTransform = (RectTransform)go.transform;
        rectTransform.SetParent(parent, false);
        rectTransform.anchoredPosition = anchoredPosition;
        rectTransform.sizeDelta = size;

        var image = go.GetComponent<Image>();
        image.sprite = sprite;
        image.preserveAspect = preserveAspect;
        return image;
    }
}
