/*
 * Command that stores a scene component and calls its Complete method when executed.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class CompleteSceneCommand : ICommand
    {
        readonly SceneComponent scene;

        public CompleteSceneCommand(SceneComponent scene)
        {
            this.scene = scene;
        }

        public void Execute()
        {
            this.scene.Complete();
        }
    }
}
