namespace Alsanor.Clubs
{
    /// <summary>
    /// The tier strings as the server names them, for comparing with ClubMember.Tier and for
    /// promotions; the same values as Tier.
    /// </summary>
    public static class ClubMemberTier
    {
        public const string admin = Tier.Admin;
        public const string moderator = Tier.Moderator;
        public const string member = Tier.Member;
    }
}
