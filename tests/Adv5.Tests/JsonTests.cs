/*
 * Checks that a JSONNode property is written inline as raw JSON rather than as a quoted string.
 * The member marked JsonIgnore is left out when writing and stays null when read back. The node
 * read back can still be indexed by key and by position, and a sub-node prints as compact JSON.
 */
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Bridge;
using Xunit;

namespace Adv5.Tests
{
    public class JsonTests
    {
        public class Holder
        {
            public string Name { get; set; }
            public JSONNode Payload { get; set; }
            [global::Alsanor.Foundation.Json.JsonIgnore]
            public string Secret { get; set; }
        }

        [Fact]
        public void RoundTripsANodeAsRawJsonAndDropsIgnoredMembers()
        {
            var holder = new Holder { Name = "a", Payload = JSON.Deserialize("{\"items\":[{\"x\":1}],\"s\":\"t\"}"), Secret = "hidden" };

            string json = JSON.Serialize(holder);
            Assert.Equal("{\"Name\":\"a\",\"Payload\":{\"items\":[{\"x\":1}],\"s\":\"t\"}}", json);

            var back = JSON.Deserialize<Holder>(json);
            Assert.Equal("a", back.Name);
            Assert.Null(back.Secret);
            Assert.Equal("t", back.Payload["s"].AsString());
            Assert.Equal("{\"x\":1}", back.Payload["items"][0].ToString());
        }
    }
}
