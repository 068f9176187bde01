/*
 * Requests a rewarded video for an ad unit through the Android SDK, passing the stored
 * coordinates; with no callback inside the given timeout, the base class yields RequestTimedOut.
 */
namespace Alsanor.Adv5.Services
{
  public class RequestAdUnitProcess : AdUnitProcess
  {
    readonly double latitude;
    readonly double longitude;

    protected override string processName => "Request";

    public RequestAdUnitProcess(
      string id,
      double latitude,
      double longitude,
      float timeout ) : base( id, MediationResult.RequestTimedOut, timeout )
    {
      this.latitude = latitude;
      this.longitude = longitude;
    }

    protected override void AdUnitCall()
    {
      MoPubAndroid.RequestRewardedVideo(
        id,
        null,
        null,
        null,
        latitude,
        longitude,
        null );
    }
  }
}
