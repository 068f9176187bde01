/*
 * Holds the UI camera passed to Init; UICamera stays null until Init has run.
 */
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class UICameraService
    {
        private Camera uiCamera;

        public UICameraService()
        {
        }

        public Camera UICamera => uiCamera;
    
        public void Init(Camera Camera)
        {
            uiCamera = Camera;
            Assert.That(uiCamera != null, "UI Camera could not be found!");

            // In the CI environment only, attaches the Ctrl+H render toggle; the
            // existing-component check stops repeated Init calls from adding a second copy.
            if (AppEnvironment.GetCurrent() == AppEnvironment.CI && uiCamera.gameObject.GetComponent<DebugToggleUICameraRendering>() == null)
            {
                uiCamera.gameObject.AddComponent<DebugToggleUICameraRendering>();
            }
        }     
    }
}
