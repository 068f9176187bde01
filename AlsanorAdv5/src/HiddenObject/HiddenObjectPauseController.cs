/*
 * Handles the hidden-object pause menu buttons: resume also runs a gameplay-resume command, and
 * quit logs the scene id and reports the round as quit.
 */
using strange.extensions.injector.api;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.HiddenObject
{
	public class HiddenObjectPauseController : PauseController<HiddenObjectPauseController, HiddenObjectPauseRoot>
	{
		[Inject]
		public HiddenObjectSession HiddenObjectSession { private get; set; }

		protected override void OnResumeButton()
		{
			base.OnResumeButton();
			// Inject fills the command's dependencies before Execute, and it runs after the base
			// resume handling.
			InjectionService.Inject<ResumeHiddenObjectGameplayCommand>( new ResumeHiddenObjectGameplayCommand()).Execute();
		}

		protected override void OnQuitButton()
		{
			ErrorAnalyticsService.AddBreadcrumb( string.Format( "quit scene: {0}", HiddenObjectSession.Scene.Id ) );
			base.OnQuitButton();

			SendTracking();
		}

		private void SendTracking()
		{
			HiddenObjectSession.SendRoundEndTracking( SceneOutcome.Quit );
		}
	}
}
