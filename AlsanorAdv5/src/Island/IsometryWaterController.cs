/*
 * Cycles caustic textures on the water's shared material; Init must run before UpdateWater.
 */
namespace Alsanor.Adv5.Island {
public class IsometryWaterController {
private IsometryWaterView view;
private readonly string CausicTextureProperty = "_CausicTex";	
public IsometryWaterController() {
}
public void Init(IsometryWaterView view) {
this.view = view;
}
public void UpdateWater() {
// At 2.5 s and 15 fps, the index is 37, and 37 modulo 8 textures picks frame 5.
int index = (int)(UnityEngine.Time.time * view.FramesPerSecond) % view.causticsTextures.Length;
view.WaterRenderer.sharedMaterial.SetTexture(CausicTextureProperty, view.causticsTextures[index]);
}
}
}
