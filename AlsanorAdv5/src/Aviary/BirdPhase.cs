/*
 * Phases start at one, so a default value of zero matches no named phase.
 */
namespace Alsanor.Adv5.Aviary {
	public enum BirdPhase {
		Incubation = 1,
		Hatching = 2,
	}
}
