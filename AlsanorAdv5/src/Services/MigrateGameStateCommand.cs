/*
 * Migrations yields name and factory pairs in a fixed order. Execute walks them inside a single
 * GameStateService.Save call and skips every name already in MetaState.Migrations. For each
 * remaining one it creates the migration, injects it, runs it on the game state and adds its name.
 * The stored names are all that keep a migration from running twice, so a changed name would run
 * again on states that recorded the old one. The position in the list is the run order.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using NLog;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Brings a loaded game state up to date: runs, in the order they were added to the game,
    /// every migration that the state has not had yet (MetaState.Migrations names those it has),
    /// records it and saves the state. A new player's state gets them all.
    /// </summary>
    public class MigrateGameStateCommand : ICommand
    {
        private readonly Log Log = NLog.Log.Logger<MigrateGameStateCommand>();

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        /// <summary>
        /// The loaded state that the migrations change and in which they are recorded.
        /// </summary>
        private readonly GameState gameState;

        public MigrateGameStateCommand(GameState gameState)
        {
            this.gameState = gameState;
        }

        /// <summary>
        /// The migrations in the order they run; the names are the ones kept in the state.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, Func<IMigration>>> Migrations()
        {
            // Factories rather than instances, so a migration object is created only when it is
            // about to run.
            yield return Entry("user_created", () => new MigrateUserCreatedTimestamp());
            yield return Entry("scenes_compression", () => new MigrateScenesStateForBetterCompression());
            yield return Entry("initial_storage", () => new MigrateInitialStorageState());
            yield return Entry("initial_ho_hint_tutorial", () => new MigrateInitialHOHintTutorialState());
            yield return Entry("initial_facebook", () => new MigrateInitialFacebookState());
            yield return Entry("initial_feedback", () => new MigrateInitialFeedbackState());
            yield return Entry("initial_visit_friends_tutorial", () => new MigrateInitialVisitFriendsTutorialState());
            yield return Entry("initial_free_shrub", () => new MigrateInitialFreeShrubFromVisitFriendsState());
            yield return Entry("initial_subregions", () => new MigrateInitialSubregionIsoItemState());
            yield return Entry("island_regions", () => new MigrateIslandRegions());
            yield return Entry("landmark_lighthouse", () => new MigrateLandmarkLighthouseState());
            yield return Entry("landmark_ship", () => new MigrateLandmarkShipState());
            yield return Entry("landmark_mountain_chateau", () => new MigrateLandmarkMountainChateauState());
            yield return Entry("landmark_wedding_chapel", () => new MigrateLandmarkWeddingChapelState());
            yield return Entry("landmark_aviary", () => new MigrateLandmarkAviaryState());
            yield return Entry("flowers", () => new MigrateFlowers());
            yield return Entry("initial_starbox_tutorial", () => new MigrateInitialStarboxTutorialState());
            yield return Entry("initial_photobook", () => new MigrateInitialPhotobookState());
            yield return Entry("initial_challenge_tutorial", () => new MigrateInitialChallengeTutorialState());
            yield return Entry("initial_energy_discount", () => new MigrateInitialEnergyDiscountState());
            yield return Entry("energy_discount_reminder", () => new MigrateEnergyDiscountReminderState());
            yield return Entry("initial_starboost", () => new MigrateInitialStarBoostState());
            yield return Entry("visiting_friends_tutorial", () => new MigrateVisitingFriendesTutorialInitialState());
            yield return Entry("volume_transition_seen", () => new MigrateVolumeTransitionSeen());
            yield return Entry("message_queue_timestamp_fix", () => new MigrateMessageQueueTimeStampFix());
            yield return Entry("level6_buildings", () => new MigrateLevel6Buildings());
            yield return Entry("duplicated_buildings", () => new MigrateDuplicatedBuildings());
            yield return Entry("duplicated_sale_items", () => new MigrateDuplicatedSaleItems());
            yield return Entry("welcome_offer_sale", () => new MigrateWelcomeOfferSale());
            yield return Entry("previous_holiday_sales", () => new MigratePreviousHolidaySales());
            yield return Entry("disabled_holiday_sales", () => new MigrateDisabledHolidaySales());
            yield return Entry("previous_lifecycle_packages", () => new MigratePreviousLifecyclePackages());
            yield return Entry("challenges_balancing", () => new MigrateChallengesBalancing());
            yield return Entry("volumes_balancing", () => new MigrateVolumesBalancing());
            yield return Entry("flowers_second_island_locked", () => new MigrateFlowersAsLongAsSecondIslandIsLocked());
            yield return Entry("player_profile", () => new MigratePlayerProfile());
        }

        public void Execute()
        {
            // The state's own record; names added below become part of the state that Save writes.
            var applied = gameState.MetaState.Migrations;
            // Counted only for the closing log line.
            var ran = 0;
            GameStateService.Save(() =>
            {
                foreach (var migration in Migrations())
                {
                    // Example: a state whose record holds user_created and scenes_compression
                    // skips both and starts with initial_storage.
                    if (applied.Contains(migration.Key))
                    {
                        continue;
                    }
                    Log.Info("Migrating game state: {0}", migration.Key);
                    // Injected before Migrate, so its injected properties are set when it runs.
                    InjectionService.Inject(migration.Value()).Migrate(gameState);
                    // Recorded only after Migrate returns; if Migrate throws, the name is not
                    // added and the loop stops.
                    applied.Add(migration.Key);
                    ran++;
                }
            });
            // Logged after the save; the count is 0 when every migration was already recorded.
            Log.Info("Game state migrated, {0} migrations run", ran);
        }

        private static KeyValuePair<string, Func<IMigration>> Entry(string name, Func<IMigration> create)
        {
            return new KeyValuePair<string, Func<IMigration>>(name, create);
        }
    }
}
