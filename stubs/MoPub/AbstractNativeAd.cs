// Stand-in for the MoPub Unity SDK (global namespace): the component base of the native ad types
// the mediation adapters declare.
public abstract class AbstractNativeAd : UnityEngine.MonoBehaviour
{
}
