using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using NLog;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Owns the player's game state. Load gives the saved state, or a new player's state when
    /// there is none. Every change goes through Save(transaction): the transaction runs in write
    /// mode (the states' setters assert it), then the state is stamped (modification time,
    /// revision) and persisted through the proxy, on the device at once and on the server as a
    /// coroutine, the player's public profile after it. A Save within another's transaction is a
    /// part of it, persisted with it. ManipulateGameState changes without persisting, for callers
    /// that force the save themselves. While serialising is stopped, changes still apply but
    /// nothing is written.
    /// </summary>
    public class GameStateService : IGameStateService
    {
        private readonly Log Log = NLog.Log.Logger<GameStateService>();

        [Inject] public IPersistenceStoreProxy PersistenceStoreProxy { private get; set; }
        [Inject] public NewGameStateFactory NewGameStateFactory { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public ProfileStateService ProfileStateService { private get; set; }

        private GameState gameState;
        private bool serialisingStopped;
        private int transactionDepth;
        private LifeCycle lifeCycle;

        /// <summary>
        /// The loaded state; null before Load.
        /// </summary>
        public GameState GameState
        {
            get { return gameState; }
        }

        /// <summary>
        /// Saves at once when the application goes to the background or quits, so nothing is lost
        /// when the system ends it there.
        /// </summary>
        public void RegisterLifeCycleEvent()
        {
            UnregisterLifeCycleEvent();
            lifeCycle = UnityEngine.Object.FindObjectOfType<LifeCycle>();
            if (lifeCycle != null)
            {
                lifeCycle.Paused += OnPaused;
                lifeCycle.Quitting += OnQuitting;
            }
        }

        public IEnumerator<GameState> Load()
        {
            PersistenceStoreProxy.Init();
            serialisingStopped = false;
            var userId = Alsanor.Services.SBS.Authentication?.GetUserContext().user_id;
            return PersistenceStoreProxy.LoadGameState(userId).ContinueWith(result =>
            {
                if (result.HasValue)
                {
                    gameState = result.Value;
                }
                else
                {
                    Log.Info("No saved game state, starting a new player");
                    gameState = NewGameStateFactory.Create();
                }
                return gameState;
            });
        }

        public void Save(Action transaction)
        {
            ManipulateGameState(transaction);
            // A save within another's transaction is part of it; the outermost one persists.
            if (transactionDepth == 0)
            {
                Persist().StartAndCatch();
            }
        }

        public Future<bool> ForceSaveGameState()
        {
            return Coroutines.Coroutines.Start(Persist());
        }

        public void ManipulateGameState(Action transaction)
        {
            // Transactions nest: the outermost one opens and closes write mode.
            if (transactionDepth++ == 0)
            {
                Assert.StartWrite();
            }
            try
            {
                transaction();
            }
            finally
            {
                if (--transactionDepth == 0)
                {
                    Assert.FinishWrite();
                }
            }
        }

        public IEnumerator<bool> ResetUser()
        {
            return PersistenceStoreProxy.ResetUser().ContinueWith(result =>
            {
                gameState = null;
                return result;
            });
        }

        public void StopSerialising()
        {
            serialisingStopped = true;
        }

        public void ResumeSerialising()
        {
            serialisingStopped = false;
        }

        public void Dispose()
        {
            UnregisterLifeCycleEvent();
            StopSerialising();
        }

        private IEnumerator<bool> Persist()
        {
            if (gameState == null || serialisingStopped)
            {
                return Coroutines.Coroutines.Yield(false);
            }

            gameState.MetaState.LastModified = Scheduler.UtcNow;
            gameState.MetaState.Revision += 1;
            // The player's public profile follows the saved state, for the other players.
            var state = gameState;
            return PersistenceStoreProxy.SaveGameState(state)
                .ContinueWith(saved => ProfileStateService.SaveProfile(state).ContinueWith(profileSaved => saved));
        }

        private void OnPaused(bool paused)
        {
            if (paused)
            {
                ForceSaveGameState();
            }
        }

        private void OnQuitting()
        {
            ForceSaveGameState();
        }

        private void UnregisterLifeCycleEvent()
        {
            if (lifeCycle != null)
            {
                lifeCycle.Paused -= OnPaused;
                lifeCycle.Quitting -= OnQuitting;
                lifeCycle = null;
            }
        }
    }
}
