/*
 * Severity of a validation finding: Warning is 0 and Error is 1.
 */
namespace Alsanor.Adv5.Tools
{
	public enum ValidationLevel
	{
		Warning,
		Error
	}
}
