/*
 * Bit flags, so Confirm | Close gives 3 with both set, and None is 0.
 */
using System;

namespace Alsanor.Adv5.Shared
{
	[Flags]
	public enum GenericPopupButtons
	{
		None = 0,
		Confirm = 1,
		Close = 2
	}
}
