/*
 * Controller for a text card that ignores its card data and index and always puts one fixed
 * localised subtitle into the view's text field.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class DividerCardViewController : FriendsListCardController
    {
        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        private TextCardView View
        {
            get { return base.View as TextCardView; }
        }
        
        public override void Update(FriendsListCardState data, int index)
        {
            View.Text.text = LocalisationService.GetText("visit_friends.friends_list.subtitle2");
        }
    }
}
