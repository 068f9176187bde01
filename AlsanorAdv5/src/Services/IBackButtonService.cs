/*
 * Back-button service updated through ILifeCycleUpdate; Enable and Disable take an ignoreLock
 * flag, false by default, next to the settable IsLocked.
 */
using System;

namespace Alsanor.Adv5.Services
{
    public interface IBackButtonService : ILifeCycleUpdate
    {
        bool IsLocked { get; set; }

        void Enable(Boolean ignoreLock = false);

        void Disable(Boolean ignoreLock = false);
    }
}
