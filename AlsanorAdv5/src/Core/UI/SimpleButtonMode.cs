namespace Core.UI
{
    /// <summary>
    /// How a SimpleButton shows its pressed state: by swapping its image's sprite, or by
    /// switching between child objects (the normal and the pressed hierarchy).
    /// </summary>
    public enum SimpleButtonMode
    {
        SpriteSwap = 0,
        HierarchySwap = 1,
    }
}
