/*
 * Names the sub-scenes of the hidden-object scene in two lists: a regular list with scene, UI,
 * tap-to-start, dialogue and HUD roots, and a deferred list with pause, completion, highscore,
 * reward box and doober roots.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.Hud;

namespace Alsanor.Adv5.HiddenObject
{
	public class HiddenObjectRoot : SceneRoot<HiddenObjectRoot, HiddenObjectController>
	{
		/// <summary>
		/// Each call builds a new array.
		/// </summary>
		public override Type[] GetSubScenes()
		{
			return new Type[]
			{
				typeof (HiddenObjectSceneRoot),
				typeof (SceneEffectOverlayRoot),
				typeof (HiddenObjectUIRoot),
				typeof (HiddenObjectTapToStartRoot),
				typeof (DialogueRoot),
				typeof (DialogueSceneRoot),
				typeof (DialogueUIRoot),
				typeof (HudRoot),
			};
		}

		public override Type[] GetDeferredSubScenes()
		{
			return new[]
			       {
				       typeof (HiddenObjectPauseRoot),
				       typeof (SceneCompleteRoot),
				       typeof (SceneHighscoreRoot),
				       typeof(RewardBoxPopupRoot),
				       typeof(DooberUIRoot),
			       };
		}
	}
}
