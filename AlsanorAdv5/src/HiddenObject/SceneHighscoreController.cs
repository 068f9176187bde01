using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// Shows the round's result: the base score and the accuracy, time and hint bonuses with the
	/// total, the coins (a coin per hundred points, the streak bonus of a perfect round), and
	/// whether the round set a new highscore, then the leaderboard of the player and the friends
	/// (their highscores of the scene read from their chapter states), and for a round that
	/// unlocked a star the star box (or, for the last star, the mastery box) that it won, until it
	/// is claimed. ShowHighscore ends when the player leaves the screen with the island button,
	/// which goes back to the island behind the loading screen; a tap elsewhere (or Skip) shows the
	/// whole tally at once. In the guided funnel (the first round) the tutorial leads the player to
	/// the island button.
	/// </summary>
	public class SceneHighscoreController : SceneController<SceneHighscoreController, SceneHighscoreRoot>
	{
		private bool left;
		private readonly List<LeaderboardCardViewController> leaderboardCards = new List<LeaderboardCardViewController>();

		[Inject]
		public HiddenObjectSession Session { private get; set; }

		[Inject]
		public SceneScoring SceneScoring { private get; set; }

		[Inject]
		public LoadingController LoadingController { private get; set; }

		[Inject]
		public TutorialStateService TutorialStateService { private get; set; }

		[Inject]
		public SocialFriendsService SocialFriendsService { private get; set; }

		[Inject]
		public ChapterStateService ChapterStateService { private get; set; }

		public bool IsTallyComplete { get; private set; }

		public override IEnumerator Init()
		{
			SceneRoot.gameObject.SetActive(false);
			SceneRoot.LeaderboardCardPrototype.gameObject.SetActive(false);
			SceneRoot.IslandButton.onClick.AddListener(OnIslandButton);
			SceneRoot.TouchBlocker.onClick.AddListener(OnTap);
			return base.Init();
		}

		public override void Dispose()
		{
			SceneRoot.IslandButton.onClick.RemoveListener(OnIslandButton);
			SceneRoot.TouchBlocker.onClick.RemoveListener(OnTap);
			DisposeLeaderboard();
			base.Dispose();
		}

		public IEnumerator ShowHighscore()
		{
			left = false;
			IsTallyComplete = false;
			SceneRoot.gameObject.SetActive(true);
			var tally = SceneRoot.HighscoreView.ScoreTally;
			tally.BaseScoreTitle.text = LocalisationService.GetText("ho.highscore.base_score");
			tally.AccuracyBonusTitle.text = LocalisationService.GetText("ho.highscore.accuracy_bonus");
			tally.TimeBonusTitle.text = LocalisationService.GetText("ho.highscore.time_bonus");
			tally.HintBonusTitle.text = LocalisationService.GetText("ho.highscore.hint_bonus");
			tally.BaseScoreSubtitle.text = SceneScoring.GetBaseScore().ToString();
			tally.AccuracyBonusSubtitle.text = SceneScoring.GetAccuracyBonus().ToString();
			tally.TimeBonusSubtitle.text = SceneScoring.GetTimeBonus().ToString();
			tally.HintBonusSubtitle.text = SceneScoring.GetHintBonus().ToString();
			tally.ScoreText.text = SceneScoring.GetTotalScore().ToString();

			var coins = SceneRoot.HighscoreView.CoinReward;
			coins.BaseCoinsText.text = SceneScoring.GetBaseCoins().ToString();
			coins.StreakBonusText.text = LocalisationService.GetText("ho.endround.streak_earned");
			coins.StreakBonusCoinsText.text = SceneScoring.GetStreakBonusCoins().ToString();
			coins.TotalCoinsText.text = SceneScoring.TotalCoins().Amount.ToString();

			SceneRoot.HighscoreView.HighscoreLabel.gameObject.SetActive(Session.HasNewHighscore());
			SceneRoot.HighscoreView.HighscoreLabel.text = LocalisationService.GetText("ho.highscore.new_highscore");

			yield return ChapterStateService.LoadChapterStates(SocialFriendsService.Friends.OfType<RemoteSocialUser>(), Session.Scene.Config.ChapterId);
			DisplayLeaderboard();
			if (Session.HasUnlockedStar)
			{
				var star = SceneRoot.HighscoreView.StarBar[Session.Scene.Stars - 1];
				yield return SceneLoader.GetLoadedController<RewardBoxPopupController>().Show(star.StarTransform, Session.Scene.IsMastered());
			}

			// The tally is shown whole at once, so the screen is in its final state.
			IsTallyComplete = true;
			if (TutorialStateService.IsInGuidedFunnel())
			{
				GuideToIsland().StartAndCatch();
			}

			while (!left)
			{
				yield return null;
			}
		}

		/// <summary>
		/// A card per player, the best highscore of the scene first: the player and the friends,
		/// whose highscores are the round's peers'.
		/// </summary>
		private void DisplayLeaderboard()
		{
			DisposeLeaderboard();
			var config = Session.Scene.Config;
			var sceneNumber = config.GetSceneNumber();
			var peerHighscores = new Dictionary<string, long>();
			foreach (var friend in SocialFriendsService.Friends)
			{
				peerHighscores[friend.GetSocialId()] = friend.GetHighScore(config.ChapterId, sceneNumber);
			}

			Session.SetPeerHighscores(peerHighscores);
			var users = SocialFriendsService.Friends.Concat(new ISocialUser[] { SocialFriendsService.GetMeUser() })
				.OrderByDescending(user => user.GetHighScore(config.ChapterId, sceneNumber)).ToList();
			for (var i = 0; i < users.Count; i++)
			{
				var view = Instantiate(SceneRoot.LeaderboardCardPrototype, SceneRoot.LeaderboardContainer);
				view.gameObject.SetActive(true);
				var card = InjectionService.Inject(new LeaderboardCardViewController());
				card.Init(view);
				card.Update(users[i], i);
				leaderboardCards.Add(card);
			}
		}

		private void DisposeLeaderboard()
		{
			foreach (var card in leaderboardCards)
			{
				card.Dispose();
				UnityEngine.Object.Destroy(card.View.gameObject);
			}

			leaderboardCards.Clear();
		}

		/// <summary>
		/// Ends once the screen shows its final state (the whole tally).
		/// </summary>
		public IEnumerator AwaitHighscoreSequence()
		{
			while (!IsTallyComplete)
			{
				yield return null;
			}
		}

		/// <summary>
		/// The guided first round leaves the screen by the island button alone, which the funnel
		/// leads to; this screen has no other button to hide.
		/// </summary>
		public void PrepareForFunnel()
		{
		}

		/// <summary>
		/// The funnel's steps on this screen: the screen set up for the funnel, the island button
		/// lit once the tally is complete, and the tap on it through the tutorial's overlay, which
		/// moves the funnel on to the island (placing the garden chairs) and is then the button's own.
		/// </summary>
		private IEnumerator GuideToIsland()
		{
			InjectionService.Inject(new CustomiseTutorialHighscoreScreenCommand()).Execute();
			return InjectionService.Inject(new AwaitHighscoreScreenFinalStateCommand()).Execute()
				.ContinueWith(() => InjectionService.Inject(new ShowBackToIslandHighlightCommand()).Execute())
				.ContinueWith(() => InjectionService.Inject(new AwaitHighscoreIslandButtonTouchCommand()).Execute())
				.ContinueWith(() =>
				{
					SpriteEffectFactory.RemoveButtonHighlight(SceneRoot.IslandButton.gameObject);
					InjectionService.Inject(new UpdateTutorialStepCommand(FunnelConstants.PlaceChairsOnIslandStep)).Execute();
					SceneRoot.IslandButton.onClick.Invoke();
				});
		}

		/// <summary>
		/// Shows the whole tally at once.
		/// </summary>
		public void Skip()
		{
			IsTallyComplete = true;
		}

		private void OnTap(PointerEventData eventData)
		{
			Skip();
		}

		private void OnIslandButton()
		{
			Skip();
			left = true;
			ReturnToIsland();
		}

		/// <summary>
		/// The round's music stops, and the island replaces every open scene once the loading
		/// screen shows.
		/// </summary>
		private void ReturnToIsland()
		{
			AudioService.StopMusic();
			LoadingController.Display(false, 0.2f)
				.ContinueWith(() => SceneLoader.Load<IslandController>(typeof(IslandRoot), LoadSceneMode.Single, false))
				.StartAndCatch();
		}
	}
}
