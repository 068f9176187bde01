using System.Collections;
using Alsanor.Coroutines.Internal;

namespace Alsanor.Coroutines.IEnumeratorExtension
{
	/// <summary>
	/// Names a routine for logs: the call info of a routine that provides one (<see cref="CallInfoProvider"/>),
	/// else the name of the method that made it.
	/// </summary>
	public static class CallInfo
	{
		public static string Describe (IEnumerator routine)
		{
			if (routine == null)
			{
				return "null";
			}
			var provider = routine as CallInfoProvider;
			if (provider != null)
			{
				return provider.GetCallInfo ();
			}
			// A compiler-made iterator is named like "<MethodName>d__12", nested in the class of its method.
			var type = routine.GetType ();
			string name = type.Name;
			if (name.StartsWith ("<") && name.IndexOf ('>') > 1)
			{
				string method = name.Substring (1, name.IndexOf ('>') - 1);
				return (type.DeclaringType != null ? type.DeclaringType.Name + "." : string.Empty) + method;
			}
			return name;
		}
	}
}
