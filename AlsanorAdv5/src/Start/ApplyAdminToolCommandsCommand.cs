/*
 * Applies pending admin-tool commands during bootstrap and yields the next BootstrapState. Execute
 * loads the commands, ExecuteCommands runs each uncompleted one against the game state and reports
 * them back, and ContinueOrReload saves and chooses between continuing and a hard reload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.UnityFramework.AdminTool;

namespace Alsanor.Adv5.Start
{
	public class ApplyAdminToolCommandsCommand : IResultCommandAsync<BootstrapState>
	{
		[Inject] public IAdminToolService AdminToolService { private get; set; }
		[Inject] public IGameStateService GameStateService { private get; set; }
		[Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

		public IEnumerator<BootstrapState> Execute()
		{
			ErrorAnalyticsService.AddBreadcrumb("apply admin tool commands");
			return AdminToolService.LoadCommands().ContinueWith(commands => ExecuteCommands(commands));
		}

		private IEnumerator<BootstrapState> ExecuteCommands(List<AdminToolCommand> commands)
		{
			var success = true;
			var hasExecuted = false;
			foreach (var c in commands)
			{
				// A CompletedAt of DateTime.MinValue marks a command as not yet completed; only
				// those run.
				if (c.CompletedAt == DateTime.MinValue)
				{
					hasExecuted = true;
					GameStateService.ManipulateGameState(c.Execute);
					if (!c.Success)
					{
						success = false;
					}
				}
			}

			// One failure marks every pending command unsuccessful, even those that succeeded, so
			// the batch is reported as a whole.
			if (!success)
			{
				foreach (var c in commands)
				{
					if (c.CompletedAt == DateTime.MinValue)
					{
						c.Success = false;
					}
				}
			}

			if (hasExecuted)
			{
				return AdminToolService.CompleteCommands(commands).ContinueWith(() => ContinueOrReload(success));
			}

			// With nothing pending, an empty list included, nothing is reported and bootstrap
			// simply continues.
			return Coroutines.Coroutines.Yield(BootstrapState.ContinueExecution);
		}

		private IEnumerator<BootstrapState> ContinueOrReload(bool success)
		{
			if (success)
			{
				// After success the state is force-saved first; a CleanAssetCache pref equal to 1
				// turns the result into a hard reload.
				var reload = PlayerPrefs.GetInt(PlayerPrefsConstants.CleanAssetCache) == 1;
				var state = reload ? BootstrapState.PendingHardReload : BootstrapState.ContinueExecution;
				return GameStateService.ForceSaveGameState().Await().ContinueWith(() => state);
			}

			return Coroutines.Coroutines.Yield(BootstrapState.PendingHardReload);
		}
	}
}
