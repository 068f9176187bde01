/*
 * Game state service: Load yields a GameState, and Save and ManipulateGameState take a transaction
 * delegate. ForceSaveGameState returns a Future<bool>, serialising can be stopped and resumed, and
 * ResetUser yields a bool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public interface IGameStateService : IDisposable
    {
        void RegisterLifeCycleEvent();

        IEnumerator<GameState> Load();

        void Save(Action transaction);

        Future<bool> ForceSaveGameState();

        void ManipulateGameState(Action transaction);

        IEnumerator<bool> ResetUser();

        void StopSerialising();

        void ResumeSerialising();
    }
}
