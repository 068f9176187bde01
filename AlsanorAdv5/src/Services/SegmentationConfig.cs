/*
 * Holds the spender matrix segment, an empty string when the JSON omits it.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
  public class SegmentationConfig
  {
    [JsonProperty("spender_matrix_segment")]
    public string CurrentSpenderMatrixSegment = string.Empty;
  }
}
