using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// One of the end-of-round animations (scene cleared, perfect, clue found): PlayAnimation shows
	/// its view until the animation reports its end or the player taps to skip (Click).
	/// </summary>
	public abstract class SceneCompleteSubController
	{
		private GameObject view;
		private AnimationEventDispatcher dispatcher;
		private bool done;

		[Inject]
		public LocalisationService LocalisationService { protected get; set; }

		protected void Init(GameObject view, AnimationEventDispatcher dispatcher)
		{
			this.view = view;
			this.dispatcher = dispatcher;
			view.SetActive(false);
		}

		public virtual IEnumerator PlayAnimation(int sceneNumber, string clueName)
		{
			done = false;
			view.SetActive(true);
			if (dispatcher != null)
			{
				dispatcher.OnAction += Click;
			}

			while (!done)
			{
				yield return null;
			}

			if (dispatcher != null)
			{
				dispatcher.OnAction -= Click;
			}

			view.SetActive(false);
		}

		public void Click()
		{
			done = true;
		}
	}
}
