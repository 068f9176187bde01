/*
 * Owns a flock view and one flight controller per flight path. Init builds the flight controllers
 * and spawns the starting birds at the target. FlyOverIsland and Dispose use the list that Init
 * creates, so Init must run before them. Each frame's movement reaches the view only through
 * UpdateFlockView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island.Environment
{
	public class FlockController : IDisposable {
		private readonly FlockView view;

		private List<FlightController> flightControllers;

		public FlockController(FlockView view) {
			this.view = view;
		}
		
		public void SpawnBird() {
			view.CreateBirdViewAtTarget();
		}

		public Bird SpawnBird(Vector3 position)
		{
			return view.CreateBirdViewAt(position);
		}

		public void Init(int birdCount) {
			InitFlightControllers();
			for (int i = 0; i < birdCount; i++) {
				SpawnBird();
			}
		}

		public IEnumerator FlyOverIsland(bool resetWhenFinished) {
			FlightController randomFlight = flightControllers.GetRandom();
			// The view's target is set before the flight starts, so a reset places the birds at
			// the chosen path's target.
			view.Target = randomFlight.Target;
			yield return randomFlight.Fly(resetWhenFinished);
		}

		public void UpdateFlockView() {
			view.ExternalUpdate();
		}
		
		private void InitFlightControllers() {
			flightControllers = new List<FlightController>();
			foreach (DOTweenPath path in view.FlightPaths) {
				var controller = new FlightController(view, path);
				controller.Init();
				flightControllers.Add(controller);
			}
		}

		public void Dispose() {
			foreach (FlightController controller in flightControllers) {
				controller.SafeDispose();
			}
		}
	}
}
