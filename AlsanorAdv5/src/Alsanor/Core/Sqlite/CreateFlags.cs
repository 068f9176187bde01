/*
 * Bit flags for table creation: AllImplicit equals ImplicitPK | ImplicitIndex (1 | 2 = 3), and
 * AutoIncPK is a separate bit (4), so it can be combined with either.
 */
using System;

namespace Alsanor.Core.Sqlite
{
	[Flags]
	public enum CreateFlags
	{
		None         = 0,
		ImplicitPK   = 1,
		ImplicitIndex = 2,
		AllImplicit  = 3,

		AutoIncPK    = 4
	}
}
