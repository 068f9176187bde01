/*
 * Declares a component type that adds no members of its own to AdventureComponent.
 */
namespace Alsanor.Adv5.Adventure
{
    public class CombinePickupsComponent : AdventureComponent
    {
    }
}
