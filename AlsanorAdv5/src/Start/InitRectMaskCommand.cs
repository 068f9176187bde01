/*
 * Command that turns on the global UNITY_UI_CLIP_RECT shader keyword via Unity's
 * Shader.EnableKeyword.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Start
{
    public class InitRectMaskCommand : ICommand
    {
        public void Execute()
        {
            Shader.EnableKeyword("UNITY_UI_CLIP_RECT");
        }
    }
}
