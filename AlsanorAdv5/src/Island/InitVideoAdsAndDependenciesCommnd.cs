/*
 * Starts the video ads service and then, as one chained coroutine, waits, initialises the Soomla
 * service and runs video ad preloading; each command is passed through InjectionService before it
 * executes so its injected properties are set.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Logging;
using Alsanor.Adv5.Start;
using Alsanor.Adv5.VideoAds;

namespace Alsanor.Adv5.Island
{
    using Coroutines = Alsanor.Coroutines.Coroutines;

    public class InitVideoAdsAndDependenciesCommnd : ICommand
    {
        [Inject]
        public IVideoAdsService       VideoAdsService { private get; set; }

        [Inject]
        public InjectionService                InjectionService { private get; set; }

        public void Execute()
        {
            // The wait is taken once and yielded between the video ads init and the Soomla step.
            var wait = AwaitConstants.WaitTenthSecond;
            // Any exception from the chain is caught and logged as a warning with its message
            // instead of propagating to the caller.
            Coroutines.Catch(Coroutines.Start(VideoAdsService.Init()
                .ContinueWith(() => wait)
                .ContinueWith(() =>
                {
                    InjectionService.Inject(new InitSoomlaServiceCommand()).Execute();
                })
                .ContinueWith(() =>
                {
                    var preloadCommand = InjectionService.Inject(new PreloadVideoAdsCommand());
                    preloadCommand.Execute();
                }))
                , (e) => Log.Warn("Failed to load video ads service and dependencies : " + e.Message));

        }
    }
}
