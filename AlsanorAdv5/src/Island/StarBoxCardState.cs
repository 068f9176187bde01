namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// State of the starbox card.
    ///
    /// The starbox is shown on the island on tap on a starbox isoitem
    /// or when opening the Mailbox with starboxes left.
    /// The following state should be used:
    ///
    /// Idle:
    /// The starbox is waiting to be shown, the card is not in the starbox yet
    /// or the card is in the starbox and waiting to be shown.
    ///
    /// IsFlipping:
    /// The card is in the starbox and is moving towards the screen and the starbox
    /// is moved towards the back.
    ///
    /// Flipped:
    /// The card is on the screen and can be interacted with to reveal individual
    /// star rewards.
    /// </summary>
    public enum StarBoxCardState
    {
        /// <summary>
        /// States run Idle, IsFlipping, Flipped. Idle is 0 and the default, so a fresh card starts
        /// idle.
        /// </summary>
        Idle,
        IsFlipping,
        Flipped
    }
}
