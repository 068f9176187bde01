/*
 * Keeps the plane untappable until the network config has loaded. Init disables the collider and
 * starts the load, and a successful result turns the collider back on.
 */
namespace Alsanor.Adv5.Island {
public class IsometryPlaneViewController : StaticItemViewController {
private Alsanor.Coroutines.Future<object> loadingFuture;	
public IsometryPlaneViewController() {
}
[Inject]
public Alsanor.Adv5.Services.AlsanorNetworkConfigService AlsanorNetworkConfigService { private get; set; }
/// <summary>
/// Calling Init again starts a second load and replaces the future that Dispose later releases.
/// </summary>
public void Init(IsometryPlaneView view, Alsanor.Adv5.Services.IsoItemState isoItem) {
base.Init(view, isoItem);
view.Collider.enabled = false;
// A result without a value leaves the collider disabled, and the null check skips a view that is
// gone.
this.loadingFuture = Alsanor.Adv5.Core.CoroutinesExtension.StartAndCatch(Alsanor.Coroutines.Coroutines.ContinueWith<Alsanor.Coroutines.OptionalResult<Alsanor.Adv5.Services.AlsanorNetworkConfig>>(this.AlsanorNetworkConfigService.LoadConfig(), (System.Action<Alsanor.Coroutines.OptionalResult<Alsanor.Adv5.Services.AlsanorNetworkConfig>>)((Alsanor.Coroutines.OptionalResult<Alsanor.Adv5.Services.AlsanorNetworkConfig> result) => {
if (result.HasValue && view != null) {
view.Collider.enabled = true;
}
return;
})));
}
// The older tooltip's way to make the plane tappable once its config has loaded.
public void EnableCollider() {
((IsometryPlaneView)View).Collider.enabled = true;
}
/// <summary>
/// Releases the loading future that Init started.
/// </summary>
public override void Dispose() {
Alsanor.Adv5.Core.DisposableExtension.SafeDispose(this.loadingFuture);
}
}
}
