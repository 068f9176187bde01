/*
 * Stores a ClubAvatarId in JSON as one dash-joined string of its colour, frame and logo ids, and
 * parses that string back. Any value that is not a ClubAvatarId is written as null. A string that
 * does not split into exactly three integers reads back as a default ClubAvatarId instead of
 * throwing.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Core
{
    public class ClubAvatarIdConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null || !(value is ClubAvatarId))
            {
                writer.WriteNull();
                return;
            }
            ClubAvatarId avatarId = (ClubAvatarId) value;
            // For example, ColorId 3, FrameId 1 and LogoId 12 give "3-1-12".
            writer.WriteValue(string.Format("{0}-{1}-{2}", avatarId.ColorId, avatarId.FrameId, avatarId.LogoId));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token, as WriteJson writes a null id, gives a default id.
            if (reader.TokenType == JsonToken.Null)
            {
                return new ClubAvatarId();
            }
            string value = reader.Value.ToString();
            string[] ids = value.Split('-');

            if (ids.Length == 3)
            {
                ClubAvatarId avatarId = new ClubAvatarId();
                // The parses short-circuit on the first failure, and a partly filled id is then
                // dropped in favour of the default at the end.
                bool valid = int.TryParse(ids[0], out avatarId.ColorId)
                               && int.TryParse(ids[1], out avatarId.FrameId)
                               && int.TryParse(ids[2], out avatarId.LogoId);

                if (valid)
                {
                    return avatarId;
                }
            }

            return new ClubAvatarId();
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(ClubAvatarId);
        }
    }
}
