/*
 * Holds an id and an amount whose setters each call Assert.InWriteMode before assigning. All four
 * members carry JsonIgnore, so Newtonsoft.Json skips them.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services {
    public class MaterialState {
        [JsonIgnore]
        string id;

        [JsonIgnore]
        public string Id {
            get { return id; }
            set {
                Assert.InWriteMode();
                id = value;
            }
        }

        [JsonIgnore]
        int amount;

        [JsonIgnore]
        public int Amount {
            get { return amount; }
            set {
                Assert.InWriteMode();
                amount = value;
            }
        }
    }
}
