/*
 * Wraps a caught exception together with three localisation keys for an alert's title, message and
 * button. Message and StackTrace are forwarded to the wrapped exception. The one-argument
 * constructor supplies generic "something went wrong" keys. The network subclass ignores those
 * keys and always returns fixed "not connected" ones. LoggableException instead carries a message
 * and a stack trace passed in as strings.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Adv5.Core
{
	public class CustomException : Exception
	{
		private readonly String exceptionTitleLocaKey;
		private readonly String exceptionMessageLocaKey;
		private readonly String exceptionButtonLocaKey;

		/// <summary>
		/// The wrapped exception must be non-null, because Message, StackTrace and the subclass's
		/// Metadata all read from it.
		/// </summary>
		protected readonly System.Exception e;

		public CustomException( System.Exception e ) : this( e, "alert.something_went_wrong.title", "alert.something_went_wrong.desc", "alert.something_went_wrong.button" )
		{
		}

		public CustomException( System.Exception e, String titleKey, String messageKey, String buttonKey )
		{
			this.e = e;
			exceptionTitleLocaKey = titleKey;
			exceptionMessageLocaKey = messageKey;
			exceptionButtonLocaKey = buttonKey;
		}

		public virtual String ExceptionTitleLocaKey
		{
			get { return exceptionTitleLocaKey; }
		}

		public virtual String ExceptionMessageLocaKey
		{
			get { return exceptionMessageLocaKey; }
		}

		public virtual String ExceptionButtonLocaKey
		{
			get { return exceptionButtonLocaKey; }
		}

		public override String Message
		{
			get { return e.Message; }
		}

		public override String StackTrace
		{
			get { return e.StackTrace; }
		}
	}

	public class CustomNetworkException : CustomException
	{
		public CustomNetworkException(System.Exception e) : base (e)
		{
		}

		public override String ExceptionTitleLocaKey
		{
			get { return "alert.not_connected.title"; }
		}

		public override String ExceptionMessageLocaKey
		{
			get { return "alert.not_connected.desc"; }
		}

		public override String ExceptionButtonLocaKey
		{
			get { return "alert.not_connected.button"; }
		}

		public override String Message
		{
			// Formatting the Type gives its full name, "Alsanor.Adv5.Core.CustomNetworkException",
			// so the wrapped exception's text is exposed only through Metadata.
			get { return String.Format( "{0}", typeof( CustomNetworkException ) ); }
		}

		public Dictionary<string, object> Metadata
		{
			get
			{
				// A new dictionary is built on every read, so callers can modify it without
				// affecting later reads.
				var dict = new Dictionary<string, object>();

				dict["message"] = e.Message;
				return dict;
			}
		}
	}

	public class LoggableException : Exception
	{
		private readonly string stackTrace;

		public LoggableException(string message, string stackTrace) : base(message)
		{
			this.stackTrace = stackTrace;
		}

		/// <summary>
		/// Returns the string given at construction rather than a trace captured when the exception
		/// was thrown.
		/// </summary>
		public override string StackTrace
		{
			get { return stackTrace; }
		}
	}
}
