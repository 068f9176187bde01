/*
 * Event-system handler interfaces for the start, ongoing phase and end of a pinch, each receiving
 * PinchEventData.
 */
namespace UnityEngine.EventSystems {
	public interface IBeginPinchHandler : IEventSystemHandler {
		void OnBeginPinch(PinchEventData data);
	}

	public interface IEndPinchHandler : IEventSystemHandler {
		void OnEndPinch(PinchEventData data);
	}

	public interface IPinchHandler : IEventSystemHandler {
		void OnPinch(PinchEventData data);
	}
}
