/*
 * Holds scene references for the loading transition overlay: the spinner animator, loading icon,
 * fill image and the spotlight mask that FunnelIslandTransitionController animates.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Cutscene;
using Alsanor.Adv5.Tutorial;

public class FunnelIslandTransitionRoot : SceneRoot<FunnelIslandTransitionRoot, FunnelIslandTransitionController>
{
    public Animator Animator;
    public RectTransform LoadingIcon;
    public RectTransform Content;
    public Image LoadingProgress;
    public Image IconImage;
    public HighlightMask PortableHole;
}
