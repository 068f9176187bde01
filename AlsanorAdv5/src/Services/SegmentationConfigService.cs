/*
 * Keeps the config passed to Init and returns its spender segment; call Init first.
 */
namespace Alsanor.Adv5.Services
{
  public class SegmentationConfigService
  {
    private SegmentationConfig config;

    public void Init(SegmentationConfig config) => this.config = config;

    public string CurrentMatrixSpenderSegment() => config.CurrentSpenderMatrixSegment;
  }
}
