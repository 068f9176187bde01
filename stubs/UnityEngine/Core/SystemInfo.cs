// Stands in for the Unity engine's UnityEngine.SystemInfo: what the game asks about the device.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }
}
