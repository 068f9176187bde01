using System.Collections;
using System.Collections.Generic;
using Alsanor.UnityFramework.AdminTool;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The list returned by LoadCommands is what CompleteCommands takes back. Both are coroutines
    /// that the caller yields on.
    /// </summary>
    public interface IAdminToolService
    {
        /// <summary>
        /// Loads the AdminTool commands.
        /// </summary>
        /// <returns>The AdminTool commands.</returns>
        IEnumerator<List<AdminToolCommand>> LoadCommands();

        /// <summary>
        /// Completes the commands.
        /// </summary>
        /// <param name="commands">The commands to trigger the complete.</param>
        IEnumerator CompleteCommands(List<AdminToolCommand> commands);
    }
}
