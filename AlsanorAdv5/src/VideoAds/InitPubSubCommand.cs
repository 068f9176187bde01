/*
 * Starts pub/sub only when its feature switch is on, then runs the test command if the test switch
 * is also on. The report-user command runs in either case, and each command is built fresh and
 * injected before it executes.
 */
namespace Alsanor.Adv5.VideoAds
{
	using Services;
	using Core;

	public class InitPubSubCommand : ICommand
	{
		[Inject]
		public PubSubService PubSubService { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

		public void Execute()
		{
			if (this.FeatureSwitchesConfigService.IsPubSubEnabled())
			{
				this.PubSubService.Init();
				if (this.FeatureSwitchesConfigService.IsPubSubTestEnabled())
				{
					this.InjectionService.Inject(new InitPubSubTestCommand()).Execute();
				}

				this.InjectionService.Inject(new InitPubSubReportUserCommand()).Execute();
			}
		}
	}
}
