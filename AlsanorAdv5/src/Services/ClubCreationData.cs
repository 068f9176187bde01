/*
 * Input for creating a club; strings start empty and metadata starts new, never null.
 */
namespace Alsanor.Adv5.Services
{
	public class ClubCreationData
	{
		public string Name = string.Empty;
		public string Description = string.Empty;
		public string Status = string.Empty;
		public ClubDetailMetadata Metadata = new ClubDetailMetadata ();
	}
}
