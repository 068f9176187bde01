using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine;

namespace Alsanor.Adv5.Start
{
    /// <summary>
    /// Keeps the start scene's UI camera across scenes (until a hard reload, which opens the start
    /// scene with its camera again) and hands it to the UICameraService, which
    /// every scene's canvas renders with.
    /// </summary>
    public class InitUICameraCommand : ICommand
    {
        private readonly Camera uiCamera;

        [Inject] public UICameraService UICameraService { private get; set; }

        public InitUICameraCommand(Camera uiCamera)
        {
            this.uiCamera = uiCamera;
        }

        public void Execute()
        {
            uiCamera.gameObject.AddComponent<DontDestroyOnLoad>();
            UICameraService.Init(uiCamera);
        }
    }
}
