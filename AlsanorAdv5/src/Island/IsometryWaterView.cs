/*
 * Holds the water renderer and the caustic frames. On destroy it resets the shared material to the
 * first frame, replacing whichever texture the controller last set.
 */
namespace Alsanor.Adv5.Island {
public class IsometryWaterView : UnityEngine.MonoBehaviour {
public UnityEngine.MeshRenderer WaterRenderer;
public UnityEngine.Texture[] causticsTextures;
public int FramesPerSecond = 15;
public IsometryWaterView() {
}
private void OnDestroy() {
if (this.WaterRenderer != null && this.causticsTextures != null && this.causticsTextures.Length > 0) {
this.WaterRenderer.sharedMaterial.SetTexture("_CausicTex", this.causticsTextures[0]);
}
}
}
}
