using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// Plays the dialogue whose lines the dialogue session holds (a subclass sets the session up
    /// before it runs this): the dialogue shows, DialogueReady runs once it is on screen, and the
    /// command ends when the last line is done and the dialogue is hidden again.
    /// </summary>
    public class ShowDialogueSceneCommand : ICommandAsync
    {
        [Inject]
        public DialogueSession DialogueSession { protected get; set; }

        [Inject]
        public InjectionService InjectionService { protected get; set; }

        public virtual IEnumerator Execute()
        {
            var sequence = InjectionService.Inject(new BeginDialogueSequenceCommand()).Execute();
            DialogueReady();
            return sequence.ContinueWith(() => InjectionService.Inject(new HideDialogueSceneCommand()).Execute());
        }

        /// <summary>
        /// Runs as the dialogue's first line shows.
        /// </summary>
        protected virtual void DialogueReady()
        {
        }
    }
}
