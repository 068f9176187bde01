/*
 * Holds an Inspector-assigned list of clue views; it has no logic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Journal
{
    public class JournalCluesView : MonoBehaviour
    {
        public List<JournalClueView> Clues;
    }
}
