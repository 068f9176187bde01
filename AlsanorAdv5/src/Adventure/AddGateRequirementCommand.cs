using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// A step that leads into a gate is done: the gate counts it, and passes on once every step
    /// leading into it is done.
    /// </summary>
    public class AddGateRequirementCommand : ICommand
    {
        readonly GateComponent gate;
        readonly AdventureComponent requirement;

        public AddGateRequirementCommand(GateComponent gate, AdventureComponent requirement)
        {
            this.gate = gate;
            this.requirement = requirement;
        }

        public void Execute()
        {
            if (!gate.IsCompleted)
            {
                gate.AddRequiredComponent(requirement);
            }
        }
    }
}
