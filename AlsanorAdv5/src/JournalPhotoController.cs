/*
 * Drives one photo view's image. Hide sets its alpha to zero at once, Show fades it back to full
 * over half a second, and SetSprite swaps the displayed sprite.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class JournalPhotoController
{
    private const float FadeInDuration = 0.5f;
    private readonly JournalPhotoView view;

    public JournalPhotoController(JournalPhotoView view)
    {
        this.view = view;
    }

    public void Hide()
    {
        view.Image.CrossFadeAlpha(0f, 0f, false);
    }

    public void Show()
    {
        view.Image.CrossFadeAlpha(1f, FadeInDuration, false);
    }

    public void SetSprite(Sprite sprite)
    {
        view.Image.sprite = sprite;
    }
}
