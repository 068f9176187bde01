/*
 * Seasonal button view extended with an image that displays season progress.
 */
using UnityEngine.UI;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
  public class SeasonalButtonV2View : SeasonalButtonView
  {
    public Image SeasonProgress;
  }
}
