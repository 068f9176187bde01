using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// The dialogue's own root among a scene's sub-scenes: it brings the dialogue's scene and UI
    /// with it, so a scene that lists it can play dialogues.
    /// </summary>
    public class DialogueRoot : SceneRoot<DialogueRoot, DialogueController>
    {
    }
}
