/*
 * Tracks progress through one list of dialogue lines. Setup stores the lines and volume and
 * rewinds to the first line; callers check HasFinishedDialogue, read GetLine, then IncrementLine.
 * Optional custom backgrounds and a starting funnel step are kept alongside, and the current
 * funnel step is derived from the starting step and the line index.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using UnityEngine;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// Represents one playthrough of a dialogue, with its lines and custom backgrounds.
    /// </summary>
    public class DialogueSession
    {
        public int Volume { get; private set; }

        private int dialogueLineIndex;
        private List<DialogueLineConfig> dialogueLines;
        private Sprite[] backgrounds;
        private FunnelTrackingStep startingFunnelStep;

        public void Setup(List<DialogueLineConfig> lines, int volume)
        {
            Volume = volume;
            dialogueLines = lines;
            dialogueLineIndex = 0;
            startingFunnelStep = FunnelTrackingStep.None;
        }

        /// <summary>
        /// True once the index has passed the last line, so an empty list counts as finished
        /// straight after Setup.
        /// </summary>
        public bool HasFinishedDialogue() => dialogueLineIndex >= dialogueLines.Count;

        public void IncrementLine() => dialogueLineIndex++;

        /// <summary>
        /// Throws once the dialogue has finished, because the index then equals Count.
        /// </summary>
        public DialogueLineConfig GetLine() => dialogueLines[dialogueLineIndex];

        public void SetCustomBackgrounds(Sprite[] backgrounds) => this.backgrounds = backgrounds;

        public void SetStartingFunnelStep(FunnelTrackingStep step) => startingFunnelStep = step;

        public FunnelTrackingStep GetCurrentFunnelStep()
        {
            if (startingFunnelStep != FunnelTrackingStep.None)
            {
                return startingFunnelStep.GetStepByIndex(dialogueLineIndex);
            }

            // Here the starting step is None, so None is returned.
            return startingFunnelStep;
        }

        public Sprite GetCustomBackground(int index)
        {
            if (backgrounds == null || index >= backgrounds.Length)
                return null;

            return backgrounds[index];
        }
    }
}
