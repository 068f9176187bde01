using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Features.Shared;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The play area of a hidden-object scene. Init loads, as one download reported to the loading
	/// screen, the scene of the scene's id from its asset bundle (SceneConfig.SceneAssetBundleName,
	/// through SceneDownloader, which offers a retry when it fails) and the items' names and the
	/// dialogue texts in the player's language from the chapter's locale bundle. PrepareScene takes the loaded scene's
	/// root, picks the items the round asks for, and a tap on the scene then finds the item under
	/// it or counts as a miss.
	/// </summary>
	public class HiddenObjectSceneController : SceneController<HiddenObjectSceneController, HiddenObjectSceneRoot>
	{
		private readonly NLog.Log Log = NLog.Log.Logger<HiddenObjectSceneController>();

		[Inject]
		public AssetBundleService AssetBundleService { private get; set; }

		[Inject]
		public LoadingController LoadingController { private get; set; }

		[Inject]
		public IConfigService ConfigService { private get; set; }

		[Inject]
		public RandomService RandomService { private get; set; }

		[Inject]
		public HiddenObjectSession Session { private get; set; }

		[Inject]
		public SceneScoring SceneScoring { private get; set; }

		[Inject]
		public BonusBarViewController BonusBarViewController { private get; set; }

		[Inject]
		public HintButtonViewController HintButtonViewController { private get; set; }

		[Inject]
		public SceneChestPicker SceneChestPicker { private get; set; }

		[Inject]
		public HiddenObjectSceneGestureController SceneGestureController { private get; set; }

		[Inject]
		public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }

		public bool IsBlurred { get; private set; }

		/// <summary>
		/// The round's interface, loaded beside this scene.
		/// </summary>
		private HiddenObjectUIController UIController
		{
			get { return SceneLoader.GetLoadedController<HiddenObjectUIController>(); }
		}

		public override IEnumerator Init()
		{
			var config = Session.Scene.Config;
			var sceneDownloader = InjectionService.Inject(new SceneDownloader(config.SceneId));
			var downloadTasks = new Dictionary<string, Func<AccumulatedDownloadMonitor, string, IEnumerator>>
			{
				{ config.ChapterLocalesAssetBundleName(), DownloadLocales },
				{ config.SceneAssetBundleName(), sceneDownloader.DownloadScene }
			};

			var monitor = AssetBundleService.CreateDownloadMonitor(downloadTasks.Keys);
			LoadingController.RegisterLoadingProgressReporter(LoadingID.HiddenObject, monitor);
			return Coroutines.Coroutines.StartAllAndAwait(downloadTasks, pair => pair.Value(monitor, pair.Key))
				.ContinueWith(() => base.Init());
		}

		public override void Dispose()
		{
			RemoveTouchInteraction();
			base.Dispose();
		}

		/// <summary>
		/// Puts the loaded scene under the scene parent, fits the camera to its background, and
		/// hands the round's items to the session, the hints and the chest picker.
		/// </summary>
		public void PrepareScene()
		{
			var scene = GameObject.Find(AssetBundleConstants.SceneRootName);
			scene.transform.SetParent(SceneRoot.SceneParent, true);
			// The receiver takes the taps on everything in the scene.
			SceneRoot.SceneParent.SetParent(SceneRoot.TouchInteractionReceiver.transform, true);
			SetupCamera(scene);

			var items = scene.GetComponentsInChildren<HiddenObjectSceneItem>(true);
			var clue = PickClue(scene);
			Session.SetItems(PickItems(items), clue);
			foreach (var item in items.Where(item => !Session.IsItemToFind(item)))
			{
				item.DisableCollider();
			}

			foreach (var item in Session.AllItems)
			{
				item.EnableCollider();
				HintButtonViewController.AddHint(item);
			}

			foreach (var chest in SceneChestPicker.PickChests(Session.AllItems))
			{
				Session.AddChest(chest.Key, chest.Value);
			}

			// A running token event may drop its tokens under one of the round's items.
			var tokens = TimeLimitedEventStateService.GetTokenDropCountFromPlayingScene();
			if (tokens > 0)
			{
				var tokenItem = Session.AllItems.ElementAt(RandomService.Next(Session.AllItems.Count()));
				Session.ItemWithToken = new KeyValuePair<SceneItem, RewardConfig>(tokenItem, new RewardConfig { Amount = tokens });
			}

			SceneGestureController.Init(SceneRoot.Camera, new List<Camera>(), EventSystemService);
			SetupTouchInteraction();
		}

		/// <summary>
		/// A tap at a screen position: finds the round's item under it, or misses. Taps count only
		/// while the round runs.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			if (!SceneScoring.IsActive)
			{
				return;
			}

			var worldPosition = SceneRoot.Camera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0f));
			var item = Physics2D.OverlapPointAll(worldPosition)
				.Select(hit => hit.GetComponentInParent<SceneItem>())
				.FirstOrDefault(sceneItem => sceneItem != null);
			if (item != null && Session.IsItemToFind(item))
			{
				Collect(item);
			}
			else
			{
				Miss(eventData.position);
			}
		}

		public IEnumerator Blur()
		{
			IsBlurred = true;
			SetBlurEffect(true);
			return Coroutines.Coroutines.Empty();
		}

		/// <summary>
		/// Blurs the scene over the blur's fade time.
		/// </summary>
		public IEnumerator BlurAnimated()
		{
			IsBlurred = true;
			SetBlurEffect(true);
			return Coroutines.Coroutines.Yield(new WaitForSeconds(BlurController.FadeDuration));
		}

		public IEnumerator Unblur()
		{
			IsBlurred = false;
			SetBlurEffect(false);
			return Coroutines.Coroutines.Empty();
		}

		private void Collect(SceneItem item)
		{
			Session.Collect(item);
			var score = SceneScoring.ApplyScore(item);
			BonusBarViewController.IncreaseBonus();
			item.DisableCollider();
			item.Hide();
			UIController.CollectItem(item, score);
			UpdateHints(item);
			Log.Info("found {0} for {1}", item.name, score);

			if (Session.FoundAllItems())
			{
				FinishRound();
			}
		}

		/// <summary>
		/// The last item is found: the round is settled (FinishSceneCommand makes the score final,
		/// then saves the stars, rewards and unlocks), and the end of the round shows.
		/// </summary>
		private void FinishRound()
		{
			InjectionService.Inject(new FinishSceneCommand()).Execute();
			InjectionService.Inject(new ShowSceneFinishedCommand()).Execute();
		}

		private void Miss(Vector2 position)
		{
			Session.MissedTouch();
			BonusBarViewController.ResetBonus();
			UIController.ShowMissedTouchIcon(position);
		}

		/// <summary>
		/// A found item that a hint pointed at takes the hints away and starts the cooldown.
		/// </summary>
		private void UpdateHints(SceneItem item)
		{
			HintButtonViewController.RemoveHint(item);
			if (HintButtonViewController.ItemToHint == item)
			{
				if (HintButtonViewController.CanCoolDown())
				{
					HintButtonViewController.Cooldown();
				}

				HintButtonViewController.HideHints();
			}
		}

		/// <summary>
		/// The items' names and the chapter's dialogue texts, from the chapter's locale bundle; a
		/// round plays on without them (their keys show).
		/// </summary>
		private IEnumerator DownloadLocales(AccumulatedDownloadMonitor downloadMonitor, string bundleName)
		{
			var config = Session.Scene.Config;
			var locale = LocalisationService.CurrentBundleLocale;
			return AssetBundleService.LoadLocalisation(bundleName, config.LocalesHiddenObjectSceneItemsAssetName(locale), downloadMonitor)
				.ContinueWith((JSONNode json) => LocalisationService.ReplaceSceneLocales(json))
				.Catch(e => Log.Warn("no item names for {0}: {1}", config.SceneId, e.Message))
				.ContinueWith(() => AssetBundleService.LoadLocalisation(bundleName, config.LocalesDialoguesAssetName(locale), downloadMonitor))
				.ContinueWith((JSONNode json) => LocalisationService.ReplaceDialoguesLocales(json))
				.Catch(e => Log.Warn("no dialogue texts for chapter {0}: {1}", config.ChapterId, e.Message));
		}

		/// <summary>
		/// The round asks, for each difficulty of the scene's star level, for that many items of
		/// the difficulty, picked at random; without a difficulty config it asks for every item.
		/// </summary>
		private List<SceneItem> PickItems(HiddenObjectSceneItem[] items)
		{
			var difficulty = ConfigService.GetConfig().SceneDifficulties
				.Where(config => config.Stars <= Session.Scene.Stars)
				.OrderBy(config => config.Stars)
				.LastOrDefault();
			if (difficulty == null)
			{
				return items.Cast<SceneItem>().ToList();
			}

			var picked = new List<SceneItem>();
			foreach (var pair in difficulty.Difficulty.ItemAmountAtDifficulty.OrderBy(pair => pair.Key))
			{
				var candidates = items.Where(item => item.Difficulty == pair.Key).ToList();
				for (var i = 0; i < pair.Value && candidates.Count > 0; i++)
				{
					var index = RandomService.Next(candidates.Count);
					picked.Add(candidates[index]);
					candidates.RemoveAt(index);
				}
			}

			return picked;
		}

		/// <summary>
		/// The clue the round can find, shown; the scene's other clues are hidden.
		/// </summary>
		private SceneItem PickClue(GameObject scene)
		{
			SceneItem found = null;
			foreach (var clue in scene.GetComponentsInChildren<HiddenObjectClueItem>(true))
			{
				if (clue.name == Session.CurrentClueName)
				{
					found = clue;
				}
				else
				{
					clue.Hide();
				}
			}

			return found;
		}

		/// <summary>
		/// The camera shows the whole of the scene's background, and the collider that takes the
		/// taps beside the items covers it.
		/// </summary>
		private void SetupCamera(GameObject scene)
		{
			var background = scene.transform.Find("background").GetComponent<SpriteRenderer>().bounds;
			SceneRoot.Camera.ApplySceneCameraSettings(background.size, background.center);
			SceneRoot.Collider.size = background.size;
			SceneRoot.Collider.offset = background.center - SceneRoot.Collider.transform.position;
		}

		private void SetupTouchInteraction()
		{
			RemoveTouchInteraction();
			SceneRoot.TouchInteractionReceiver.OnPointerClickAction.AddListener(OnPointerClick);
			SceneRoot.TouchInteractionReceiver.OnScrollAction.AddListener(SceneGestureController.OnScroll);
			SceneRoot.TouchInteractionReceiver.OnPinchAction.AddListener(SceneGestureController.OnPinch);
			SceneRoot.TouchInteractionReceiver.OnDragAction.AddListener(SceneGestureController.OnDrag);
		}

		private void RemoveTouchInteraction()
		{
			if (SceneRoot != null && SceneRoot.TouchInteractionReceiver != null)
			{
				SceneRoot.TouchInteractionReceiver.OnPointerClickAction.RemoveListener(OnPointerClick);
				SceneRoot.TouchInteractionReceiver.OnScrollAction.RemoveListener(SceneGestureController.OnScroll);
				SceneRoot.TouchInteractionReceiver.OnPinchAction.RemoveListener(SceneGestureController.OnPinch);
				SceneRoot.TouchInteractionReceiver.OnDragAction.RemoveListener(SceneGestureController.OnDrag);
			}
		}

		private void SetBlurEffect(bool blurred)
		{
			if (SceneRoot.BlurEffect != null)
			{
				SceneRoot.BlurEffect.enabled = blurred;
			}
		}
	}
}
