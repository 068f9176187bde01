// Stand-in for the native iOS plug-in that reads the device's advertising id (IDFA). There is no
// device here, so the id is the one a device gives when the user limits ad tracking.
public static class IOSAdId
{
    public static string adId = "00000000-0000-0000-0000-000000000000";
}
