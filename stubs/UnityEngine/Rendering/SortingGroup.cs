// Stands in for the Unity engine's SortingGroup: holds the sorting settings the game sets; nothing is drawn.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
