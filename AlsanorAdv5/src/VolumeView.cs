/*
 * Holds the scene references for one volume card: its animator and fading canvas group, the volume
 * number and star progress texts, the book area with its chapter texts, spinner and cover, and the
 * open buttons with their labels.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.SceneBrowser;

// ReSharper disable InconsistentNaming

public class VolumeView : MonoBehaviour
{
    [Header("Root")]
    public Animator Animator;
    public CanvasGroup RootCanvasGroup;

    [Header("Volume Headers")]
    public List<TextMeshProUGUI> VolumeNumber;
    public List<TextMeshProUGUI> StarProgress;

    [Header("Book")]
    public TextMeshProUGUI LastPlayed;
    public TextMeshProUGUI ChapterNumber;
    public TextMeshProUGUI ChapterTitle;
    public GameObject Spinner;
    public BookCoverView BookCoverView;
    public Image[] PileOfBooks;

    [Header("Buttons")]
    public Button OpenButton;
    public Button OpenButtonCover;
    public TextMeshProUGUI OpenButtonText;
    public TextMeshProUGUI LockedButtonText;
}
