/*
 * Holds the saved photobook progress, with both string lists following one pattern. Private lists
 * carry the JSON and are exposed through GameStateList wrappers. The wrappers are built in the
 * constructor and again after loading, and the lists are copied back into the private fields just
 * before writing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Saved photobook: the photo whose character cards drop now, the cards collected for it, the
    /// photos whose cards are complete but whose puzzle is not solved, and the solved photos.
    /// </summary>
    public class PhotobookState
    {
        [JsonProperty("photo")]
        private string currentPhotoId;

        /// <summary>
        /// Without a cards key the count keeps the initializer's value, 0.
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty("cards")]
        private int collectedCards;

        [JsonProperty("puzzles")]
        private List<string> puzzles = new List<string>();

        [JsonProperty("completed")]
        private List<string> completedPhotos = new List<string>();

        public PhotobookState()
        {
            // Running the deserialize hook here gives an object created in code non-null Puzzles
            // and CompletedPhotos; for a loaded object the hook runs again after the JSON is read.
            OnDeserializedMethod(new StreamingContext());
        }

        [OnSerializing]
        void OnSerializingMethod(StreamingContext context)
        {
            puzzles = new List<string>(Puzzles);
            completedPhotos = new List<string>(CompletedPhotos);
        }

        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context)
        {
            // A JSON null for either list falls back to an empty one instead of a null wrapper.
            Puzzles = new GameStateList<string>(puzzles ?? new List<string>());
            CompletedPhotos = new GameStateList<string>(completedPhotos ?? new List<string>());
        }

        [JsonIgnore]
        public GameStateList<string> Puzzles { get; private set; }

        [JsonIgnore]
        public GameStateList<string> CompletedPhotos { get; private set; }

        [JsonIgnore]
        public string CurrentPhotoId
        {
            get { return currentPhotoId; }
            set
            {
                Assert.InWriteMode();
                currentPhotoId = value;
            }
        }

        [JsonIgnore]
        public int CollectedCards
        {
            get { return collectedCards; }
            set
            {
                Assert.InWriteMode();
                collectedCards = value;
            }
        }
    }
}
