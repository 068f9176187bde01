using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// Moves the first-time funnel to the given step and saves it; an empty step ends the funnel.
	/// Callers that grant something together with the step run it inside their own Save, so both
	/// are written together.
	/// </summary>
	public class UpdateTutorialStepCommand : ICommand
	{
		[Inject] public TutorialStateService TutorialStateService { private get; set; }

		[Inject] public IGameStateService GameStateService { private get; set; }

		private readonly string step;

		public UpdateTutorialStepCommand(string step)
		{
			this.step = step;
		}

		public void Execute()
		{
			GameStateService.Save(() => TutorialStateService.SetCurrentStep(step));
		}
	}
}
