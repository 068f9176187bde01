/*
 * Admin tool command that copies the player's APGName into JuneName and sets NameChangesUsed to
 * one below the configured FreeNameChanges, using two injected services.
 */
namespace Alsanor.Adv5.Services
{
	using Newtonsoft.Json;
	using Alsanor.Adv5.Core;
	using Alsanor.UnityFramework.AdminTool;

	public class ResetJuneNameAdminCommand : AdminToolCommand
	{
		public ResetJuneNameAdminCommand()
		{
		}

		[Inject]
		[JsonIgnore]
		public PlayerProfileStateService PlayerProfileStateService { private get; set; }

		[Inject]
		[JsonIgnore]
		public ConstantsConfigService ConstantsConfigService { private get; set; }

		protected override void DoExecute()
		{
			this.PlayerProfileStateService.State.JuneName = this.PlayerProfileStateService.State.APGName;
			// For example, a FreeNameChanges of 3 stores 2.
			this.PlayerProfileStateService.State.NameChangesUsed = this.ConstantsConfigService.PlayerProfileConstantsConfig.FreeNameChanges - 1;
		}
	}
}
