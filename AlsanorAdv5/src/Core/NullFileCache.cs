/*
 * An IFileCache that stores nothing: Cache returns false and Read returns None for any input.
 */
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Core {
	public class NullFileCache : IFileCache
	{
		public bool Cache(string file, string contents)
		{
			return false;
		}
		public OptionalResult<string> Read(string file, string md5Hash="")
		{
			return OptionalResult<string>.None;
		}
	}
}
