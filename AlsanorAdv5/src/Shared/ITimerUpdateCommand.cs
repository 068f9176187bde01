/*
 * Command contract that receives the elapsed round time before executing.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public interface ITimerUpdateCommand : ICommand
    {
        ICommand Init(TimeSpan timeElapsed);
    }
}
