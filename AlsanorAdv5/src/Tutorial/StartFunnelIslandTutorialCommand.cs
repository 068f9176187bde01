using System.Collections;
using System.Linq;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The funnel's part on the island, where the first round's island button leads a new player:
	/// the island prepared for the funnel (its UI swapped for the funnel's), the shop button lit and
	/// awaited, the shop opened on the garden chairs, their card awaited and the chairs bought into
	/// placement on their fixed spot, the placement's confirmation awaited and the chairs placed;
	/// the step moves on to finishing the chairs, the screen closes onto the funnel's transition
	/// while the camera goes to the chairs, and the funnel's dialogue opens it again. Once the
	/// chairs are finished the step moves on to the tutorial season and the island's own UI comes
	/// back (the funnel's spotlight and speech bubble go). Ends at once outside these two steps; a player who left while the chairs were being
	/// finished goes on from there.
	/// </summary>
	public class StartFunnelIslandTutorialCommand : ICommandAsync
	{
		private readonly NLog.Log Log = NLog.Log.Logger<StartFunnelIslandTutorialCommand>();

		[Inject] public TutorialStateService TutorialStateService { private get; set; }
		[Inject] public IsoItemStateService IsoItemStateService { private get; set; }
		[Inject] public InjectionService InjectionService { private get; set; }
		[Inject] public SceneLoader SceneLoader { private get; set; }
		[Inject] public HudController HudController { private get; set; }

		public IEnumerator Execute()
		{
			var step = TutorialStateService.GetCurrentStep();
			if (step == FunnelConstants.PlaceChairsOnIslandStep)
			{
				return PlaceChairs().ContinueWith(() => FinishChairs());
			}

			return step == FunnelConstants.FinishChairsOnIslandStep ? FinishChairs() : Coroutines.Coroutines.Empty();
		}

		private IEnumerator PlaceChairs()
		{
			// The funnel's dialogue plays without its texts rather than keeping the player here.
			return InjectionService.Inject(new PreloadFunnelDialoguesCommand()).Execute()
				.Catch(exception => Log.Warn("The funnel's dialogues could not be loaded: " + exception.Message))
				.ContinueWith(() => InjectionService.Inject(new PrepareIslandForFunnelCommand()).Execute())
				.ContinueWith(() => Run(new HighlightShopButtonCommand()))
				.ContinueWith(() => InjectionService.Inject(new AwaitShopButtonTouchCommand()).Execute())
				.ContinueWith(() => Run(new FadeOutShopButtonCommand()))
				.ContinueWith(() => InjectionService.Inject(new ShowFunnelShopCommand(FunnelConstants.GardenChairsId)).Execute())
				.ContinueWith(() => InjectionService.Inject(new AwaitShopCardTouchCommand()).Execute())
				.ContinueWith(() =>
				{
					Run(new BuyGardenChairsCommand());
					Run(new CustomiseTutorialContextMenuCommand());
				})
				.ContinueWith(() => InjectionService.Inject(new AwaitGardenChairPlacementTouchCommand()).Execute())
				.ContinueWith(() =>
				{
					Run(new PlaceGardenChairsCommand());
					Run(new RevertTutorialCustomisationCommand());
					Run(new UpdateTutorialStepCommand(FunnelConstants.FinishChairsOnIslandStep));
					// The dialogue takes the next taps.
					Run(new UnblockTouchCommand());
				})
				.ContinueWith(() => SceneLoader.Load<FunnelIslandTransitionController>(typeof(FunnelIslandTransitionRoot), LoadSceneMode.Additive, false, true))
				.ContinueWith((FunnelIslandTransitionController transition) => transition.Display())
				.ContinueWith(() => Run(new LookAtChairsCommand()))
				.ContinueWith(() => InjectionService.Inject(new ShowFunnelDialogueCommand()).Execute());
		}

		private IEnumerator FinishChairs()
		{
			return AwaitChairsFinished().ContinueWith(() =>
			{
				Run(new UpdateTutorialStepCommand(FunnelConstants.UnlockSeasonStep));
				Run(new RestoreIslandUIButtonsCommand());
				HudController.Display(HudGroupType.Island);
				SceneLoader.Unload(typeof(SpotlightRoot));
				SceneLoader.Unload(typeof(SpeechBubbleRoot));
			});
		}

		/// <summary>
		/// Until the garden chairs stand finished (their construction done) on the island.
		/// </summary>
		private IEnumerator AwaitChairsFinished()
		{
			while (!IsoItemStateService.CurrentIsoItems.FindWithConfigId(FunnelConstants.GardenChairsId).Any(chairs => chairs.Level > 0))
			{
				yield return null;
			}
		}

		private void Run(ICommand command)
		{
			InjectionService.Inject(command).Execute();
		}
	}
}
