using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// What the upgrade and goldify popups share: one card per material the current level
    /// requires, the step that takes the materials and starts the upgrade, and the flowers the
    /// next level adds.
    /// </summary>
    public static class UpgradeMaterials
    {
        public static void ShowCards(List<MaterialRequirementCard> cards, IsoItemState isoItem, MaterialRequirementCard prefab,
            Transform container, MaterialStateService materialStateService)
        {
            foreach (var card in cards)
            {
                Object.Destroy(card.gameObject);
            }
            cards.Clear();
            foreach (var material in isoItem.CurrentLevelConfig().RequiredMaterials)
            {
                var card = Object.Instantiate(prefab, container);
                var amount = materialStateService.GetAmount(material.Id);
                card.AmountText.text = Mathf.Min(amount, material.Amount) + "/" + material.Amount;
                card.AmountText.color = amount >= material.Amount ? card.FilledAmountTextColor : card.DefaultAmountTextColor;
                card.ProgressBarImage.fillAmount = material.Amount > 0 ? Mathf.Clamp01(amount / (float) material.Amount) : 1f;
                card.CompleteCheckmarkImage.gameObject.SetActive(amount >= material.Amount);
                cards.Add(card);
            }
        }

        /// <summary>
        /// Starts the upgrade (which pays its cost) and, once started, takes the materials; false
        /// and nothing taken when it can't start.
        /// </summary>
        public static bool StartUpgrade(IsoItemState isoItem, InjectionService injectionService, IGameStateService gameStateService,
            MaterialStateService materialStateService)
        {
            var required = isoItem.CurrentLevelConfig().RequiredMaterials;
            var command = injectionService.Inject(new StartUpgradeIsoItemCommand(isoItem));
            command.Execute();
            if (!command.Started)
            {
                return false;
            }

            gameStateService.Save(() => materialStateService.Remove(required));
            return true;
        }

        public static int NextLevelFlowers(IsoItemState isoItem)
        {
            var levels = isoItem.Config.LevelConfigs;
            return isoItem.Level + 1 < levels.Count ? levels[isoItem.Level + 1].Flowers - levels[isoItem.Level].Flowers : 0;
        }
    }
}
