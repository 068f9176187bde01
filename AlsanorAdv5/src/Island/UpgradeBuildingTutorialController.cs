/*
 * Scene controller for the building-upgrade tutorial: Init binds a speech bubble controller to the
 * root's bubble view, and FadeIn and FadeOut pass text keys to it with no arrow.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Tutorial;
using Alsanor.Adv5.Hud;
using Alsanor.Services;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Utils;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Island
{
	public class UpgradeBuildingTutorialController : SceneController<UpgradeBuildingTutorialController, UpgradeBuildingTutorialRoot>
	{
		[Inject] public InjectionFactory InjectionFactory { private get; set; }

		SpeechBubbleViewController controller;

		public override IEnumerator Init()
		{
			// Created through the factory so its injected members are filled; Init must run before
			// FadeIn or FadeOut.
			controller = InjectionFactory.Create<SpeechBubbleViewController>();
			controller.Init(SceneRoot.SpeechBubble, SpeechBubbleViewController.Advisor.MrsTalbot);

			return base.Init();
		}

		public void FadeIn(string textKey)
		{
			controller.FadeIn(textKey, SpeechBubbleArrowPosition.None);
		}

		public void FadeOut()
		{
			controller.FadeOut();
		}
	}
}
