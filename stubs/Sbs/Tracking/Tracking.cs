// Stands in for the SBS tracking SDK (Alsanor.Services.Tracking.Tracking): a tracking id kept per install and events
// appended, with the id, the time and the default parameters, to a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Services.Tracking
{
    public static class Tracking
    {
        private static readonly object Lock = new object();
        private static readonly List<IParameterProvider> providers = new List<IParameterProvider>();
        private static string gameId;

        public static bool IsInitialized => gameId != null;

        /// <summary>The install's tracking id: made once, then read back from its file.</summary>
        public static string Id
        {
            get
            {
                lock (Lock)
                {
                    var path = Path.Combine(UnityEngine.Application.persistentDataPath, "tracking", "id.txt");
                    if (File.Exists(path)) return File.ReadAllText(path);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    var id = Guid.NewGuid().ToString("N");
                    File.WriteAllText(path, id);
                    return id;
                }
            }
        }

        public static void Init(string trackingGameId, params IParameterProvider[] defaultProviders)
        {
            lock (Lock)
            {
                gameId = trackingGameId;
                providers.Clear();
                providers.AddRange(defaultProviders);
            }
        }

        /// <summary>Appends the event as one JSON line to tracking/events.jsonl; nothing is tracked before Init.</summary>
        public static void Track(string eventName, Dictionary<string, object> parameters)
        {
            if (!IsInitialized) return;
            var data = new Dictionary<string, object>();
            lock (Lock)
            {
                foreach (var provider in providers) provider.AddParametersTo(data);
            }
            if (parameters != null)
            {
                foreach (var pair in parameters) data[pair.Key] = pair.Value;
            }
            var line = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "event", eventName }, { "game_id", gameId }, { "tracking_id", Id }, { "at", DateTime.UtcNow.ToString("o") }, { "data", data }
            });
            lock (Lock)
            {
                var path = Path.Combine(UnityEngine.Application.persistentDataPath, "tracking", "events.jsonl");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, line + "\n");
            }
        }
    }
}
