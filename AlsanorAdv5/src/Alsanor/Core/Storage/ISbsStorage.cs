/*
 * Named storage: Load returns SbsRichData for a name, Save takes either raw contents with a format
 * version or a ready SbsRichData, and Exists and Delete act on the same names.
 */
using System.Security.Cryptography;
using Alsanor.Core.Data;
using Alsanor.UnityFramework;

namespace Alsanor.Core.Storage
{
	public interface ISbsStorage
	{
		SbsRichData Load( string name );
		void Save( string name, string contents, int format_version );
		void Save( string name, SbsRichData data );
		void Delete( string name );
		bool Exists( string name );
	}
}
