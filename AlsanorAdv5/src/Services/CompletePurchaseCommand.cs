/*
 * Finishes a pending store purchase by finding the product's payment history entry, claiming each
 * reward, marking the entry complete, and recording any holiday sale or life-cycle offer as
 * bought. Rewards come from the offer config when the entry is a life-cycle offer, and otherwise
 * from the product config. Each claimed reward sends an income tracking event. After completion,
 * the price and currency go to Adjust and Facebook. The injected services are read without null
 * checks, so they must be set before Execute runs.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Mailbox;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services {
  public class CompletePurchaseCommand : ICommand {
    private readonly StoreProduct product;
    private readonly NLog.Log Log = NLog.Log.Logger<CompletePurchaseCommand>();

    public CompletePurchaseCommand(StoreProduct product) {
      this.product = product;
    }

    [Inject]
    public PaymentStateService PaymentStateService { private get; set; }

    [Inject]
    public HolidaySalesStateService HolidaySalesStateService { private get; set; }

    [Inject]
    public RewardControllerFactory RewardControllerFactory { private get; set; }

    [Inject]
    public ITrackingService TrackingService { private get; set; }

    [Inject]
    public IAdjustService AdjustService { private get; set; }

    [Inject]
    public IFacebookService FacebookService { private get; set; }

    [Inject]
    public LifeCycleOffersConfigService LifeCycleOffersConfigService { private get; set; }

    [Inject]
    public LifeCycleSaleStateService LifeCycleSaleStateService { private get; set; }

    [Inject]
    public InjectionService InjectionService { private get; set; }

    public void Execute() {
      OptionalResult<PaymentHistoryState> pendingPurchase = PaymentStateService.FindPendingPurchase(product.Config.Id);
      if (pendingPurchase.HasValue) {
        CompletePurchase(pendingPurchase.Value);
      } else {
        // With no pending entry nothing is granted or tracked; only a warning is logged.
        Log.Warn("Could not find pending purchase for product: {0}", product.Config.Id);
      }
    }

    private void CompletePurchase(PaymentHistoryState historyState) {
      List<RewardController> rewardControllers = CreateRewardControllers(historyState);
      ApplyRewards(product.Config.Id, rewardControllers);

      // Checked before the history entry is completed below.
      if (PaymentStateService.IsFirstPurchase()) {
        InjectionService.Inject(new CreateNotificationMailboxMessageCommand("FirstPurchase")).Execute();
      }

      PaymentStateService.CompletePurchase(historyState);

      // A holiday-sale entry counts only when its sale id equals the current sale id; otherwise it
      // falls through to the life-cycle offer check.
      if (historyState.IsHolidaySale() && historyState.SaleId == HolidaySalesStateService.GetSaleId()) {
        HolidaySalesStateService.PurchaseSale();
      } else if (historyState.IsLifeCycleOffer()) {
        LifeCycleSaleStateService.PurchaseOffer(historyState.PackageId, historyState.OfferId);
      }

      TrackPurchase();
    }

    private List<RewardController> CreateRewardControllers(PaymentHistoryState historyState) {
      // For life-cycle offers the offer's rewards replace the product's own rewards entirely.
      if (historyState.IsLifeCycleOffer()) {
        LifeCycleOffersConfig config = LifeCycleOffersConfigService.GetConfig(historyState.OfferId);
        return CreateRewardControllers(config.Rewards);
      }

      return CreateRewardControllers(product.Config.Rewards);
    }

    private List<RewardController> CreateRewardControllers(RewardConfig[] configs) {
      List<RewardController> controllers = new List<RewardController>();
      foreach (RewardConfig config in configs) {
        RewardController controller = RewardControllerFactory.Create(config);
        controllers.Add(controller);
      }

      return controllers;
    }

    private void ApplyRewards(string productId, List<RewardController> rewardControllers) {
      // Rewards are claimed in config order, and each claim is followed by its own income event
      // tagged with the product id as the package.
      foreach (RewardController controller in rewardControllers) {
        controller.Claim();
        TrackIncome(productId, controller);
      }
    }

    /// <summary>
    /// A "transaction tracking" event is sent to Adjust and Facebook and is used to track
    /// conversion.
    /// </summary>
    private void TrackPurchase() {
      // The decimal price is narrowed to double here and further to float for Facebook, so very
      // precise prices can lose digits.
      double purchasePrice = (double) product.LocalizedPrice();
      string currencyCode = product.IsoCurrencyCode();

      AdjustService.TrackPurchase(purchasePrice, currencyCode);

      FacebookService.TrackPurchase((float) purchasePrice, currencyCode);

      // Runs after the purchase was completed, so the event fires only when the total is exactly
      // 3, for example on the third completed purchase and not on later ones.
      if (PaymentStateService.TotalPurchases() == 3) {
        AdjustService.Track(AdjustEventConstants.ThirdPurchase);
      }
    }

    private void TrackIncome(string package, RewardController reward) {
      Dictionary<string, object> trackingParameters = reward.DefaultTrackingParameters();
      // These keys overwrite any values of the same name in the reward's default parameters.
      trackingParameters["stype"] = "transaction";
      trackingParameters["stype2"] = "product";
      trackingParameters["package"] = package;

      TrackingService.Track("income", trackingParameters);
    }
  }
}
