/*
 * Node that holds a question, its answers, the correct answer index and an energy cost per wrong
 * answer. Its outgoing connections must all lead to CommandNodes. No Validate override exists, so
 * IsValid comes from the base.
 */
namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections.Generic;
    using ParadoxNotion.Design;

    [Name("Multiple Choice")]
    [Category("Adventure5")]
    [Description("One question, 3 answers.")]
    public class MultipleChoiceNode : AdventureNode
    {
        public string Question = string.Empty;
        public List<string> Answers = new List<string>();
        /// <summary>
        /// Starts at NotSet until an answer is chosen.
        /// </summary>
        public MultipleChoiceComponent.AnswerIndex CorrectAnswer = MultipleChoiceComponent.AnswerIndex.NotSet;
        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public int EnergyPerIncorrectAnswer = 1;

        public override int maxInConnections
        {
            get { return -1; }
        }
        public override int maxOutConnections
        {
            get { return -1; }
        }

        /// <summary>
        /// Only exact CommandNode targets pass. A node with no outgoing connection fails, because
        /// it cannot be a leaf.
        /// </summary>
        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var validOutTargets = new List<Type>();
                validOutTargets.Add(typeof(CommandNode));

                return validOutTargets;
            }
        }
    }
}
