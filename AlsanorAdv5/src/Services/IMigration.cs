/*
 * A single migration step that changes the GameState it is given.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Services
{
    public interface IMigration
    {
        void Migrate(GameState gameState);
    }
}
