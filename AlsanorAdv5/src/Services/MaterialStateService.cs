/*
 * Keeps two views of the same amounts in step. One is the amounts dictionary, which Init points at
 * the saved materials; the other is a MaterialState list rebuilt from it and updated by every
 * change. All changes go through SetAmount, which writes both. Init has to run first: until then
 * amounts is a private empty dictionary, and changes made to it never reach the saved state.
 */
using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Building materials the player holds: the saved amounts by material id (UserState.Materials),
    /// shown as MaterialState entries that follow every change. Changes run inside a save, like
    /// every state change.
    /// </summary>
    public class MaterialStateService
    {
        [Inject] public IGameStateService GameStateService { private get; set; }

        private IDictionary<string, int> amounts = new Dictionary<string, int>();
        private readonly List<MaterialState> materials = new List<MaterialState>();

        public void Init(IDictionary<string, int> materialAmounts)
        {
            // A null argument gives a fresh dictionary that belongs to no saved state.
            amounts = materialAmounts ?? new Dictionary<string, int>();
            materials.Clear();
            // The list was cleared above, so calling Init again does not leave duplicate entries.
            GameStateService.ManipulateGameState(() =>
            {
                foreach (var pair in amounts)
                {
                    materials.Add(new MaterialState { Id = pair.Key, Amount = pair.Value });
                }
            });
        }

        public IEnumerable<MaterialState> Materials
        {
            get { return materials; }
        }

        public int GetAmount(string materialId)
        {
            int amount;
            // An id that was never stored counts as 0.
            return amounts.TryGetValue(materialId, out amount) ? amount : 0;
        }

        public void Add(RequiredMaterialConfig material)
        {
            // Example: with 3 wood, adding a config of wood 2 stores 5. An id not yet held starts
            // from 0 and gets a new list entry.
            SetAmount(material.Id, GetAmount(material.Id) + material.Amount);
        }

        public bool HasEnough(IEnumerable<RequiredMaterialConfig> required)
        {
            // A null list counts as enough, and so does an empty one, since All is true when there
            // are no elements.
            return required == null || required.All(material => GetAmount(material.Id) >= material.Amount);
        }

        /// <summary>
        /// Takes the materials; nothing is taken unless all are there.
        /// </summary>
        public bool Remove(IEnumerable<RequiredMaterialConfig> required)
        {
            // Checked before anything changes: needing wood 2 and stone 5 while holding wood 3 and
            // stone 4 returns false with wood still at 3.
            if (!HasEnough(required)) return false;
            if (required == null) return true;

            foreach (var material in required)
            {
                SetAmount(material.Id, GetAmount(material.Id) - material.Amount);
            }

            return true;
        }

        private void SetAmount(string materialId, int amount)
        {
            amounts[materialId] = amount;
            // Linear search by id; an id with no entry gets one appended, so the list keeps
            // following the dictionary.
            var entry = materials.FirstOrDefault(material => material.Id == materialId);
            if (entry == null)
            {
                entry = new MaterialState { Id = materialId };
                materials.Add(entry);
            }

            entry.Amount = amount;
        }
    }
}
