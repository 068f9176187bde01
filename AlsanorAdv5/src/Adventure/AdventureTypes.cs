/*
 * Declares the adventure contracts: a click responder that is asked through DoesRespond whether it
 * handles a transform and an item count and then acts through Respond, a slot view controller that
 * tracks pickups, and a checkpoint provider.
 */
namespace Alsanor.Adv5.Adventure {
	public interface IHandlePointerClick {
		bool DoesRespond(UnityEngine.Transform item, int itemsCount);

		void Respond(UnityEngine.Transform item);
	}

	public interface ISlotViewController {
		void Display(PickupComponent pickup);

		void Collect(PickupComponent pickup);

		void Consume(PickupComponent pickup);

		void Reset(PickupComponent pickup);

		bool Contains(PickupComponent pickup);

		UnityEngine.Vector3 GetSlotPosition(PickupComponent pickup);

		System.Collections.Generic.List<PickupComponent> GetCollectedPickups();

		SlotViewController GetController(SlotView view);
	}

	public interface ITrackingCheckpoint {
		TrackingCheckpoint TrackingCheckpoint { get; }
	}

	/// <summary>
	/// String constants grouping nodes under one category and two labels.
	/// </summary>
	public static class NodeConstants {
		public const string CategoryName = "Adventure5";
		public const string Version2 = "Simple Nodes";
		public const string Version2Commands = "Simple Nodes/Commands";
	}
}
