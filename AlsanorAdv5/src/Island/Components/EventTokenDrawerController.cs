/*
 * Lets a drawer view controller act as a HUD view controller. The icon's screen position comes
 * from converting the view's world position through CoordinatesConverter. Both FlashIcon overloads
 * ignore their argument and only call SetChestActive(true). All other interface members have empty
 * bodies, so calls to them do nothing.
 */
using UnityEngine;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Hud;
using Component = UnityEngine.Component;

namespace Alsanor.Adv5.Island.Components
{
    public class EventTokenDrawerController : DrawerViewController, IHudViewController
    {
        public EventTokenDrawerController()
        {
        }

        public Vector2 IconScreenPosition()
        {
            return CoordinatesConverter.ToScreenPosition(((Component) view).transform.position);
        }

        public void FlashIcon(float duration)
        {
            SetChestActive(true);
        }

        public void FlashIcon(bool flashingActive)
        {
            SetChestActive(true);
        }

        public void Dispose()
        {
        }

        public void OnRegistered(ResourceHudView view, HudGroupType groupType)
        {
        }

        public void PreventUpdate()
        {
        }

        public void ContinueUpdate()
        {
        }

        public void UpdateResource(bool isAnimated = true)
        {
        }

        public void ForceUpdateResource(bool isAnimated = true)
        {
        }

        public void ForceUpdateResource(int addValue)
        {
        }
    }
}
