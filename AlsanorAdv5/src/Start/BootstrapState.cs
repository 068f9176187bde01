/*
 * Bootstrap outcome: ContinueExecution or PendingHardReload.
 */
namespace Alsanor.Adv5.Start
{
	public enum BootstrapState
	{
		ContinueExecution,
		PendingHardReload
	}
}
