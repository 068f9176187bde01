/// <summary>
/// Reports a fixed SDK version string through the abstract Version base.
/// </summary>
public class MoPubSDKVersion : Version {
    private const string _number = "5.4.1";

    public MoPubSDKVersion() {
    }

    public override string Number {
        get { return _number; }
    }
}
