/*
 * Admin tool commands that change player and scene state. The mailbox command sets the profile's
 * JuneName to its APGName and resets name-change usage before running the base mailbox behaviour.
 * The A/B command reverts test groups and then runs a hard reload. The abstract scene command
 * gives subclasses a helper that adds mastery through SceneStateService and recomputes clues.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsanor.UnityFramework.AdminTool;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HardReload;
using Alsanor.Coroutines;
using Alsanor.Utils;
using Log = NLog.Logger;

namespace Alsanor.Adv5.Services
{
	public class ResetJuneNameMailboxAdminCommand : MailboxMessageCommand
	{
		[JsonIgnore]
		[Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }
		[JsonIgnore]
		[Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
		protected override void DoExecute()
		{
			PlayerProfileStateService.State.JuneName = PlayerProfileStateService.State.APGName;
			// Puts the used count one below the configured free allowance; with 3 free changes the
			// count becomes 2.
			PlayerProfileStateService.State.NameChangesUsed = ConstantsConfigService.PlayerProfileConstantsConfig.FreeNameChanges - 1;
			base.DoExecute();
		}

		protected override MailboxMessageState CreateMailboxMessageState() => new MailboxMessageState()
		{
			CreatedDate = Scheduler.UtcNow,
			Name = Name,
		};
	}

	public class RevertABGroupsAdminCommand : AdminToolCommand
	{
		[JsonIgnore]
		[Inject]
		public IConfigService ConfigService { private get; set; }
		[JsonIgnore]
		[Inject] public InjectionService InjectionService { private get; set; }

		protected override void DoExecute()
		{
			Log.Info("Apply command {0} : {1}", Name, Uuid);
			ConfigService.RevertABTestGroups();
			// The reload runs only after the revert. It is injected first so its Inject properties
			// are set before Execute.
			InjectionService.Inject(new HardReloadCommand()).Execute();
		}
	}

	public abstract class SceneStateAdminCommand : AdminToolCommand
	{
		protected SceneStateAdminCommand() {}
		[JsonIgnore]
		[Inject]
		public SceneStateService SceneStateService { get; set; }

		protected void UnlockStarsAndClues(SceneState scene, int stars, bool findClueForReachedStar)
		{
			long mastery = 0;
			// Sums Mastery for each star from the current count up to the capped target. With
			// Stars 1, target 3 and Mastery [10,20,30], this adds 20+30=50. A target at or below
			// the current count adds nothing.
			for (int i = scene.Stars; i < UnityEngine.Mathf.Min(stars, SceneConstants.MaxStarsPerScene); i++)
			{
				mastery += scene.Config.Mastery[i];
			}
			mastery -= scene.MasteryToNextStar;
			SceneStateService.FinishHiddenObjectScene(scene, mastery, false, 0, false);
			// Counts the clue thresholds met by the scene's star count, or by one star fewer when
			// findClueForReachedStar is false.
			scene.Clues =
				SceneConstants.StarThresholdsForClues.Count(
					t => (findClueForReachedStar ? scene.Stars : scene.Stars - 1) >= t);
		}
	}
}
