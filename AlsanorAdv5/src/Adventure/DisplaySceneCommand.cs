/*
 * Command that starts a stored scene component by calling its Begin method when executed.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class DisplaySceneCommand : ICommand
    {
        readonly SceneComponent scene;

        public DisplaySceneCommand(SceneComponent scene)
        {
            this.scene = scene;
        }

        public void Execute()
        {
            this.scene.Begin();
        }
    }
}
