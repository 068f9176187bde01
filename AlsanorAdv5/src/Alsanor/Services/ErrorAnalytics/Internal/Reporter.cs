/*
 * Turns start and error reports into JSON files named by creation time and posts them to
 * /errors/v1/reports. ReportStart and ReportError only write a file, through Store. DeliverPending
 * reads the folder in name order and posts each file in turn. DeliverReportsInBackground repeats
 * that every ten seconds for as long as it is run. The folder is the only state shared between
 * writing and delivering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Core.Network;
using Alsanor.Services.ErrorAnalytics.Payload.Information;

namespace Alsanor.Services.ErrorAnalytics.Internal
{
    /// <summary>
    /// Stores each report as a file of the game's data folder and delivers the stored ones to the
    /// error service; a delivered report's file is deleted, one that failed waits for the next run.
    /// </summary>
    public class Reporter : IReporter
    {
        private const float DeliveryIntervalInSeconds = 10f;

        private readonly string gameId;
        private readonly ISbsNetworking networking;

        public Reporter(string gameId)
        {
            this.gameId = gameId;
            networking = new UnitySbsNetworking(gameId);
        }

        private string PendingFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "error-analytics", gameId, "pending"); }
        }

        public IEnumerator ReportStart(string payload, Sbs sbsInfo, App appInfo, string customUserId)
        {
            // Store is an iterator, so nothing is written until the returned enumerator is
            // advanced, for example by running it as a coroutine.
            return Store("start", payload, sbsInfo, appInfo, customUserId);
        }

        public IEnumerator ReportError(string payload, Sbs sbsInfo, App appInfo, string customUserId)
        {
            return Store("error", payload, sbsInfo, appInfo, customUserId);
        }

        public IEnumerator DeliverReportsInBackground()
        {
            var wait = new WaitForSeconds(DeliveryIntervalInSeconds);
            while (true)
            {
                // A failed pass is caught and logged as a warning, so the loop goes on to the next
                // pass.
                yield return DeliverPending().Catch(e => Debug.LogWarning("error reports not delivered: " + e.Message));
                yield return wait;
            }
        }

        /// <summary>
        /// Sends the stored reports, oldest first.
        /// </summary>
        public IEnumerator DeliverPending()
        {
            if (!Directory.Exists(PendingFolder))
            {
                yield break;
            }
            var files = new List<string>(Directory.GetFiles(PendingFolder, "*.json"));
            // File names begin with 19-digit zero-padded UTC ticks, so ordinal order is creation
            // order.
            files.Sort(StringComparer.Ordinal);
            foreach (var file in files)
            {
                var request = new SbsRequest
                {
                    Method = HttpMethod.POST,
                    Path = "/errors/v1/reports",
                    Body = File.ReadAllText(file),
                    SendAsBytes = true
                };
                yield return networking.Send(request).ContinueWith(response =>
                {
                    if (!response.HasError())
                    {
                        // Files are sent one at a time, and a file is deleted only after its own
                        // answer arrives without an error.
                        File.Delete(file);
                    }
                });
            }
        }

        private IEnumerator Store(string kind, string payload, Sbs sbsInfo, App appInfo, string customUserId)
        {
            // The payload text is parsed and nested as JSON, not as a quoted string; text that is
            // not JSON throws before any file is written.
            var report = new Dictionary<string, object>
            {
                { "kind", kind },
                { "at", DateTime.UtcNow.ToString("o") },
                { "sbs", sbsInfo },
                { "app", appInfo },
                { "custom_user_id", customUserId },
                { "payload", JsonConvert.DeserializeObject(payload) }
            };
            Directory.CreateDirectory(PendingFolder);
            // A tick count such as 5 becomes 0000000000000000005, followed by 32 hex digits of a
            // new GUID, so two reports made in the same tick still get distinct names.
            var name = string.Format("{0:D19}-{1:N}.json", DateTime.UtcNow.Ticks, Guid.NewGuid());
            File.WriteAllText(Path.Combine(PendingFolder, name), JsonConvert.SerializeObject(report));
            yield break;
        }
    }
}
