/*
 * Scene item that also implements IInteractableView and adds no members.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    public class AdventureSceneItem : SceneItem, IInteractableView
    {
    }
}
