/*
 * Command that initialises the Firebase service, writing a debug line through its own logger
 * instead of adding an error analytics breadcrumb.
 */
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitFirebaseServiceCommand : ICommand
    {
        private readonly Log Log = Log.Logger<InitFirebaseServiceCommand>();

        [Inject] public IFirebaseService FirebaseService { private get; set; }

        public void Execute()
        {
            Log.Debug("init firebase service");
            FirebaseService.Init();
        }
    }
}
