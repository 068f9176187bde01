/*
 * Plain component whose public fields reference an icon, its animator and amount text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Hud
{
  public class ResourceHudView : MonoBehaviour
  {
    public Image Icon;
    public Animator IconAnimator;
    public TextMeshProUGUI AmountText;
  }
}
