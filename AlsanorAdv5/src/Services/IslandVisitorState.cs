/*
 * JSON state of an island visitor: two obsolete visit fields, the last visit read as Unix time,
 * and the placed iso item.
 */
using System;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services {
    public class IslandVisitorState
    {
        [Obsolete("TODO: Deprecate")]
        [JsonProperty("visit_cnt")]
        public int VisitCount;

        [Obsolete("TODO: Deprecate")]
        [JsonProperty("last_visit")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime LastVisitTime;
        
        [JsonProperty("item")]
        public IsoItemState IsoItem;
    }

    public static class IslandVisitorStateExtension {
        /// <summary>
        /// Returns DateTime.MinValue when no item is placed, else the item's placement time.
        /// </summary>
        public static DateTime IsoItemPlacedTime(this IslandVisitorState state) {
            return state.IsoItem == null ? DateTime.MinValue : state.IsoItem.PlacedTime;
        }
    }
}
