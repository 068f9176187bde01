// Stands in for the SBS game server's storage: JSON documents in files under Application.persistentDataPath/sbs-server.
using System.IO;
using System.Text;
using System.Text.Json.Nodes;

namespace SbsStandIn
{
    internal static class Store
    {
        // Read each time, so a test or a restart with another ADV5_DATA gets its own server state.
        private static string Root => Path.Combine(UnityEngine.Application.persistentDataPath, "sbs-server");

        public static string UserFile(string folder, string name)
        {
            return Path.Combine(folder, SafeName(name) + ".json");
        }

        public static string SafeName(string name)
        {
            var builder = new StringBuilder();
            foreach (var c in name ?? string.Empty)
            {
                builder.Append(char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.' ? c : '_');
            }
            return builder.ToString();
        }

        public static JsonNode ReadOrNull(string file)
        {
            var path = Path.Combine(Root, file);
            return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) : null;
        }

        public static JsonObject Read(string file)
        {
            return ReadOrNull(file) as JsonObject ?? new JsonObject();
        }

        public static void Write(string file, JsonNode document)
        {
            var path = Path.Combine(Root, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path + ".tmp", document.ToJsonString());
            File.Move(path + ".tmp", path, true);
        }
    }
}
