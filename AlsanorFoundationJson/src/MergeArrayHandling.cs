namespace Alsanor.Foundation.Json.Bridge
{
    /// <summary>
    /// How arrays are merged; JsonMergeSettings accepts the range from Concat to Merge.
    /// </summary>
    public enum MergeArrayHandling
    {
        Concat = 0,
        Union = 1,
        Replace = 2,
        Merge = 3
    }
}
