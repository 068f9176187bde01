/*
 * Passes a sprite library given at construction to the injected sprite library service, recording
 * an error-analytics breadcrumb first.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
public class InitSpriteLibraryCommand : ICommand {

	/// <summary>
	/// Set once in the constructor and handed unchanged to SpriteLibraryService.Init.
	/// </summary>
	private readonly SpriteLibrary spriteLibrary;

	public InitSpriteLibraryCommand(SpriteLibrary spriteLibrary)
	{
		this.spriteLibrary = spriteLibrary;
	}

	[Inject]
	public SpriteLibraryService SpriteLibraryService { private get; set; }

	[Inject]
	public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }
	
	public void Execute()
	{
		ErrorAnalyticsService.AddBreadcrumb("init SpriteLibraryService");
		SpriteLibraryService.Init(spriteLibrary);
	}
}
}
