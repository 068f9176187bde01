/*
 * ScriptableObject asset, creatable from the editor's asset menu, that stores a list of puzzle
 * templates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Puzzle
{
    [CreateAssetMenu(fileName = "puzzle_template_library",
        menuName = "June's Journey/Puzzle Template Library")]
    public class PuzzleTemplateLibrary : ScriptableObject
    {
        public List<PuzzleTemplate> Templates = new List<PuzzleTemplate>();
    }
}
