/*
 * Inspector-assigned renderers, animator and particles for one iso item; Effect is not serialized,
 * so it can't be saved or set in the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class IsoItemView : MonoBehaviour
    {
        public List<SpriteRenderer> GroundTiles;
        public SpriteRenderer Item;
        public SpriteRenderer Shadow;
        public SpriteAnimator Animator;
        public ParticleSystem TopItemParticles;
        
        [NonSerialized]
        public IsoItemEffect Effect;	
    }
}
