/*
 * Simulates star box drop rates. The scene lets the user pick a box type, a sample size, a
 * character card cap and whether seasonal items drop. It then runs the consume command that many
 * times and tallies the cards. Init loads game state and seeds the three simulator state services.
 * The UI handlers change those services, and each command built during a run reads them. Simulate
 * fills three counters, reports progress every 500 iterations, and finally prints per-box
 * probabilities, odds and rarity shares.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Log = NLog.Log;

namespace Alsanor.Adv5.Tools
{
	public class StarboxRateSimulatorController : SceneController<StarboxRateSimulatorController, StarboxRateSimulatorRoot>
	{
		readonly Log Log = NLog.Log.Logger<StarboxRateSimulatorController>();

		/// <summary>
		/// Counts every card by drop id across the run.
		/// </summary>
		readonly Dictionary<string, int> rewardCounters = new Dictionary<string, int>();
		/// <summary>
		/// Counts cards by rarity name; PrintResult divides these counts by iterations times three.
		/// </summary>
		readonly Dictionary<string, int> rarityCounters = new Dictionary<string, int>();
		/// <summary>
		/// Counts the boxes that contain each drop id, with each drop id counted at most once per
		/// box; the reward probabilities come from this.
		/// </summary>
		readonly Dictionary<string, int> perBoxRewardsCounters = new Dictionary<string, int>();

		[Inject]
		public BlurController BlurController { private get; set; }

		[Inject]
		public IGameStateService GameStateService { private get; set; }

		[Inject]
		public SimulatorSeasonalStateService SimulatorSeasonalStateService { private get; set; }

		[Inject]
		public SimulatorStarBoxStateService SimulatorStarBoxStateService { private get; set; }

		[Inject]
		public SimulatorPhotobookStateService SimulatorPhotobookStateService { private get; set; }

		/// <summary>
		/// Kept so that Close can cancel and dispose a running simulation.
		/// </summary>
		Future<double> simulation;
		private int iterations = 1000;
		private BoxType boxType;

		public override System.Collections.IEnumerator Init()
		{
			BlurController.Blur(BlurCamera.UI, this.GetType());
			Setup();
			SceneRoot.gameObject.SetActive(true);

			// The simulator services are seeded from the loaded user state only after the load
			// completes.
			return GameStateService.Load()
								   .ContinueWith(gameState =>
								   {
									   SimulatorStarBoxStateService.Init(gameState.UserState.StarBoxState);
									   SimulatorSeasonalStateService.Init(gameState.UserState.SeasonalState);
									   SimulatorPhotobookStateService.Init(gameState.UserState.PhotobookState);
								   });
		}

		private void Setup()
		{
			SceneRoot.ProgressPanel.SetActive(false);
			SceneRoot.ResultPanel.SetActive(false);
			SceneRoot.ConfigurePanel.SetActive(true);
			SceneRoot.CloseButton.onClick.AddListener(Close);
			SceneRoot.ConsumeButton.onClick.AddListener(StartSimulation);
			SceneRoot.SampleSizeSlider.onValueChanged.AddListener(SetSampleSize);
			SceneRoot.BoxTypeSlider.onValueChanged.AddListener(SetBoxType);
			SceneRoot.CharacterCardsSlider.onValueChanged.AddListener(SetCharacterCardsCount);
			SceneRoot.SeasonalRewardsToggle.onValueChanged.AddListener(SetSeasonalDrops);

			// These calls go through the same handlers the controls use, so labels and services
			// start consistent; sample position 0 means 1000 iterations.
			SetBoxType(1);
			SetCharacterCardsCount(1);
			SetSampleSize(0);
			SetSeasonalDrops(true);
		}

		private void SetSeasonalDrops(bool dropItems)
		{
			SimulatorSeasonalStateService.DropStarboxItems = dropItems;
		}

		private void SetCharacterCardsCount(float count)
		{
			// The slider value is truncated, e.g. 2.7 gives a cap of 2.
			SimulatorPhotobookStateService.MaximumDroppingCards = (int)count;
			SceneRoot.CharacterCardsLabel.text = $"Max. character cards {(int)count}";
		}

		private void SetBoxType(float value)
		{
			// The cast uses the enum's underlying integer, so 1 selects the member whose value is
			// 1; values outside the defined members give an unnamed BoxType.
			boxType = (BoxType)(int)value;
			SceneRoot.BoxTypeLabel.text = $"Box type {boxType.ToString()}";
		}

		private void SetSampleSize(float position)
		{
			// Positions 0 to 3 map to 1000 through 1000000 iterations; any other position leaves
			// iterations unchanged but still refreshes the label.
			switch ((int)position)
			{
				case 0:
					iterations = 1000;
					break;
				case 1:
					iterations = 10000;
					break;
				case 2:
					iterations = 100000;
					break;
				case 3:
					iterations = 1000000;
					break;
			}
			SceneRoot.SampleSizeLabel.text = $"Sample size: {iterations}";
		}

		private void Close()
		{
			RemoveListeners();
			if (simulation != null)
			{
				simulation.Cancel();
				simulation.SafeDispose();
			}
			SceneRoot.SampleSizeSlider.onValueChanged.RemoveAllListeners();
			SceneRoot.BoxTypeSlider.onValueChanged.RemoveAllListeners();
			SceneRoot.CharacterCardsSlider.onValueChanged.RemoveAllListeners();
			SceneRoot.SeasonalRewardsToggle.onValueChanged.RemoveAllListeners();
			SceneRoot.gameObject.SetActive(false);
			BlurController.Unblur();
		}

		private void StartSimulation()
		{
			SceneRoot.ConfigurePanel.SetActive(false);
			SceneRoot.ProgressPanel.SetActive(true);
			simulation = Simulate().StartAndCatch();
		}

		private IEnumerator<double> Simulate()
		{
			// Clears the counters so that a repeated run does not add to the previous results.
			ResetSimulation();
			for (int iterationCount = 0; iterationCount < iterations; iterationCount++)
			{
				// Each iteration builds a fresh command; its continuation tallies each card, then
				// tallies the box as a whole.
				Alsanor.Coroutines.Coroutines.StartAndAwait(CreateSimulationCommand().Execute().ContinueWith(rs =>
				{
					var len = rs.Length;
					for (var i = 0; i < len; i++)
					{
						CountReward(rs[i]);
						CountRarity(rs[i]);
					}
					CountPerBox(rs);
				}));

				// Progress is yielded on iterations 0, 500, 1000 and so on. With 1000 iterations
				// it is yielded at 0 and 0.5 only, so the bar never reaches 1.
				if (iterationCount % 500 == 0)
				{
					double progress = (double)iterationCount / iterations;
					yield return progress;
					Log.Debug("progress: " + progress * 100.0d + "%");
					SceneRoot.ProgressBar.fillAmount = (float)progress;
				}
			}
			PrintResult();
		}

		/// <summary>
		/// Reads only the first three cards, so each result needs at least three. Cards with ids a,
		/// a, b add one box to a and one to b.
		/// </summary>
		private void CountPerBox(StarBoxCard[] cards)
		{
			var drops = new List<string>();
			for (int index = 0; index < 3; index++)
			{
				var dropId = GetDropId(cards[index]);
				if (drops.Contains(dropId))
				{
					continue;
				}
				perBoxRewardsCounters[dropId] =
					perBoxRewardsCounters.GetValueOrDefault(dropId) + 1;
				drops.Add(dropId);
			}
		}

		private SimulateConsumeStarBoxCommand CreateSimulationCommand()
		{
			// The services are assigned after injection, so the simulator versions the UI controls
			// replace whatever injection supplied.
			var command = InjectionService.Inject(new SimulateConsumeStarBoxCommand(boxType));
			command.SeasonalStateService = this.SimulatorSeasonalStateService;
			command.StarBoxStateService = this.SimulatorStarBoxStateService;
			command.PhotobookStateService = this.SimulatorPhotobookStateService;
			return command;
		}

		private void ResetSimulation()
		{
			rewardCounters.Clear();
			rarityCounters.Clear();
			perBoxRewardsCounters.Clear();
		}

		private void CountRarity(StarBoxCard rewardCard)
		{
			var rarity = rewardCard.Rarity.ToString();
			rarityCounters[rarity] = rarityCounters.GetValueOrDefault(rarity) + 1;
		}

		private void CountReward(StarBoxCard rewardCard)
		{
			var dropId = GetDropId(rewardCard);
			rewardCounters[dropId] = rewardCounters.GetValueOrDefault(dropId) + 1;
		}

		/// <summary>
		/// Builds the key used by all counters. Materials group by lower-cased material rarity,
		/// currency and energy by id plus amount, and every character card shares one key.
		/// Consumables use the controller id, and the other listed types use the config id. Any
		/// unlisted RewardType throws.
		/// </summary>
		private string GetDropId(StarBoxCard rewardCard)
		{
			switch (rewardCard.RewardController.Config.Type)
			{
				case RewardType.Material:
					return GetMaterialId(rewardCard);
				case RewardType.Currency:
					return GetAmountableId(rewardCard);
				case RewardType.Energy:
					return GetAmountableId(rewardCard);
				case RewardType.Charactercard:
					return GetCharacteId(rewardCard);

				case RewardType.Invalid:
				case RewardType.Energyrefill:
				case RewardType.Iso:
				case RewardType.Next:
				case RewardType.Starbox:
					return GetGenericId(rewardCard);

				case RewardType.Consumable:
					return GetConsumableId(rewardCard);
			}
			throw new System.ArgumentOutOfRangeException();
		}

		private string GetGenericId(StarBoxCard rewardCard)
		{
			return rewardCard.RewardController.Config.Id;
		}

		private string GetConsumableId(StarBoxCard rewardCard)
		{
			return rewardCard.RewardController.Id;
		}

		private string GetCharacteId(StarBoxCard rewardCard)
		{
			return "character";
		}

		private string GetAmountableId(StarBoxCard rewardCard)
		{
			// For example, id coins with amount 50 gives "coins 50", so different amounts are
			// tallied apart.
			return $"{rewardCard.RewardController.Id} {rewardCard.RewardController.Amount.ToString()}";
		}

		private string GetMaterialId(StarBoxCard rewardCard)
		{
			return rewardCard.RewardController.Config.GetMaterialRarity().ToString().ToLower();
		}

		private void PrintResult()
		{
			SceneRoot.ProgressPanel.SetActive(false);
			SceneRoot.ResultPanel.SetActive(true);
			var rewardsListSorted = perBoxRewardsCounters.ToList();
			rewardsListSorted.Sort((a, b) => b.Value.CompareTo(a.Value));
			var raritiesListSorted = rarityCounters.ToList();
			raritiesListSorted.Sort((a, b) => b.Value.CompareTo(a.Value));

			var logString = $"Simulation results ({iterations} {boxType.ToString()}):\n____________________________\n";
			var csv = "Reward;Odds\n";
			foreach (var reward in rewardsListSorted)
			{
				// Boxes containing the drop divided by boxes opened, e.g. 250 of 1000 gives 0.25,
				// printed as 25% with odds 1:3.
				var probability = (double) perBoxRewardsCounters[reward.Key] / iterations;
				logString += $"{reward.Key} was in {perBoxRewardsCounters[reward.Key]} boxes. Probability = {probability * 100.0d:0.##}% Odds = {GetOdds(probability)}\n";
				csv += $"{reward.Key};{System.Math.Ceiling(GetLosingChange(probability)):0}\n";
			}
			logString += "\nRarities:\n____________________________\n";
			foreach (var rarity in raritiesListSorted)
			{
				// Cards of this rarity divided by all cards at three per box, e.g. 600 over 1000
				// boxes gives 20%.
				logString += $"{rarity.Key}: {string.Format("{0:0.##}", rarity.Value / (iterations * 3.0d) * 100.0d)}%\n";
			}
			Log.Debug(logString);
			Log.Debug(csv);
			SceneRoot.ResultLabel.text = logString;
		}

		private string GetOdds(double probability)
		{
			var losingChange = GetLosingChange(probability);
			return $"1:{losingChange:0.#}";
		}

		private double GetLosingChange(double probability)
		{
			// Odds against, (1 - p) / p, e.g. 0.2 gives 4. Only drop ids already counted reach
			// here, so p is above zero.
			return (1.0d / probability) - 1.0d;
		}
	}
}
