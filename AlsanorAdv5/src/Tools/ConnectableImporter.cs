#if UNITY_EDITOR
using UnityEditor;
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services.Definitions;
using UnityPSDImporter;
using LobbyIsland.Island.Services;
using Alsanor.Adv5.Tools.Commands;

namespace Alsanor.Adv5.Tools
{
	public class ConnectableImporter : IsoBaseImporter
	{
        protected override string PSDDirectortyName
        {
            get
            {
                return "connectables";
            }
        }

        protected override IPSD ExportFromPSD(string sourceFile, string targetDirectory)
        {
            var psd = new ConnectableIsoItemPSD();
            psd.Parse(sourceFile);
            psd.Export(targetDirectory);
            return psd;
        }

        protected override void InitItemController(IsoItemController controller)
        {
            controller.Init();
            InjectionService.Inject(new Tools.Commands.UpdateIsoItemPosition(controller)).Execute();
            InjectionService.Inject(new Tools.Commands.UpdateNeighbours(controller)).Execute();
        }

        protected override void UpdateExistingItems(string id, List<Sprite> sprites)
        {
            base.UpdateExistingItems(id, sprites);
            var items = IsoItemManager.GetAllItemsByType(id);
            InjectionService.Inject(new Tools.Commands.UpdateNeighbours(items)).Execute();
        }
	}
}
#endif
