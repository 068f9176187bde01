/*
 * Island two uses the default controller's setup unchanged.
 */
namespace Alsanor.Adv5.Island
{
    public class IslandIsometryEnvironmentIsland2Controller : IslandIsometryEnvironmentIslandDefaultController
    {

    }
}
