// Stands in for the Unity engine's SortingGroup: holds the sorting settings the game sets; nothing is drawn.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        string layerName = "Default";
        public int sortingOrder { get; set; }
        public string sortingLayerName { get => layerName; set => layerName = SortingLayer.Register(value); }
        public int sortingLayerID { get => SortingLayer.NameToID(layerName); set => layerName = SortingLayer.IDToName(value); }
    }
}
