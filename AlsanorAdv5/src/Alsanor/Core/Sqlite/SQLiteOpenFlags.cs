using System;

namespace Alsanor.Core.Sqlite
{
	[Flags]
	public enum SQLiteOpenFlags
	{
		ReadOnly          = 0x00000001, /* Ok for sqlite3_open_v2() */
		ReadWrite         = 0x00000002, /* Ok for sqlite3_open_v2() */
		Create            = 0x00000004, /* Ok for sqlite3_open_v2() */
        NoMutex           = 0x00008000, /* Ok for sqlite3_open_v2() */
        FullMutex         = 0x00010000, /* Ok for sqlite3_open_v2() */
        SharedCache       = 0x00020000, /* Ok for sqlite3_open_v2() */
        PrivateCache      = 0x00040000, /* Ok for sqlite3_open_v2() */
        /// <summary>
        /// The protection values share bits: 0x300000 equals ProtectionComplete |
        /// ProtectionCompleteUnlessOpen. Compare them by value, not with HasFlag.
        /// </summary>
        ProtectionComplete = 0x100000,
        ProtectionCompleteUnlessOpen = 0x200000,
        ProtectionCompleteUntilFirstUserAuthentication = 0x300000,
        ProtectionNone = 0x400000
	}
}
