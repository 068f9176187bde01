using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Characters;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Shared
{
	/// <summary>
	/// Shows a story character in a popup: the character is loaded from its bundle into the
	/// container, drawn on the given layer above the popup, and slides in and out. A character that
	/// can't be loaded leaves the container empty; the popup works on without it.
	/// </summary>
	public class UICharacterController : IDisposable
	{
		private readonly NLog.Log Log = NLog.Log.Logger<UICharacterController>();

		[Inject]
		public InjectionService InjectionService { private get; set; }

		private Transform container;
		private Vector3 restPosition;
		private GameObject character;
		private int layer;
		private int sortingOrder;
		private Future<bool> loading;

		public Future<bool> Init(Transform container, string characterId, string mood, int characterVariation,
			float orthographicSize, LayerConstants layer, int sortingOrder = 0)
		{
			return Init(container, characterId, new List<string> { mood }, characterVariation, orthographicSize, layer, sortingOrder);
		}

		/// <summary>
		/// Starts loading the character (the volume of its outfit is the variation) and completes
		/// with whether it is shown.
		/// </summary>
		public Future<bool> Init(Transform container, string characterId, List<string> moods, int characterVariation,
			float orthographicSize, LayerConstants layer, int sortingOrder = 0)
		{
			this.container = container;
			this.restPosition = container.localPosition;
			this.layer = layer.ToInt();
			this.sortingOrder = sortingOrder;
			var mood = moods.Count > 0 ? moods[0] : DialogueConfigService.DefaultMood;
			loading = InjectionService.Inject(new CharacterDownloader())
				.LoadCharacter(characterId, DialogueConfigService.DefaultOutfit, mood, characterVariation)
				.ContinueWith(result => result.HasValue && Show(result.Value))
				.Catch(exception =>
				{
					Log.Warn("Character {0} not shown: {1}", characterId, exception.Message);
					return false;
				})
				.Start();
			return loading;
		}

		private bool Show(GameObject loaded)
		{
			if (container == null)
			{
				UnityEngine.Object.Destroy(loaded);
				return false;
			}
			character = loaded;
			character.transform.SetParent(container, false);
			character.transform.SetLayer(layer);
			UpdateSorting(sortingOrder);
			return true;
		}

		/// <summary>
		/// Draws the character at the sorting order, so it stays above the popup it belongs to.
		/// </summary>
		public void UpdateSorting(int sortingOrder)
		{
			this.sortingOrder = sortingOrder;
			if (character == null)
			{
				return;
			}
			foreach (var renderer in character.GetComponentsInChildren<Renderer>(true))
			{
				renderer.sortingOrder = sortingOrder;
			}
			foreach (var canvas in character.GetComponentsInChildren<Canvas>(true))
			{
				canvas.sortingOrder = sortingOrder;
			}
		}

		/// <summary>
		/// Slides the character in from the distance below its place; the routine ends when it is there.
		/// </summary>
		public IEnumerator TransitionIn(float distance, float duration, string animation = null)
		{
			container.gameObject.SetActive(true);
			container.localPosition = restPosition + Vector3.down * distance;
			return Coroutines.Coroutines.Yield(container.DOLocalMove(restPosition, duration).WaitForCompletion());
		}

		public void TransitionOut(float distance = 100f, float duration = 0.3f)
		{
			container.DOLocalMove(restPosition + Vector3.down * distance, duration);
		}

		public void FadeOut(float duration = 0.3f)
		{
			var group = container.GetComponent<CanvasGroup>() ?? container.gameObject.AddComponent<CanvasGroup>();
			group.DOFade(0f, duration);
		}

		public void Dispose()
		{
			loading.SafeDispose();
			if (character != null)
			{
				UnityEngine.Object.Destroy(character);
			}
		}
	}
}
