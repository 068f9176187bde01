/*
 * Carries a resource type and amount; the type-only constructor starts the amount at zero.
 */
namespace Alsanor.Adv5.Core
{
    public struct DooberResource
    {
        public int Amount;
        public ResourceType Type;

        public DooberResource(ResourceType type)
        {
            Type = type;
            Amount = 0;
        }
    }
}
