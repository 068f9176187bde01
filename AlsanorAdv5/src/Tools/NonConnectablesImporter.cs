/*
 * Imports non-connectable iso items: each PSD source file is parsed and exported into the target
 * directory. Each created controller is flagged as a ground tile if its type contains "ground",
 * then initialised and positioned through an injected command, in that order.
 */
namespace Alsanor.Adv5.Tools
{
    public class NonConnectablesImporter : IsoBaseImporter
    {
        public NonConnectablesImporter() : base() { }

        protected override string PSDDirectortyName
        {
            get { return "nonconnectables"; }
        }

        protected override IPSD ExportFromPSD(string sourceFile, string targetDirectory)
        {
            // Export item
            var parsedPSD = new NonConnectablesIsoItemPSD();
            parsedPSD.Parse(sourceFile);
            parsedPSD.Export(targetDirectory);

            // Done
            return parsedPSD;
        }

        protected override void InitItemController(IsoItemController controller)
        {
            // Check whether the item is a ground tile
            if (controller.Type.Contains("ground")) {
                // Substring match, so a type such as "ground_02" is flagged. The flag is only ever
                // set true here and is set before Init() runs.
                controller.IsGroundTile = true;
            }

            // Init with the generic method
            controller.Init();

            // Update position
            InjectionService.Inject(new Commands.UpdateIsoItemPosition(controller)).Execute();
        }
    }
}
