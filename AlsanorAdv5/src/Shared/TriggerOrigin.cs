/*
 * Three origins for a trigger: island loaded, scene unlock popup closed and iso item placement
 * finished.
 */
namespace Alsanor.Adv5.Shared
{
	public enum TriggerOrigin
	{
		IslandLoaded,
		SceneUnlockPopupClosed,
		IsoItemPlacementFinished, 
	}
}
