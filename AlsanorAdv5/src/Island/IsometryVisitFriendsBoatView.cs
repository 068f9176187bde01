/*
 * View holding the boat and flag mesh renderers as separate fields.
 */
namespace Alsanor.Adv5.Island {
public class IsometryVisitFriendsBoatView : IsoItemView {
public UnityEngine.MeshRenderer Boat;
public UnityEngine.MeshRenderer Flag;
public IsometryVisitFriendsBoatView() {
}
}
}
