/*
 * Loads a layered PSD, takes the origin layer as the reference, and treats each group whose name
 * starts with level as one item. Parse must run first. Export writes each group's child that
 * starts with item as a PNG named after the group. CreateSprites reads those PNGs back and pivots
 * each sprite from that item layer relative to origin.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Tools
{
    public class NonConnectablesIsoItemPSD : IPSD
    {
        private PsdParser.PSD psd;
        private PSDGraphNode graph;
        private PsdParser.PSDLayer origin;

        private List<PSDGraphNode> itemLayers;

        public NonConnectablesIsoItemPSD()
        {
        }

        public List<UnityEngine.Sprite> CreateSprites(string targetDirectory)
        {
            List<UnityEngine.Sprite> sprites = new List<UnityEngine.Sprite>();
            foreach (var groupItem in itemLayers)
            {
                // The file name comes from the group, while the pixels and pivot come from its
                // item child, matching what Export wrote.
                var target = Paths.Combine(targetDirectory, $"{groupItem.Name}.png");
                ImageUtil.Size size = ImageUtil.GetDimensions(target);
                byte[] file = System.IO.File.ReadAllBytes(target);
                UnityEngine.Texture2D texture = new UnityEngine.Texture2D(size.width, size.height, UnityEngine.TextureFormat.ARGB32, false);
                texture.LoadImage(file);
                texture.name = System.IO.Path.GetFileNameWithoutExtension(target);
                UnityEngine.Sprite sprite = UnityEngine.Sprite.Create(texture,
                                                        new UnityEngine.Rect(0, 0, texture.width, texture.height),
                                                        groupItem.FindChildStartsWith("item").Layer.SpritePivot(origin),
                                                        1f
                                                        );
                sprites.Add(sprite);
            }

            return sprites;
        }

        public void Parse(string sourceFile)
        {
            psd = PSDExtensions.CreateAndLoad(sourceFile);
            graph = PSDExtensions.CreateGraph(psd);

            origin = ParseOrigin();
            itemLayers = ParseLevels();
        }

        PsdParser.PSDLayer ParseOrigin()
        {
            var originLayerNode = graph.FindChildRecursive("origin");
            if (originLayerNode == null)
                throw new System.Exception("Layer not found: origin");

            return originLayerNode.Layer;
        }

        List<PSDGraphNode> ParseLevels()
        {
            var levels = new List<PSDGraphNode>();
            // Groups are matched only by name prefix, so names such as level1 and level_top both
            // count.
            var levelsGroups = graph.FindChildrenStartsWith("level");
            foreach (var group in levelsGroups)
            {
                levels.Add(group);
            }

            return levels;
        }

        public void Export(string targetDirectory)
        {
            foreach (var it in itemLayers)
            {
                var target = Paths.Combine(targetDirectory, $"{it.Name}.png");
                // Each level group needs a child whose name starts with item; only that child's
                // layer is exported, and the rest of the group is left out.
                it.FindChildStartsWith("item").Layer.ExportPNG(target);
            }
        }
    }
}
