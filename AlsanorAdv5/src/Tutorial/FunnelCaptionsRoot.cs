/*
 * Scene root for the funnel captions scene, paired with its controller type, that names the
 * dialogue UI as its sub-scene.
 */
namespace Alsanor.Adv5.Tutorial
{
    using System;
    using Alsanor.Adv5.Core;
    using Alsanor.Adv5.Dialogues;

    public class FunnelCaptionsRoot : SceneRoot<FunnelCaptionsRoot, FunnelCaptionsController>
    {
        public override Type[] GetSubScenes()
        {
            // The dialogue UI root is the only sub-scene type listed.
            return new[] {typeof(DialogueUIRoot)};
        }
        
        /// <summary>
        /// One caption panel each for the ship, picture and locket captions.
        /// </summary>
        public CaptionPanelView CaptionPanelShip;
        public CaptionPanelView CaptionPanelPicture;
        public CaptionPanelView CaptionPanelLocket;
    }
}
