/*
 * Groups one dialogue tab's text label and animator.
 */
using TMPro;
using UnityEngine;

public class DialogueTabView : MonoBehaviour
{
    public TextMeshProUGUI Text;
    public Animator Animator;
}
