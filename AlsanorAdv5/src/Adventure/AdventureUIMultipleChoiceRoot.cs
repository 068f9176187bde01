/*
 * Scene root exposing the list of answer button views and a wrong-answer overlay object, paired
 * with its controller type.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class AdventureUIMultipleChoiceRoot : SceneRoot<AdventureUIMultipleChoiceRoot, 
        AdventureUIMultipleChoiceController>
    {
        public List<MultipleChoiceButtonView> AnswerButtons;
        public UnityEngine.GameObject WrongAnswerScreenOverlay;
    }
}
