/*
 * Immutable description of one dialogue character to download: volume, character id, outfit and
 * mood, all set once by the constructor.
 */
namespace Alsanor.Adv5.Characters
{
    public class CharacterDownloadDescription
    {
        public readonly int Volume;
        public readonly string CharacterId;
        public readonly string Outfit;
        public readonly string Mood;

        public CharacterDownloadDescription(int volume, string characterId, string outfit, string mood)
        {
            Volume = volume;
            CharacterId = characterId;
            Outfit = outfit;
            Mood = mood;
        }
    }
}
