/*
 * Command that takes the global error handler singleton, fills its dependencies through the
 * injector, then initialises it.
 */
using strange.extensions.injector.api;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitGlobalErrorHandlerCommand : ICommand
    {
        [Inject] public IInjector Injector { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        public void Execute()
        {
            ErrorAnalyticsService.AddBreadcrumb("init global error handler");
            var globalErrorHandler = GlobalErrorHandler.Instance;
            // Injection has to come before Init, so that the handler's injected members are
            // already set when Init runs.
            Injector.Inject(globalErrorHandler);
            globalErrorHandler.Init();
        }
    }
}
