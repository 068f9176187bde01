/*
 * Routes a back press to one scene controller. Each Update, while enabled, it checks for an Escape
 * key-down, which Unity also reports for the Android back button. It then takes the SceneLoader's
 * loaded controllers and calls OnBackButton on the chosen one. While IsLocked is set, Enable and
 * Disable change nothing unless ignoreLock is true.
 */
using Alsanor.Adv5.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	public class AndroidBackButtonService : IBackButtonService, ILifeCycleUpdate, IDisposable
	{
		private bool isEnabled = true;

		public AndroidBackButtonService ()
		{
			
		}

		[Inject]
		public SceneLoader SceneLoader { get; set; }

		public bool IsLocked { get; set; }

		public void Enable (bool ignoreLock = false)
		{
			if (IsLocked && !ignoreLock) {
				return;
			}

			this.isEnabled = true;
		}

		public void Disable (bool ignoreLock = false)
		{
			if (IsLocked && !ignoreLock) {
				return;
			}

			this.isEnabled = false;
		}

		public void Update (float deltaTime)
		{
			if (!this.isEnabled) {
				return;
			}


			if (Input.GetKeyDown (KeyCode.Escape)) {
				var handler = GetBackButtonHandler (SceneLoader.GetLoadedControllers ());

				if (handler != null) {
					handler.OnBackButton ();
				}
			}
		}

		private IBackButtonHandler GetBackButtonHandler (IEnumerable<ISceneController> controllers)
		{
			ISceneController handler = null;

			foreach (ISceneController controller in controllers) {
				if (!(controller is IBackButtonHandler)) {
					continue;
				}

				if (!controller.HasActiveSceneRoot ()) {
					continue;
				}

				// Keeps the controller HasHigherSortingOrder ranks above the current pick, so the
				// winner after the loop is returned, or null if none passed.
				if (controller.HasHigherSortingOrder (handler)) {
					handler = controller;
				}
			}

			return handler as IBackButtonHandler;
		}

		public void Dispose ()
		{
			
		}
	}
}
