/*
 * Adds no members; it is a distinct type sharing the resource view fields.
 */
namespace Alsanor.Adv5.Hud
{
  public class MasteryboxHudView : ResourceHudView
  {
  }
}
