using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Hud
{
  /// <summary>
  /// Groups must be assigned in the scene; each group type appears once.
  /// </summary>
  public class HudRoot : SceneRoot<HudRoot, HudController>
  {
    // array is filled manually in the scene, every group
    // has an unique type
    public HudGroup[] Groups;
  }
}
