/*
 * Picks the dialogue background. When the scene controller supplies a sprite, it becomes the only
 * custom dialogue background and an empty coroutine is returned. Otherwise the scene-blur
 * command's enumerator is returned instead.
 */
using System.Collections;
using Alsanor.Adv5.Core;

public class SetupAdventureDialogueBackgroundCommand : ICommandAsync
{
    [Inject]
    public InjectionService InjectionService { private get; set; }

    [Inject]
    public Alsanor.Adv5.Adventure.AdventureSceneController AdventureSceneController { private get; set; }

    public SetupAdventureDialogueBackgroundCommand()
    {
    }

    public IEnumerator Execute()
    {
        var sprite = this.AdventureSceneController.GetDialogueBackground();
        if (sprite != null)
        {
            InjectionService.Inject(new Alsanor.Adv5.Dialogues.SetDialogueCustomBackgroundsCommand(new UnityEngine.Sprite[] { sprite})).Execute();
            return Alsanor.Coroutines.Coroutines.Empty();
        }
        return InjectionService.Inject(new Alsanor.Adv5.Adventure.BlurSceneAfterSceneFinished()).Execute();
    }
}
