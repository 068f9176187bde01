/*
 * Starts the injected LoadingController's hide sequence without waiting for it to finish.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Loading
{
    public class HideLoadingScreenCommand : ICommand
    {
        [Inject]
        public LoadingController LoadingController { get; set; }

        public void Execute()
        {
            LoadingController.Hide()
                .StartAndCatch();
        }
    }
}
