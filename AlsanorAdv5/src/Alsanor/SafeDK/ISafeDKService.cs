/*
 * Contract that exposes a single user id string.
 */
namespace Alsanor.SafeDK
{
    public interface ISafeDKService
    {
		string GetUserId();
    }
}
