/*
 * Regex patterns and group names for puzzle part names. For part3-1,2, id captures 3, connections
 * captures 1,2, and the connections pattern then finds 1 and 2.
 */
using UnityEngine;

namespace Alsanor.Adv5.Tools
{
    public static class FBXConstants
    {
        public static readonly string PuzzleTemplateLayerPattern = @"part(?<id>\d*)-(?<connections>.*)";
        public static readonly string PuzzleTemplateConnectionsPattern = @"(\d+)";
        public static readonly string PuzzleTemplateIdIdentifier = "id";
        public static readonly string PuzzleTemplateConnectionsIdentifier = "connections";
    }
}
