using UnityEngine;
using Alsanor.UnityFramework;

namespace Alsanor.Core.Utilities
{
	public delegate void LogHandler( string message, SeverityId severity );

	/// <summary>
	/// Values rise from Debug (1) to Error (4), with Silent at 5. NotSet is 0, the default of an
	/// unset field.
	/// </summary>
	public enum SeverityId
	{
		NotSet = 0,   //  0 inherit from parent, if root, use Info
		Debug,        //  1 Debug Info For developer Only (Very Verbose)
        Info,         //  2 Minimum Operation Info
        Warning,      //  3 Warning: Something was not as expected, but we can proceed.
        Error,        //  4 Error: there was a severe error which the subsystem must deal with
        Silent        //  5 Silent: No user interaction is allowed, but nothing will be logged.
	}
}
