using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// True when all four corners of the rect fall inside the screen as the camera sees it.
    /// </summary>
    public static bool IsFullyVisibleFrom(this RectTransform rectTransform, Camera camera)
    {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        foreach (Vector3 corner in corners)
        {
            Vector3 point = camera.WorldToScreenPoint(corner);
            if (point.x < 0 || point.x > Screen.width || point.y < 0 || point.y > Screen.height)
                return false;
        }
        return true;
    }
}
