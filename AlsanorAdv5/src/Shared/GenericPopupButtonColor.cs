/*
 * Three button colours for the generic popup: Green, Blue and Red.
 */
namespace Alsanor.Adv5.Shared
{
	public enum GenericPopupButtonColor
	{
		Green,
		Blue,
		Red
	}
}
