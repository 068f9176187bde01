/*
 * A debug popup lets a tester grant one unit of a material reward with one of four ids and shows
 * the current coin total and material amounts as a status line. Init wires the buttons and fills
 * the status text. The base init runs after that, and then the popup is displayed. Each give
 * handler builds a one-unit material reward config, claims it through the game-state save
 * callback, and then rebuilds the status text from the currency and material services.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Testing
{
    public class MaterialRewardsTestController : PopupSceneController<MaterialRewardsTestController, MaterialRewardsTestRoot>
    {
        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }
        [Inject]
        public MaterialStateService MaterialStateService { private get; set; }
        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }

        /// <summary>
        /// The buttons are wired and the status text is filled before the returned enumerator runs,
        /// so both are ready when base.Init completes and Display shows the popup.
        /// </summary>
        public override System.Collections.IEnumerator Init()
        {
            AddButtonListener();
            SetCheatStatus();
            return base.Init().ContinueWith(() => Display());
        }

        private void AddButtonListener()
        {
            SceneRoot.GiveCommon.onClick.AddListener(GiveCommon);
            SceneRoot.GiveUncommon.onClick.AddListener(GiveUncommon);
            SceneRoot.GiveRare.onClick.AddListener(GiveRare);
            SceneRoot.GiveEpic.onClick.AddListener(GiveEpic);
            SceneRoot.Close.onClick.AddListener(OnCloseAction);
        }

        /// <summary>
        /// The four give handlers differ only in the material id. Each one grants exactly one unit.
        /// </summary>
        private void GiveCommon()
        {
            var config = new RewardConfig(){
                Amount = 1,
                Type = RewardType.Material,
                Id = "common"
            };

            // The claim is handed to Save as a callback rather than called directly.
            // SetCheatStatus below reads the services as soon as Save returns, so the new amount
            // appears only if the callback has run by then.
            GameStateService.Save(() =>
            {
                RewardControllerFactory.Create(config).Claim();
            });

            SetCheatStatus();
        }

        private void GiveUncommon()
        {
            var config = new RewardConfig()
            {
                Amount = 1,
                Type = RewardType.Material,
                Id = "uncommon"
            };

            GameStateService.Save(() =>
            {
                RewardControllerFactory.Create(config).Claim();
            });

            SetCheatStatus();
        }

        private void GiveRare()
        {
            var config = new RewardConfig()
            {
                Amount = 1,
                Type = RewardType.Material,
                Id = "rare"
            };

            GameStateService.Save(() =>
            {
                RewardControllerFactory.Create(config).Claim();
            });

            SetCheatStatus();
        }

        private void GiveEpic()
        {
            var config = new RewardConfig()
            {
                Amount = 1,
                Type = RewardType.Material,
                Id = "epic"
            };

            GameStateService.Save(() =>
            {
                RewardControllerFactory.Create(config).Claim();
            });

            SetCheatStatus();
        }

        /// <summary>
        /// The text is rebuilt from scratch on each call, so it stays the same size however often
        /// it is refreshed. With 120 coins and materials common 3 and rare 1, it reads "$ 120 |
        /// common x 3 | rare x 1 | ", with a trailing separator. If there are no materials, only
        /// the coin part is shown.
        /// </summary>
        private void SetCheatStatus()
        {
            var statusText = new System.Text.StringBuilder();
            statusText.AppendFormat("$ {0} | ", CurrencyStateService.GetCurrencyStateSnapshot().Coins);
            foreach (var material in MaterialStateService.Materials)
            {
                statusText.AppendFormat("{0} x {1} | ", material.Id, material.Amount);
            }
            SceneRoot.CheatStatus.text = statusText.ToString();
        }

        /// <summary>
        /// Closing only hides the popup; no reward state is touched.
        /// </summary>
        protected override void OnCloseAction()
        {
            Hide();
        }
    }

    /// <summary>
    /// These fields are assigned in the scene; the controller reads them as SceneRoot.
    /// </summary>
    public class MaterialRewardsTestRoot : PopupSceneRoot<MaterialRewardsTestRoot, MaterialRewardsTestController>
    {
        public UnityEngine.UI.Button GiveCommon;
        public UnityEngine.UI.Button GiveUncommon;
        public UnityEngine.UI.Button GiveRare;
        public UnityEngine.UI.Button GiveEpic;
        public UnityEngine.UI.Button Close;
        public TextMeshProUGUI CheatStatus;
    }
}
