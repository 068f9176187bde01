using System;
using System.Collections.Generic;

namespace Alsanor.Lambda.Data
{
	/// <summary>
	/// Operations on sequences that LINQ does not offer.
	/// </summary>
	public static class Seq
	{
		/// <summary>
		/// The position of the first item that matches, or -1.
		/// </summary>
		public static int FindIndex<T> (IEnumerable<T> items, Func<T, bool> match)
		{
			int index = 0;
			foreach (var item in items)
			{
				if (match (item))
				{
					return index;
				}
				index++;
			}
			return -1;
		}
	}
}
