/*
 * Item view that adds a 2D collider, which its controller toggles.
 */
namespace Alsanor.Adv5.Island {
public class IsometryPlaneView : IsoItemView {
public UnityEngine.Collider2D Collider;
public IsometryPlaneView() {
}
}
}
