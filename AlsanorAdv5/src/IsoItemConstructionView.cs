/*
 * Serialized references for an iso item's construction visuals: an animator, an animation event
 * dispatcher, front and back sprites, two confetti systems, and glow and bow sprites grouped under
 * an Inspector header.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

public class IsoItemConstructionView : MonoBehaviour
{
    public Animator Animator;
    public AnimationEventDispatcher AnimationEventDispatcher;
    public SpriteRenderer[] FrontSprites;
    public SpriteRenderer[] BackSprites;

    public ParticleSystem ConstructionConfetti;
    public ParticleSystem ConstructionFinishedConfetti;

    [Header("animation layers")]
    public SpriteRenderer GlowSprite;
    public SpriteRenderer BowSprite;
    public SpriteRenderer BowSeqSprite;
}
