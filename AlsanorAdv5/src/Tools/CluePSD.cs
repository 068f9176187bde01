/*
 * Loads one layered image file into a node graph when constructed, then exports its clues as PNG
 * files. Export first checks the name of every second-level node and collects one message per bad
 * name. If any messages were collected, they are logged together and an exception stops the
 * export. Otherwise each second-level layer is written as parent_child.png under a folder named by
 * the chapter number taken from the file path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Alsanor.Adv5.Tools
{
    public class CluePSD
    {
        private PsdParser.PSD psd;
        private PSDGraphNode graph;
        private string psdPath;
        /// <summary>
        /// Messages from CheckIfValid, printed together by PrintErrors.
        /// </summary>
        private readonly List<string> cluesErrors = new List<string>();

        public CluePSD(string psdPath)
        {
            this.psdPath = psdPath;
            psd = PSDExtensions.CreateAndLoad(psdPath);
            graph = PSDExtensions.CreateGraph(psd);
        }

        public void Export(string target)
        {
            ParseAndValidate();
            if (AnyErrors())
            {
                PrintErrors();
                throw new Exception("Clues Error(s) found, please check console for more details.");
            }

            Export(target, GetChapterId());
        }

        private void ParseAndValidate()
        {
            foreach (var node in graph.Children)
            {
                foreach (var sceneNode in node.Children)
                {
                    CheckIfValid(!ValidationConstants.ContainsInvalidCharacter(sceneNode.Name)
                                    && !ValidationConstants.ContainsWhitespace(sceneNode.Name),
                                 $"Invalid Naming convention for clue {sceneNode.Name}. Skipping file!");
                }
            }
        }

        private void CheckIfValid(bool predicate, string message)
        {
            if (!predicate)
            {
                cluesErrors.Add(message);
            }
        }

        private void PrintErrors()
        {
            var strBuilder = new StringBuilder();
            strBuilder.AppendLine($"Scene {psd.fileName} -> Total Errors: {cluesErrors.Count}");
            for (int i = 0; i < cluesErrors.Count; i++)
            {
                strBuilder.AppendLine($"{i + 1}-{cluesErrors[i]}");
            }

            Debug.LogError(strBuilder);
        }

        private void Export(string target, string chapterId)
        {
            Debug.LogFormat("Export clues for chapter: {0}", chapterId);
            foreach (var node in graph.Children)
            {
                foreach (var sceneNode in node.Children)
                {
                    var fileName = $"{node.Name}_{sceneNode.Name}.png";
                    // For example, chapter 012 and nodes Room and Key give a path combined from
                    // the target, 012 and Room_Key.png.
                    var filePath = Paths.Combine(target, chapterId, fileName);
                    sceneNode.Layer.ExportPNG(filePath);
                }
            }
        }

        private string GetChapterId()
        {
            // Takes three or more digits directly before -clues, so a path ending in 012-clues.psd
            // yields 012. With no match, the group value is an empty string.
            var regex = new Regex(@"(?<chapter>\d{3,})-clues");
            return regex.Match(psdPath).Groups["chapter"].Value;
        }

        private bool AnyErrors()
        {
            return cluesErrors.Count > 0;
        }
    }
}
