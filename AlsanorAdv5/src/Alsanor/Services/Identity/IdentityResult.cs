namespace Alsanor.Services.Identity
{
	/// <summary>
	/// The response result for the Identity's API merge calls.
	/// </summary>
	public enum IdentityResult
	{
		/// <summary>
		/// Two outcomes each for association and merge, with success values listed first.
		/// </summary>
		AssociationSuccess,
		AssociationError,
		MergeSuccess,
		MergeError
	}
}
