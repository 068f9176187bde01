using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using Alsanor.Services;
using Alsanor.Services.KeyValueStore;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The player's highscores per chapter, in the ChapterState form that friends' chapter
    /// states come in: Highscores[sceneNumber - 1] is the best score of that scene. A chapter's
    /// entry starts from the saved scene states and rises with every finished scene, and is then
    /// written to the player's SBS bucket of the chapter ("chapterstate_001"), where friends read
    /// it. LoadChapterStates reads the friends' buckets of a chapter for their highscores.
    /// </summary>
    public class ChapterStateService
    {
        public const string BucketFormat = "chapterstate_{0}";
        public const int FormatVersion = 1;

        private readonly NLog.Log Log = NLog.Log.Logger<ChapterStateService>();

        [Inject] public SceneStateService SceneStateService { private get; set; }

        private readonly Dictionary<string, ChapterState> chapterStates = new Dictionary<string, ChapterState>();

        /// <summary>
        /// The friends and chapters whose chapter state a friend holds already (a friend takes each
        /// chapter once).
        /// </summary>
        private readonly HashSet<Tuple<RemoteSocialUser, string>> friendsChapters = new HashSet<Tuple<RemoteSocialUser, string>>();

        public void UpdateHighscore(SceneState sceneState)
        {
            if (sceneState == null || sceneState.Config == null) return;

            var chapterState = GetOrCreate(sceneState.Config.GetChapterId());
            Raise(chapterState, sceneState);
            // In the keys that ChapterState reads.
            var json = JsonConvert.SerializeObject(new { id = chapterState.Id, hs = chapterState.Highscores });
            SBS.KeyValueStore.WriteJsonToBucket(Bucket(chapterState.Id), json, FormatVersion, (mine, server) => mine)
                .Catch(exception => Log.Warn("The chapter state {0} could not be written: {1}", chapterState.Id, exception.Message))
                .Start();
        }

        /// <summary>
        /// Hands each friend the chapter state of their bucket of the chapter, in the server's
        /// response form (ChapterStateResponse); a friend without one, or whose read fails, keeps
        /// no highscores of the chapter.
        /// </summary>
        public IEnumerator LoadChapterStates(IEnumerable<RemoteSocialUser> friends, string chapterId)
        {
            var bucket = Bucket(chapterId);
            var toLoad = friends.Where(friend => !string.IsNullOrEmpty(friend.GetSbsUserId()) && !friendsChapters.Contains(Tuple.Create(friend, chapterId))).ToList();
            return Alsanor.Coroutines.Coroutines.StartAllAndAwait(toLoad, friend =>
                SBS.KeyValueStore.ReadFromBucket(bucket, friend.GetSbsUserId())
                    .Catch(exception =>
                    {
                        Log.Warn("Could not read the chapter state of {0}: {1}", friend.GetSbsUserId(), exception.Message);
                        return new SbsReadResult();
                    })
                    .ContinueWith(result =>
                    {
                        if (!result.IsEmpty() && friendsChapters.Add(Tuple.Create(friend, chapterId)))
                        {
                            friend.AddChapterState(new ChapterStateResponse(bucket, Entry(friend, bucket, result.Data.Data)).ChapterState);
                        }
                    }));
        }

        private static string Bucket(string chapterId)
        {
            return string.Format(BucketFormat, chapterId);
        }

        private static JSONNode Entry(RemoteSocialUser friend, string bucket, string data)
        {
            return JSON.Deserialize("{\"user_id\":" + JsonConvert.ToString(friend.GetSbsUserId()) + ",\"fb_id\":\"\"," +
                JsonConvert.ToString(bucket.Substring(0, 12)) + ":{\"data\":" + JsonConvert.ToString(data) + "}}");
        }

        /// <summary>
        /// A new chapter's entry holds a highscore for every scene of a chapter.
        /// </summary>
        private ChapterState GetOrCreate(string chapterId)
        {
            ChapterState chapterState;
            if (!chapterStates.TryGetValue(chapterId, out chapterState))
            {
                chapterState = new ChapterState { Id = chapterId, Highscores = new long[SceneConstants.MaxScenesPerChapter] };
                chapterStates.Add(chapterId, chapterState);

                var scenes = SceneStateService.Scenes ?? Enumerable.Empty<SceneState>();
                foreach (var scene in scenes.Where(scene => scene != null && scene.Config != null && scene.Config.GetChapterId() == chapterId))
                {
                    Raise(chapterState, scene);
                }
            }

            return chapterState;
        }

        /// <summary>
        /// Raises the scene's entry to its highscore; the array grows to hold the scene.
        /// </summary>
        private static void Raise(ChapterState chapterState, SceneState sceneState)
        {
            var index = sceneState.Config.GetSceneNumber() - 1;
            if (index < 0) return;

            var highscores = chapterState.Highscores ?? new long[0];
            if (highscores.Length <= index)
            {
                System.Array.Resize(ref highscores, index + 1);
            }

            if (sceneState.Highscore > highscores[index])
            {
                highscores[index] = sceneState.Highscore;
            }

            chapterState.Highscores = highscores;
        }
    }
}
