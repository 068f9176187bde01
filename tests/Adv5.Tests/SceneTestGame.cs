using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Services.AssetBundleManager;
using UnityEngine;

namespace Adv5.Tests
{
    /// <summary>
    /// What the tests of the scene modes start from: a new player's game as the start boots it,
    /// and a CDN folder of the test's own that holds the scenes' bundles, each with its scene file.
    /// </summary>
    public abstract class SceneTestGame : TestGame
    {
        protected static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        /// <summary>The screen, as the pictures of the scenes that are tapped by their objects fill it.</summary>
        protected static readonly Rect ScreenPicture = new Rect(0, 0, Screen.width, Screen.height);

        private readonly string previousCdn = Environment.GetEnvironmentVariable(AssetBundleService.CdnFolderVariable);

        protected SceneTestGame() : base(bind: false)
        {
            Environment.SetEnvironmentVariable(AssetBundleService.CdnFolderVariable, Path.Combine(Folder, "cdn"));
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable(AssetBundleService.CdnFolderVariable, previousCdn);
            base.Dispose();
        }

        /// <summary>
        /// A new player's game as the start boots it: signed in, the server's and the bundled
        /// config loaded, the saved state loaded, the asset bundles ready.
        /// </summary>
        protected void StartGame(string serverConfig = "{}")
        {
            Engine.Reset();
            SignIn();
            SetupBinding();
            Get<IScheduler>().Init(Start);
            LoadConfig(serverConfig);
            LoadState();
            Run(Get<AssetBundleService>().Init());
        }

        /// <summary>
        /// The boot's loading screen, which every scene of the game is loaded under, and the
        /// island's HUD, as the start loads them.
        /// </summary>
        protected SceneLoader LoadLoadingScreenAndHud()
        {
            var loader = Get<SceneLoader>();
            Run(loader.Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot)));
            Run(loader.Load<global::Alsanor.Adv5.Hud.HudController>(typeof(global::Alsanor.Adv5.Hud.HudRoot)));
            return loader;
        }

        /// <summary>A file of the bundle in this platform's folder of the CDN.</summary>
        protected void WriteBundleFile(string bundleName, string file, string content)
        {
            var path = Path.Combine(Folder, "cdn", Platform.GetPlatformName(), bundleName, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }

        /// <summary>The scene's bundle with its scene file.</summary>
        protected void WriteScene(string sceneId, string sceneFile)
        {
            var config = new SceneConfig { SceneId = sceneId, ChapterId = sceneId.Substring(0, 3) };
            WriteBundleFile(config.SceneAssetBundleName(), sceneId + ".unity", sceneFile);
        }

        /// <summary>
        /// A hidden-object scene's file: items of the difficulties given and the clues, in rows
        /// over the picture.
        /// </summary>
        protected static string HiddenObjectScene(Rect picture, IEnumerable<KeyValuePair<string, int>> items, params string[] clues)
        {
            var objects = items.Select(item => Item(item.Key, "HiddenObjectSceneItem", ", \"Difficulty\": " + item.Value))
                .Concat(clues.Select(clue => Item(clue, "HiddenObjectClueItem")));
            return SceneFile(picture, objects);
        }

        /// <summary>
        /// A scene file: its root Scene_Root (with the components given) holding the background,
        /// a blank picture of the rect, and the objects laid out in rows of five over it.
        /// </summary>
        protected static string SceneFile(Rect picture, IEnumerable<Func<Rect, int, string>> objects, string rootComponents = "")
        {
            var background = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{{\"name\": \"background\", \"position\": [{0}, {1}, 1], \"components\": {{\"SpriteRenderer\": " +
                "{{\"sprite\": {{\"asset\": \"background\", \"size\": [{2}, {3}], \"pixelsPerUnit\": 1}}}}}}}}",
                picture.center.x, picture.center.y, picture.width, picture.height);
            var children = new[] { background }.Concat(objects.Select((item, i) => item(picture, i)));
            return "{\"objects\": [{\"name\": \"Scene_Root\", \"components\": {" + rootComponents + "}, \"children\": [" +
                string.Join(", ", children) + "]}]}";
        }

        /// <summary>
        /// A scene item: its component of the type (with the fields given) on the item's root, its
        /// picture, its shadow and a collider; placed as the index-th in rows of five over the picture,
        /// in front of it.
        /// </summary>
        protected static Func<Rect, int, string> Item(string name, string type, string fields = "")
        {
            return (picture, index) =>
            {
                var spacing = picture.width / 5;
                var x = picture.xMin + (index % 5 + 0.5f) * spacing;
                var y = picture.yMax - (index / 5 + 0.5f) * spacing;
                return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "{{\"name\": \"{0}\", \"position\": [{1}, {2}, -1], \"components\": {{\"{3}\": {{\"Item\": {{\"ref\": \"item\"}}, " +
                    "\"Cast\": {{\"ref\": \"cast\"}}, \"Collider\": {{\"ref\": \"collider\"}}{4}}}}}, \"children\": [" +
                    "{{\"name\": \"item\", \"components\": {{\"SpriteRenderer\": {{\"sprite\": {{\"asset\": \"{0}\"}}}}}}}}, {{\"name\": \"cast\"}}, " +
                    "{{\"name\": \"collider\", \"components\": {{\"BoxCollider2D\": {{\"size\": [{5}, {5}]}}}}}}]}}",
                    name, x, y, type, fields, spacing * 0.8f);
            };
        }
    }
}
