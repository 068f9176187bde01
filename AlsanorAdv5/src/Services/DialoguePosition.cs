/*
 * Screen positions for dialogue, from left to right, plus a clue position.
 */
namespace Alsanor.Adv5.Services
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    public enum DialoguePosition
    {
        Left,
        LeftCenter,
        RightCenter,
        Right,
        Clue
    }
}
