using System.Collections;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues
{
	/// <summary>
	/// The dialogue test scene: the characters placed under the character slot are shown one at a
	/// time; the swap button shows the next one (after the last, the first again) and plays its
	/// first animation, whose name the label shows.
	/// </summary>
	public class DialogueTestController : SceneController<DialogueTestController, DialogueTestRoot>
	{
		private int current = -1;

		public override IEnumerator Init()
		{
			return base.Init().ContinueWith(() =>
			{
				SceneRoot.SwapCharacterButton.onClick.AddListener(ShowNextCharacter);
				ShowNextCharacter();
			});
		}

		public void ShowNextCharacter()
		{
			var container = SceneRoot.CharacterContainer;
			if (container.childCount == 0)
			{
				SceneRoot.AnimationNameText.text = string.Empty;
				return;
			}

			current = (current + 1) % container.childCount;
			for (int i = 0; i < container.childCount; i++)
			{
				container.GetChild(i).gameObject.SetActive(i == current);
			}

			var character = container.GetChild(current);
			var skeleton = character.GetComponentInChildren<SkeletonAnimation>(true);
			var animation = skeleton != null ? skeleton.skeleton.Data.Animations.FirstOrDefault() : null;
			if (animation != null)
			{
				skeleton.loop = true;
				skeleton.AnimationName = animation.Name;
			}
			SceneRoot.AnimationNameText.text = animation != null ? $"{character.name}: {animation.Name}" : character.name;
		}

		public override void Dispose()
		{
			SceneRoot.SwapCharacterButton.onClick.RemoveListener(ShowNextCharacter);
			base.Dispose();
		}
	}
}
