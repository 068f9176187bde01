/*
 * Contract for a payload string paired with an integer format version.
 */
namespace Alsanor.Core.Data
{
	public interface ISbsData
	{
		string Data { get; set; }
		int FormatVersion { get; set; }
	}
}
