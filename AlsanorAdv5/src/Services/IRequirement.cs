/*
 * A condition checked against RequirementProgress; ToString is redeclared on the interface.
 */
namespace Alsanor.Adv5.Services
{
    public interface IRequirement
    {
        bool IsMet(RequirementProgress progress);

        string ToString();
    }
}
