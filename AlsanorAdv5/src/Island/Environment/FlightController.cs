/*
 * Drives one DOTween path that moves a flock target along a route. Init leaves the tween paused at
 * its start and not auto-killed, so Fly can replay it. Fly restarts the path, can snap the birds
 * to the target, then waits the path's duration. Dispose kills the tween.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island.Environment
{
	public class FlightController : IDisposable {
		private readonly FlockView flockView;
		private readonly DOTweenPath path;
		private readonly WaitForSeconds awaitDuration;

		public FlightController(FlockView flockView, DOTweenPath path) {
			this.path = path;
			this.flockView = flockView;
			Target = path.GetComponent<FlockTarget>();
			// The wait is built once from the duration at construction, so a later change to
			// path.duration does not change how long Fly waits.
			awaitDuration = new WaitForSeconds(path.duration);
		}

		public FlockTarget Target { get; private set; }

		public IEnumerator Fly(bool resetAtTarget) {
			path.DORestart();
			path.DOPlay();

			if (resetAtTarget) {
				flockView.ResetBirdsPositionsAtTarget();
			}
			
			yield return Coroutines.Coroutines.Yield(awaitDuration);
		}

		public void Init() {
			path.autoKill = false;
			path.autoPlay = false;
			path.DOPause();
			path.DORestart();
		}

		public void Dispose() {
			if (path != null) {
				path.DOKill();
			}
		}
	}
}
