/*
 * Drives one chapter tile: ChapterView holds the scene references and ChapterViewController writes
 * the number, progress fill and display state into them. SetChapter stores the total chapter
 * number and shows its volume-relative form. Each Show method sets the canvas group and all three
 * animator flags together, so a state never inherits flags from the previous one. SetListener and
 * Dispose both clear the button's runtime listeners, so registering again does not stack handlers.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

public class ChapterView : MonoBehaviour
{
	public TextMeshProUGUI Text;
	public Image           ProgressBar;
	public Animator        Animator;
	public Button          Button;
	public CanvasGroup     CanvasGroup;
}

public class ChapterViewController : IDisposable {
    private readonly ChapterView view;
    private readonly Color       progressColor;

    private Action<int> onChapterPressed;
    private int chapter;
    
    /// <summary>
    /// Parameter names are hashed once per controller, so each state change avoids string lookups.
    /// </summary>
    private readonly int chapterUnlockedParameter = Animator.StringToHash("unlocked");
    private readonly int chapterMasteredParameter = Animator.StringToHash("mastered");
    private readonly int chapterVolumeParameter   = Animator.StringToHash("volume");

    public ChapterViewController(ChapterView view, Color progressColor) {
	    this.view = view;
	    this.progressColor = progressColor;
    }

    public void SetChapter(int chapter) {
	    this.chapter = chapter;
	    view.Text.text = chapter.TotalChapterNumberToVolumeRelative().ToString();
    }

    public void SetChapterProgress(float progress) {
	    view.ProgressBar.fillAmount = progress;
    }

    public void SetListener(Action<int> onChapterPressed) {
	    view.Button.onClick.RemoveAllListeners();
	    this.onChapterPressed = onChapterPressed;
	    view.Button.onClick.AddListener(OnChapterButtonClicked);
    }

    /// <summary>
    /// Hides the tile without deactivating it, so it keeps its layout space but its controls stop
    /// being interactable; animator flags and the bar color stay as they were.
    /// </summary>
    public void ShowEmpty() {
		view.CanvasGroup.alpha = 0f;
		view.CanvasGroup.interactable = false;
    }

    public void ShowChapterLocked() {
		view.CanvasGroup.alpha = 1f;
		view.CanvasGroup.interactable = true;
	    view.Animator.SetBool(chapterVolumeParameter, false);
	    view.Animator.SetBool(chapterUnlockedParameter, false);
	    view.Animator.SetBool(chapterMasteredParameter, false);
    }

    public void ShowChapterActive() {
	    view.CanvasGroup.alpha = 1f;
	    view.CanvasGroup.interactable = true;
	    // Only the active state recolors the bar; other states keep whatever color was set last.
	    view.ProgressBar.color = progressColor;
	    view.Animator.SetBool(chapterVolumeParameter, false);
	    view.Animator.SetBool(chapterUnlockedParameter, true);
	    view.Animator.SetBool(chapterMasteredParameter, false);
    }

    public void ShowChapterMastered() {
	    view.CanvasGroup.alpha = 1f;
	    view.CanvasGroup.interactable = true;
	    view.Animator.SetBool(chapterVolumeParameter, false);
	    view.Animator.SetBool(chapterUnlockedParameter, true);
	    view.Animator.SetBool(chapterMasteredParameter, true);
    }

    public void ShowVolumeTeaser() {
	    view.CanvasGroup.alpha = 1f;
		view.CanvasGroup.interactable = true;
	    view.Animator.SetBool(chapterVolumeParameter, true);
	    view.Animator.SetBool(chapterUnlockedParameter, false);
	    view.Animator.SetBool(chapterMasteredParameter, false);
    }

    private void OnChapterButtonClicked() {
	    // Passes the stored total chapter number, not the volume-relative number shown in the
	    // text.
	    onChapterPressed.SafeInvoke(chapter);
    }

    public void Dispose() {
	    view.Button.onClick.RemoveAllListeners();
    }
}
