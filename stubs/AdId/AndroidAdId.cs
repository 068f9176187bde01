// Stand-in for the native Android plug-in that reads the device's advertising id. There is no
// device here, so the id is the one a device gives when the user limits ad tracking.
public static class AndroidAdId
{
    public static string adId = "00000000-0000-0000-0000-000000000000";
}
