/*
 * Starts pub/sub when the feature switch allows it or the app runs in the CI environment, then
 * injects and runs the command that reports the user. Otherwise it does nothing.
 */
namespace Alsanor.Adv5.Start
{
    using Core;
    using Services;

    public class InitPubSubCommand : ICommand
    {
        [Inject] public PubSubService PubSubService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

        public InitPubSubCommand()
        { }

        public void Execute()
        {
            if (FeatureSwitchesConfigService.IsPubSubEnabled() || AppEnvironment.GetCurrent() == AppEnvironment.CI)
            {
                PubSubService.Init();
                InjectionService
                    .Inject(new InitPubSubReportUserCommand())
                    .Execute();
            }
        }
    }
}
