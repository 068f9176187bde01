using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Tools
{
    /// <summary>
    /// Imports the layered files of one kind of island item: each file under the kind's folder is
    /// exported as PNGs, its sprites are registered under the file name as item id, and one item
    /// of it is placed, or the items of that id already placed take the new sprites.
    /// </summary>
    public abstract class IsoBaseImporter
    {
        [Inject]
        public InjectionService InjectionService { get; set; }

        [Inject]
        public IsoItemFactory IsoItemFactory { get; set; }

        /// <summary>
        /// The items this importer has placed, in import order.
        /// </summary>
        public readonly List<IsoItemController> Items = new List<IsoItemController>();

        protected abstract string PSDDirectortyName { get; }

        protected abstract IPSD ExportFromPSD(string sourceFile, string targetDirectory);

        protected abstract void InitItemController(IsoItemController controller);

        /// <summary>
        /// Reads sourceDirectory/kind/*.psd and writes the PNGs to targetDirectory/kind/id; returns
        /// the ids imported.
        /// </summary>
        public List<string> Import(string sourceDirectory, string targetDirectory)
        {
            var ids = new List<string>();
            var files = Directory.GetFiles(Paths.Combine(sourceDirectory, PSDDirectortyName), "*.psd");
            System.Array.Sort(files);
            foreach (var file in files)
            {
                var id = Path.GetFileNameWithoutExtension(file);
                var target = Paths.Combine(targetDirectory, PSDDirectortyName, id);
                Directory.CreateDirectory(target);
                var sprites = ExportFromPSD(file, target).CreateSprites(target);
                if (IsoItemFactory.HasItem(id))
                {
                    UpdateExistingItems(id, sprites);
                }
                else
                {
                    IsoItemFactory.Register(id, sprites);
                    var controller = IsoItemFactory.CreateItem(id);
                    Items.Add(controller);
                    InitItemController(controller);
                }
                ids.Add(id);
            }
            return ids;
        }

        protected virtual void UpdateExistingItems(string id, List<Sprite> sprites)
        {
            IsoItemFactory.Register(id, sprites);
            foreach (var item in Items.FindAll(item => item.Type == id))
            {
                item.Sprites = sprites;
                item.Init();
            }
        }
    }
}
