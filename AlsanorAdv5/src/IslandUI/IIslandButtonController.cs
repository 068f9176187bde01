/*
 * An island UI button whose Show, Hide and SetEnabled return Futures for the caller to await,
 * while Refresh and IsEnabled are synchronous.
 */
using System;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandUI
{
    public interface IIslandButtonController : IDisposable
    {
        Future<object> Show();

        Future<object> Hide();

        void Refresh();

        Future<object> SetEnabled(bool value);

        bool IsEnabled { get; }
    }
}
