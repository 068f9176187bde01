/*
 * Holds the score tally's text fields: the total score, plus a title and subtitle each for the
 * base score and the accuracy, time and hint bonuses.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.HiddenObject {
    public class ScoreTallyView : MonoBehaviour {
        public TextMeshProUGUI ScoreText;
        public TextMeshProUGUI BaseScoreTitle;
        public TextMeshProUGUI BaseScoreSubtitle;
        public TextMeshProUGUI AccuracyBonusTitle;
        public TextMeshProUGUI AccuracyBonusSubtitle;
        public TextMeshProUGUI TimeBonusTitle;
        public TextMeshProUGUI TimeBonusSubtitle;
        public TextMeshProUGUI HintBonusTitle;
        public TextMeshProUGUI HintBonusSubtitle;
    }
}
