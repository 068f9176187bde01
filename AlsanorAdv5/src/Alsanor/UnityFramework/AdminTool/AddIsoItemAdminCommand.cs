/*
 * Puts one storable iso item, looked up by the JSON "id", straight into the player's storage inbox
 * and then tracks the store action. The injected services supply the config lookup, the season
 * check, storage and injection. DoExecute throws on an unknown or non-storable id, and the base
 * Execute turns that into Success = false.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.UnityFramework.AdminTool
{
	public class AddIsoItemAdminCommand : AdminToolCommand
	{
		[JsonProperty("id")] string isoItemId;

		[Inject]
		[JsonIgnore]
		public StorageStateService StorageStateService { private get; set; }

		[Inject]
		[JsonIgnore]
		public IsoItemConfigService IsoItemConfigService { private get; set; }

		[Inject]
		[JsonIgnore]
		public SeasonalStateService SeasonalStateService { private get; set; }

		[Inject]
		[JsonIgnore]
		public InjectionService InjectionService  { private get; set; }

		protected override void DoExecute()
		{
			Log.Info("Apply command {0} : {1}", Name, Uuid);

			var config = IsoItemConfigService.GetConfig(isoItemId);
			if (config.HasNothing || config.Value.IsStorable() == false)
				throw new System.Exception($"No iso item of type 'decoration' found for id '{isoItemId}'.");

			// Items from the current active season go to the seasonal inbox bucket and all others
			// go to the regular inbox. One unit is added per execution.
			if (SeasonalStateService.IsFromCurrentActiveSeason(config.Value.Id))
				StorageStateService.Add(config.Value, 1, true, StorageStateService.BucketType.InboxSeasonal);
			else
				StorageStateService.Add(config.Value, 1, true, StorageStateService.BucketType.Inbox);

			InjectionService.Inject(new TrackStoreIsoItemCommand(config.Value, "none", "by_admin_command")).Execute();
		}
	}
}
