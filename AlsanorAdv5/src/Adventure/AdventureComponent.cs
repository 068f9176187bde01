using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// One step of an adventure scene as built from its node graph. Begin makes the step live and
    /// runs the commands that go with it; Complete finishes it and runs the commands that lead to
    /// the next steps. OnBegin and OnComplete let other components follow this one.
    /// </summary>
    public class AdventureComponent
    {
        private readonly List<ICommand> beginCommands = new List<ICommand>();
        private readonly List<ICommand> completeCommands = new List<ICommand>();

        public Action<AdventureComponent> OnBegin = delegate { };
        public Action<AdventureComponent> OnComplete = delegate { };

        public bool IsActive { get; private set; }

        public bool IsCompleted { get; private set; }

        public void AddBeginCommand(ICommand command)
        {
            beginCommands.Add(command);
        }

        public void AddCompleteCommand(ICommand command)
        {
            completeCommands.Add(command);
        }

        public virtual void Begin()
        {
            IsActive = true;
            IsCompleted = false;
            ExecuteAll(beginCommands);
            if (OnBegin != null)
            {
                OnBegin(this);
            }
        }

        /// <summary>
        /// The listeners hear of the completion before the follow-up commands begin the next steps.
        /// </summary>
        public virtual void Complete()
        {
            IsActive = false;
            IsCompleted = true;
            if (OnComplete != null)
            {
                OnComplete(this);
            }
            ExecuteAll(completeCommands);
        }

        /// <summary>
        /// A copy is run, so a command may add further commands without disturbing this pass.
        /// </summary>
        private static void ExecuteAll(List<ICommand> commands)
        {
            foreach (var command in commands.ToArray())
            {
                command.Execute();
            }
        }
    }
}
