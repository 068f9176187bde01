/*
 * Keeps the attached RectTransform's anchors matching the device safe area. Each frame it reads
 * the safe area, and when it changes it converts that pixel rect into normalized anchors. When
 * DeviceUtils reports simulation, its fixed rect is used instead of Screen.safeArea.
 */
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;

/// <summary>
/// Update also runs in edit mode, so anchors follow the safe area while editing scenes.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class ApplySafeAreaToRectTransform : MonoBehaviour
{
    private readonly Log Log = Log.Logger<ApplySafeAreaToRectTransform>();

    /// <summary>
    /// All-zero start makes the first non-empty safe area differ, so it is applied on the first
    /// Update.
    /// </summary>
    Rect lastSafeArea = new Rect(0, 0, 0, 0);
    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        var safeArea = GetSafeArea();
        // Re-anchoring only on change avoids layout work on unchanged frames.
        if (safeArea != lastSafeArea)
        {
            Log.Debug("safe area: {0} - [{1}, {2}, {3}, {4}]", gameObject.name, safeArea.x, safeArea.y, safeArea.width, safeArea.height);
            ApplySafeArea(safeArea);
            lastSafeArea = safeArea;
        }
    }

    private void ApplySafeArea(Rect area)
    {
        // Example: area (0, 34, 1125, 2302) on a 1125x2436 screen gives anchorMin (0, about 0.014)
        // and anchorMax (1, about 0.959).
        Vector2 anchorMin = area.position;

        anchorMin.x /= DeviceUtils.Screen.width;
        anchorMin.y /= DeviceUtils.Screen.height;
        rectTransform.anchorMin = anchorMin;

        Vector2 anchorMax = area.position + area.size;

        anchorMax.x /= DeviceUtils.Screen.width;
        anchorMax.y /= DeviceUtils.Screen.height;
        rectTransform.anchorMax = anchorMax;
    }

    private static Rect GetSafeArea()
    {
        if (DeviceUtils.IsSimulatingIPhoneXInEditor())
        {
            return DeviceUtils.iPhoneXRect;
        }

        var rect = Screen.safeArea;

        return rect;
    }
}
