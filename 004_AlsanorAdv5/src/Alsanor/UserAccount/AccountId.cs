using System;

namespace Alsanor.UserAccount
{
	/// <summary>
	/// The id of a player's account (the SBS user id): compared without regard to case and surrounding blanks.
	/// The default value is the empty id of a player who has no account yet.
	/// </summary>
	public struct AccountId : IEquatable<AccountId>
	{
		private readonly string value;

		public AccountId (string value)
		{
			this.value = string.IsNullOrWhiteSpace (value) ? null : value.Trim ();
		}

		public bool IsEmpty
		{
			get { return value == null; }
		}

		public bool Equals (AccountId other)
		{
			return string.Equals (value, other.value, StringComparison.OrdinalIgnoreCase);
		}

		public override bool Equals (object obj)
		{
			return obj is AccountId && Equals ((AccountId) obj);
		}

		public override int GetHashCode ()
		{
			return value == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode (value);
		}

		public override string ToString ()
		{
			return value ?? string.Empty;
		}
	}
}
