/*
 * Sets the CanvasScaler's width-or-height match once, in Awake, from the screen aspect. Screens up
 * to SceneConstants.MaxReferenceAspect match width fully. Wider screens get a blend that keeps
 * canvas height at what the maximum reference aspect would give.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(CanvasScaler))]
public class WidescreenCanvasScaler : MonoBehaviour
{
    private CanvasScaler canvasScaler;

    public CanvasScaler CanvasScaler
    {
        get
        {
            if (this.canvasScaler == null)
            {
                this.canvasScaler = this.GetComponent<CanvasScaler>();
            }

            return this.canvasScaler;
        }
    }

    private void Awake()
    {
        this.UpdateCanvasScaler();
    }

    private void UpdateCanvasScaler()
    {
        float screenAspect = (float)Screen.width / Screen.height;
        float matchWidthOrHeight = 0;

        // widescreen devices get additional vertical FOV so that background is not zoomed to far
        if (screenAspect > SceneConstants.MaxReferenceAspect)
        {
            Vector2 regularReferenceResolution = this.CanvasScaler.referenceResolution;
            Vector2 widthReferenceResolution = new Vector2(regularReferenceResolution.x, regularReferenceResolution.x / screenAspect);
            Vector2 heightReferenceResolution = new Vector2(regularReferenceResolution.y * screenAspect, regularReferenceResolution.y);

            float targetHeight = regularReferenceResolution.x / SceneConstants.MaxReferenceAspect;
            // Solves CanvasScaler's log-space blend so that the canvas height equals targetHeight.
            // For example, a 1920x1080 reference, a max aspect of 2 and a 2.4 screen give heights
            // 800 and 1080, a target of 960 and a match of about 0.61.
            matchWidthOrHeight = Mathf.Clamp01((Mathf.Log(targetHeight, 2) - Mathf.Log(widthReferenceResolution.y, 2))
                / (Mathf.Log(heightReferenceResolution.y, 2) - Mathf.Log(widthReferenceResolution.y, 2)));
        }

        // The local position is saved before the scaler change and restored after it.
        Vector3 position = this.transform.localPosition;
        this.CanvasScaler.matchWidthOrHeight = matchWidthOrHeight;
        this.transform.localPosition = position;
    }
}
