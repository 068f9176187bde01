namespace Alsanor.Adv5.Services
{
  public class SegmentationConfigService
  {
    private SegmentationConfig config = new SegmentationConfig();

    public void Init(SegmentationConfig config) => this.config = config;

    /// <summary>
    /// Empty (no segment) until Init has supplied the operator's config.
    /// </summary>
    public string CurrentMatrixSpenderSegment() => config.CurrentSpenderMatrixSegment;
  }
}
