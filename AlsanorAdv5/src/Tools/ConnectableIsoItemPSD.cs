/*
 * Loads a layered PSD and takes the layer named origin as the reference point. The exported levels
 * are the direct children of the connectable group that pass IsConnectable. Parse must run first.
 * Export writes each level as a PNG named after its layer. CreateSprites later reads those same
 * PNGs back from the directory and builds sprites pivoted relative to origin.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Tools
{
    public class ConnectableIsoItemPSD : IPSD
    {
        private PsdParser.PSD psd;
        private PSDGraphNode graph;
        private PsdParser.PSDLayer origin;

        private List<PsdParser.PSDLayer> connectables;

        public ConnectableIsoItemPSD()
        {
        }

        public void Parse(string sourceFile)
        {
            psd = PSDExtensions.CreateAndLoad(sourceFile);
            graph = PSDExtensions.CreateGraph(psd);

            // ParseOrigin throws when there is no origin layer, so levels are never read from such
            // a file.
            origin = ParseOrigin();
            connectables = ParseLevels();
        }

        public void Export(string targetDirectory)
        {
            foreach (var level in connectables)
            {
                // Layers with the same name write to the same path, and the later one overwrites
                // the earlier.
                var target = Paths.Combine(targetDirectory, $"{level.name}.png");
                level.ExportPNG(target);
            }
        }

        public List<UnityEngine.Sprite> CreateSprites(string targetDirectory)
        {
            List<UnityEngine.Sprite> sprites = new List<UnityEngine.Sprite>();
            foreach (var level in connectables)
            {
                var target = Paths.Combine(targetDirectory, $"{level.name}.png");
                // The PNG must already exist at this path, so Export must have run on the same
                // directory.
                ImageUtil.Size size = ImageUtil.GetDimensions(target);
                byte[] file = System.IO.File.ReadAllBytes(target);
                UnityEngine.Texture2D texture = new UnityEngine.Texture2D(size.width, size.height, UnityEngine.TextureFormat.ARGB32, false);
                texture.LoadImage(file);
                texture.name = System.IO.Path.GetFileNameWithoutExtension(target);
                // A pixels-per-unit of 1 makes one image pixel one world unit; SpritePivot
                // computes the pivot from this layer and origin.
                UnityEngine.Sprite sprite = UnityEngine.Sprite.Create(texture,
                                                        new UnityEngine.Rect(0, 0, texture.width, texture.height),
                                                        level.SpritePivot(origin),
                                                        1f);
                sprites.Add(sprite);
            }

            return sprites;
        }

        PsdParser.PSDLayer ParseOrigin()
        {
            var originLayerNode = graph.FindChildRecursive("origin");
            if (originLayerNode == null)
                throw new System.Exception("Layer not found: origin");

            return originLayerNode.Layer;
        }

        List<PsdParser.PSDLayer> ParseLevels()
        {
            List<PsdParser.PSDLayer> levels = new List<PsdParser.PSDLayer>();
            PSDGraphNode connectablesNode = graph.FindChildRecursive("connectable");
            // Only direct children of the connectable group are checked, not layers nested deeper.
            foreach (var connectable in connectablesNode.Children)
            {
                if (connectable.Layer.IsConnectable())
                    levels.Add(connectable.Layer);
            }

            return levels;
        }
    }
}
