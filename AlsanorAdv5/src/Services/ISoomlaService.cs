/*
 * Setup exposed as a single Init call.
 */
namespace Alsanor.Adv5.Services
{
    public interface ISoomlaService
    {
        void Init();
    }
}
