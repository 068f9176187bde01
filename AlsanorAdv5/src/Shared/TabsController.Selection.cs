using System.Collections.Generic;

namespace Alsanor.Adv5.Shared
{
    public partial class TabsController<T>
    {
        /// <summary>
        /// A tap on a tab: that tab expands, the others collapse, and the category goes to the
        /// action set with SetSelectCategoryAction. The highlight follows on the tab's animation
        /// event (AnimateHighlight).
        /// </summary>
        private void OnSelectCategory(T category)
        {
            foreach (KeyValuePair<T, TabViewController<T>> keyValuePair in controllers)
            {
                keyValuePair.Value.Expanded = EqualityComparer<T>.Default.Equals(category, keyValuePair.Key);
            }

            if (selectStoreCategoryAction != null)
            {
                selectStoreCategoryAction(category);
            }
        }
    }
}
