// Stands in for the SBS tracking core's IConsumer (Alsanor.Services.TrackingCore.Networking): the part that takes
// what a reporter queues and delivers it. The game only names it as the base of its error reporter interface.
namespace Alsanor.Services.TrackingCore.Networking
{
    public interface IConsumer
    {
    }
}
