/*
 * Asset that holds one item id and level with its sprites, hit collider, shop image, connectables
 * and animation sprites.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class IsoItemViewConfig : ScriptableObject
    {
        public string Id;
        public int Level;
        
        public Sprite Item;
        public Sprite Shadow;
        public PolygonCollider2D Hit;
        public Sprite Shop;
        
        public Sprite[] Connectables;
        public Sprite[] Animations;
    }
}
