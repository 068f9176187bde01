/*
 * Fills in localised text for the map's water labels and lets callers show or hide one island's
 * label group. Init must run after injection: it stores the view, indexes the groups by island and
 * sets every label's text once. General labels are keyed by their list position, and island labels
 * by island name and compass direction.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    public class WaterLabelsController
    {
        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        private const string IslandLabelScheme = "islandmap.{0}.label.{1}";
        private const string LabelScheme = "islandmap.water.label.{0}";

        private const string North = "north";
        private const string East = "east";
        private const string South = "south";
        private const string West = "west";

        private WaterLabelsView waterLabelsView;
        private Dictionary<IslandId, WaterLabelGroupView> islandLabelLookup = new Dictionary<IslandId, WaterLabelGroupView>();

        public void Init(WaterLabelsView view)
        {
            waterLabelsView = view;
            // ToDictionary throws on duplicate keys, so each island may have at most one group.
            islandLabelLookup = view.GroupLabels.ToDictionary(label => label.Island, label => label);
            InitLabels();
        }

        public void SetActive(IslandId island, bool value)
        {
            // Islands without a group are ignored.
            if (islandLabelLookup.TryGetValue(island, out var labels))
            {
                labels.gameObject.SetActive(value);
            }
        }

        private void InitLabels()
        {
            // water labels
            for (var i = 0; i < waterLabelsView.Labels.Count; i++)
            {
                // Keys are 1-based, so the first label uses islandmap.water.label.1.
                waterLabelsView.Labels[i].Label.text = LocalisationService.GetText(string.Format(LabelScheme, i + 1));
            }

            // island labels
            foreach (var groupLabel in waterLabelsView.GroupLabels)
            {
                // Keys take the form islandmap.<name>.label.<side>, using the name from GetName.
                var islandName = groupLabel.Island.GetName();

                if (groupLabel.North != null)
                {
                    groupLabel.North.text = LocalisationService.GetText(string.Format(IslandLabelScheme, islandName, North));
                }

                if (groupLabel.East != null)
                {
                    groupLabel.East.text = LocalisationService.GetText(string.Format(IslandLabelScheme, islandName, East));
                }

                if (groupLabel.South != null)
                {
                    groupLabel.South.text = LocalisationService.GetText(string.Format(IslandLabelScheme, islandName, South));
                }

                if (groupLabel.West != null)
                {
                    groupLabel.West.text = LocalisationService.GetText(string.Format(IslandLabelScheme, islandName, West));
                }
            }
        }
    }
}
