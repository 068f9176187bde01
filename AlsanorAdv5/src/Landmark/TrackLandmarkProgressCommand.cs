/*
 * Sends a "landmark" tracking event that records a user action on an iso item. The event carries
 * the item's id, its level, its progress on the level bar, the bars needed for that level and an
 * optional video id. A bird phase is added only when the item is the aviary. The constructor
 * overloads differ only in which of these optional values they set.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Aviary;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Landmark {
    public class TrackLandmarkProgressCommand : ICommand {
        readonly IsoItemState isoItem;
        readonly string userAction;
        readonly string videoId;
        readonly BirdPhase birdPhase;

        /// <summary>
        /// The null is passed as the video id, so neither the bird phase nor the video is set.
        /// </summary>
        public TrackLandmarkProgressCommand(IsoItemState isoItem, string userAction) : this(isoItem, userAction, null) {}

        /// <summary>
        /// This chains to the videoId constructor with a null video id and then stores the phase.
        /// </summary>
        public TrackLandmarkProgressCommand(IsoItemState isoItem, string userAction, BirdPhase birdPhase) : this(isoItem, userAction, null) {
            this.birdPhase = birdPhase;
        }
        
        public TrackLandmarkProgressCommand(IsoItemState isoItem, string userAction, BirdPhase birdPhase, string videoId) : this(isoItem, userAction, videoId) {
            this.birdPhase = birdPhase;
        }
        
        public TrackLandmarkProgressCommand(IsoItemState isoItem, string userAction, string videoId) {
            this.isoItem = isoItem;
            this.userAction = userAction;
            this.videoId = videoId;
        }

        [Inject]
        public ITrackingService TrackingService {
            private get; set;
        }

        /// <summary>
        /// Execute needs isoItem and its Config.Landmark to be non-null, and TrackingService must
        /// be injected before it runs.
        /// </summary>
        public void Execute() {
            var parameters= new Dictionary<string, object>();
            
            parameters.SafeAdd("user_action", userAction);
            parameters.SafeAdd("st1", isoItem.Id);
            parameters.SafeAdd("e1", isoItem.Level.ToString());
            parameters.SafeAdd("e2", isoItem.LevelBarProgress.ToString());
            // The bars-per-level count is taken for the item's current level. For example, at
            // level 2 it is the bar count configured for level 2.
            parameters.SafeAdd("e3", isoItem.Config.Landmark.Dots.GetBarsPerLevel(isoItem.Level).ToString());
            parameters.SafeAdd("vidid", videoId);

            // Only the aviary gets st2, so non-aviary events leave out the bird phase even when
            // one was passed in.
            if (isoItem.IsAviary()) {
                parameters.SafeAdd("st2", birdPhase);
            }

            TrackingService.Track("landmark", parameters);
        }
    }
}
