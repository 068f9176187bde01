/*
 * Exercises localisation and asset-bundle loading against a CDN folder that belongs to each test.
 * The constructor points the CDN environment variable at a "cdn" subfolder of the test's own
 * Folder, and Dispose clears the bundle cache and restores the variable. Bundles are plain files
 * under the service's BundleFolder: one folder per bundle name, with files at their full asset
 * paths. This lets a test add or withhold a bundle before the service looks for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Journal;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Adv5.Start;
using Alsanor.Services.AssetBundleManager;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// Localisation and downloads as the program joins them: the bundled locale that
    /// ships in the game's Resources, and asset bundles from the CDN folder (ADV5_CDN). Each test
    /// has a data folder and a CDN folder of its own.
    /// </summary>
    public class LocalisationTests : TestGame
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this reads the value from before
        /// the test overwrites it. Dispose then restores it, even when that value was null.
        /// </summary>
        private readonly string previousCdn = Environment.GetEnvironmentVariable(AssetBundleService.CdnFolderVariable);

        public LocalisationTests()
        {
            Environment.SetEnvironmentVariable(AssetBundleService.CdnFolderVariable, Path.Combine(Folder, "cdn"));
        }

        public override void Dispose()
        {
            // Cleared before the variable is restored, so that bundles loaded from this test's
            // folder are not found by a later test.
            AssetBundleCache.Clear();
            Environment.SetEnvironmentVariable(AssetBundleService.CdnFolderVariable, previousCdn);
            base.Dispose();
        }

        [Fact]
        public void ABundledKeyComesBackWithItsParameterAndAnUnknownKeyAsItself()
        {
            // Nothing is written to the CDN folder in this test, so every text below comes from
            // the bundled locale.
            Run(injectionService.Inject(new InitBundledLocalesCommand()).Execute());

            var localisation = Get<LocalisationService>();
            Assert.Equal(AlsanorSystemLanguage.English, localisation.CurrentLanguage);
            Assert.Equal("en", localisation.CurrentBundleLocale);

            Assert.True(localisation.HasText("loading.iso.now_loading"));
            // Parameters follow the key as name-value pairs: the placeholder named icon_flowers
            // becomes "*".
            Assert.Equal("Now loading... *", localisation.GetText("loading.iso.now_loading", "icon_flowers", "*"));
            // Two pairs here: icon_stars becomes "#" and amount becomes 3, which gives "# 3 more
            // needed". A value may be a number as well as a string.
            Assert.Equal("# 3 more needed", localisation.GetText("popup.shop.stars_needed", "icon_stars", "#", "amount", 3));
            Assert.Equal("Lighthouse Keepers", localisation.GetPeerGroupName(1));
            // One hour, 5 minutes and 30 seconds gives "01h 05m": hours and minutes are two digits
            // each and the seconds are dropped.
            Assert.Equal("01h 05m", localisation.GetShortLocalizedTimeSpan(new TimeSpan(1, 5, 30)));

            // A key that no locale has: the key itself.
            Assert.False(localisation.HasText("popup.no_such_text"));
            // The parameters have no effect on an unknown key, which comes back unchanged.
            Assert.Equal("popup.no_such_text", localisation.GetText("popup.no_such_text", "amount", 3));
        }

        [Fact]
        public void TheDownloadedChapterLocalesGiveTheChapterTitle()
        {
            // The folder is named for the chapter's locale bundle and holds the journal JSON at
            // its full asset path. The text sits under the en locale folder, which matches the
            // English language chosen below.
            WriteCdnFile("chapters/001/chapter-001-locale", "Assets/Content/locales/en/chapter-001/jj-chapter-001-journal.json",
                "{ \"chapter.001.overview.title\": \"The Lighthouse\" }");
            var localisation = Get<LocalisationService>();
            // The language is chosen and the bundle service initialised before the download
            // command runs.
            localisation.InitLanguage();
            Run(Get<AssetBundleService>().Init());

            Run(injectionService.Inject(new DownloadChapterOverviewLocalesCommand("001")).Execute());

            Assert.Equal("The Lighthouse", localisation.GetChapterOverviewTitle("001"));
        }

        [Fact]
        public void ABundleInTheCdnFolderLoadsAndAMissingOneReportsItsError()
        {
            WriteCdnFile("characters/character-june", "Assets/Content/characters/june.json", "{ \"name\": \"June\" }");
            var service = Get<AssetBundleService>();
            Run(service.PreInit());
            Run(service.Init());

            // The monitor tracks two bundles, so each finished load adds half the total: 0.5 after
            // the first and 1 after the second.
            var monitor = service.CreateDownloadMonitor(new[] { "characters/character-june", "characters/character-nobody" });
            var bundle = Run(service.LoadAssetBundle("characters/character-june", monitor));
            Assert.NotNull(bundle);
            // Inside the bundle the asset is found by its short name, the file name without folder
            // or extension.
            Assert.Equal("{ \"name\": \"June\" }", bundle.LoadAsset<TextAsset>("june").text);
            // Loading by bundle name plus full asset path returns the same text.
            Assert.Equal("{ \"name\": \"June\" }", Run(service.LoadAssetAsync<TextAsset>("characters/character-june", "Assets/Content/characters/june.json")).text);
            Assert.Equal(0.5f, monitor.GetTotalProgress());

            // A bundle the CDN does not have fails the routine with a 404, and the game's own
            // catch runs.
            Exception caught = null;
            // Started with Coroutines.Start and a Catch so the error is captured in caught;
            // RunUntil drives up to 600 frames until the routine completes.
            var failed = Coroutines.Start(service.LoadAssetBundle("characters/character-nobody", monitor).Catch(e => { caught = e; }));
            Assert.True(Engine.RunUntil(() => failed.IsCompleted, 600));
            var error = Assert.IsType<WwwErrorException>(caught);
            Assert.Equal(System.Net.HttpStatusCode.NotFound, error.StatusCode);
            // The failed load adds nothing, so progress stays at 0.5.
            Assert.Equal(0.5f, monitor.GetTotalProgress());

            // Once it is there, a retry loads it.
            WriteCdnFile("characters/character-nobody", "Assets/Content/characters/nobody.json", "{}");
            // Called before the second attempt so that the service tries the bundle that failed
            // again.
            service.PrepareToRetryFailedDownloads();
            Assert.NotNull(Run(service.LoadAssetBundle("characters/character-nobody", monitor)));
            Assert.Equal(1f, monitor.GetTotalProgress());
        }

        private void WriteCdnFile(string bundleName, string assetPath, string content)
        {
            // The layout is BundleFolder/bundleName/assetPath. The directories are created first
            // because File.WriteAllText does not create them.
            var path = Path.Combine(Get<AssetBundleService>().BundleFolder, bundleName, assetPath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }
    }
}
