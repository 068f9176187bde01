/*
 * Moves one bird each time outside code calls ExternalUpdate, not Unity's own Update. The step
 * turns the bird toward its velocity, adds the acceleration gathered since the last call to the
 * velocity, clamps the speed, then moves the local position. Acceleration is cleared at the end of
 * each step, so other code must add to it again before every call.
 */
using UnityEngine;
using Alsanor.Adv5.Island;

public class Bird : MonoBehaviour {
	public BirdBehaviourConfig Behaviour;

	public Vector3 Position;
	public Vector3 Velocity;
	public Vector3 Acceleration;
	public Vector3 TargetDirection;

	private new Transform transform;

	private void Awake() {
		transform = GetComponent<Transform>();
	}

	public void ExternalUpdate() {
		float deltaTime = Time.deltaTime;

		if (!Mathf.Approximately(Velocity.sqrMagnitude, 0)) {
			Quaternion nextDirection = Quaternion.Slerp(
				transform.localRotation, 
				Quaternion.LookRotation(Velocity, Vector3.up), 
				Behaviour.RotationSpeed * deltaTime
			);
			transform.localRotation = nextDirection;
		}

		Velocity += Acceleration * deltaTime;

		LimitVelocity();

		// Position is read back from the transform first, so any change made to localPosition by
		// other code is kept.
		Position = transform.localPosition;
		Position += Velocity * deltaTime;
		transform.localPosition = Position;

		Acceleration = Vector3.zero;
	}

	private void LimitVelocity() {
		Vector3 velocity = Velocity;
		// The top speed is scaled by a curve read at the distance to the target, so the allowed
		// top speed can change as the bird nears or leaves its target.
		float speedMax = Behaviour.SpeedMax * GetMaxSpeedOverTargetFactor();
		float speedMin = Behaviour.SpeedMin;

		float currentSpeed = velocity.magnitude;
		if (currentSpeed > speedMax) {
			Velocity = velocity.normalized * speedMax;
		}

		// Both checks use the speed from before clamping. A zero velocity stays zero, because
		// Unity normalizes a near-zero vector to zero.
		if (currentSpeed < speedMin) {
			Velocity = velocity.normalized * speedMin;
		}
	}

	private float GetMaxSpeedOverTargetFactor() {
		return Behaviour.SpeedOverTargetDistance
			.Evaluate(TargetDirection.magnitude / Behaviour.FlockRadius * 2);
	}

}
