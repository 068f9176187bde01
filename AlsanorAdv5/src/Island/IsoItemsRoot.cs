/*
 * Scene component that holds the containers, prefabs, effect library and shared materials used to
 * build iso items.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class IsoItemsRoot : MonoBehaviour {
        public Transform IsoItemContainer;
        public Transform GroundTilesContainer;

        public GameObject ShrubHighlightParticleSystem;
        public GameObject LandmarkCelebration;

        public IsoItemEffectLibrary IsoItemEffectLibrary;

        public IsoItemView IsoItemViewPrefab, RegionPrefab, SubRegionPrefab;
        public SpriteRenderer GroundTilePrefab;
        
        [Header("Shared Materials")]
        public Material SelectionMaterial;
        public Material DefaultGroundMaterial;
        public Material DefaultItemsMaterial;

        /// <summary>
        /// Swaps each assigned material for its own runtime copy, so changes made during play leave
        /// the project assets untouched.
        /// </summary>
        void Awake () {
            SelectionMaterial = Instantiate(SelectionMaterial);
            DefaultGroundMaterial = Instantiate(DefaultGroundMaterial);
            DefaultItemsMaterial = Instantiate(DefaultItemsMaterial);
        }
    }
}
