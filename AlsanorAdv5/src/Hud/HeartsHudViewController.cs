using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using DG.Tweening;

namespace Alsanor.Adv5.Hud
{
  /// <summary>
  /// Shows the hearts amount and tweens it from a cached snapshot so changes made before the screen
  /// opens still animate.
  /// </summary>
  public class HeartsHudViewController : HudViewController
  {
    /// <summary>
    /// Hearts count that is cached outside of the sers cause it needs to be able to tween from the current value because
    /// it might be that the user did heart mutations before the screen opens.
    /// </summary>
    private CurrencyStateSnapshot cachedCurrencyState = null;

    private Tweener tweener;

    [Inject] public CurrencyStateService CurrencyStateService { private get; set; }

    public override void Init()
    {
      this.cachedCurrencyState = CurrencyStateService.GetCurrencyStateSnapshot();
    }

    public override void OnRegistered(ResourceHudView hudView, HudGroupType groupType)
    {
      base.OnRegistered(hudView, groupType);

      if (!isUpdatePrevented)
      {
        Init();
      }

      dun.AmountText.text = cachedCurrencyState.Hearts.ToString();
    }

    protected override void TweenResource(float duration)
    {
      if (dun == null)
      {
        return;
      }

      // Kill the running tween first so two tweens never write the same text at once.
      this.tweener.SafeKill();

      CurrencyStateSnapshot snapshot = CurrencyStateService.GetCurrencyStateSnapshot();
      // Tweens the cached value itself, so the cache ends equal to the service snapshot when the
      // tween completes.
      this.tweener = DOTween.To(() => cachedCurrencyState.Hearts, x => cachedCurrencyState.Hearts = x, snapshot.Hearts, duration)
        .OnUpdate(() => { dun.AmountText.text = cachedCurrencyState.Hearts.ToString();});
    }

    protected override void TweenResource(int addValue, float duration)
    {
      this.tweener.SafeKill();

      // The cache jumps to the final amount at once; only the local copy animates, so a later
      // tween starts from the true total.
      int tweenValue = cachedCurrencyState.Hearts;
      cachedCurrencyState.Hearts += addValue;
      this.tweener = DOTween.To(() => tweenValue, x => tweenValue = x, cachedCurrencyState.Hearts, duration)
        .OnUpdate(() => { dun.AmountText.text = tweenValue.ToString();});
    }
  }
}
