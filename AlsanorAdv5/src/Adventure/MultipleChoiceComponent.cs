/*
 * Holds a question, its answer texts, the correct answer and the energy cost per wrong answer. All
 * are taken from a node at construction and cannot be set from outside afterward.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Adventure
{
    public class MultipleChoiceComponent : AdventureComponent
    {
        public enum AnswerIndex
        {
            /// <summary>
            /// Because NotSet is -1, A, B and C take the values 0, 1 and 2.
            /// </summary>
            NotSet = -1,
            A,
            B,
            C
        }
        public string Question { get; private set; }
        public List<string> Answers { get; private set; }
        public AnswerIndex CorrectAnswer { get; private set; }
        public int EnergyPerIncorrectAnswer { get; private set; }


        public MultipleChoiceComponent(MultipleChoiceNode node)
        {
            Question = node.Question;
            // This shares the node's list instance rather than copying it.
            Answers = node.Answers;
            CorrectAnswer = node.CorrectAnswer;
            EnergyPerIncorrectAnswer = node.EnergyPerIncorrectAnswer;
        }
    }
}
