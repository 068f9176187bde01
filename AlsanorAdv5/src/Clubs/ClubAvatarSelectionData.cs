/*
 * Holds one avatar-choice cell's optional colour, frame, mask and logo, plus a click callback that
 * the list controller sets and resets.
 */
using System;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Clubs
{
    public class ClubAvatarSelectionData
    {
        public OptionalResult<Color> Color = OptionalResult.None;
        public OptionalResult<Sprite> Frame = OptionalResult.None;
        public OptionalResult<Sprite> FrameMask = OptionalResult.None;
        public OptionalResult<Sprite> Logo = OptionalResult.None;
        public Action<int> OnButtonClick = index => {};
    }
}
