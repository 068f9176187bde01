/*
 * Editor-created asset holding bird movement tuning: speed bounds, influence weights and
 * distances, plus curves named for distance, order and target distance. It runs no logic and never
 * evaluates its curves, so every value only takes effect through whatever reads these fields.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
  [System.Serializable]
  [CreateAssetMenu(fileName = "bird_behaviour_config", menuName = "June's Journey/Birds Behaviour Config")]
  public class BirdBehaviourConfig : ScriptableObject
  {
    /// <summary>
    /// SpeedMin and SpeedMax form a pair, and nothing here checks that the minimum stays below the
    /// maximum.
    /// </summary>
    [SerializeField]
    public float SpeedMin;

    [SerializeField]
    public float SpeedMax;

    [SerializeField]
    public float AlignmentInfluence; // velocity

    [SerializeField]
    public float CohesionInfluence; // position

    [SerializeField]
    public float SeparationInfluence; // spread

    [SerializeField]
    public float SeparationDistance;

    [SerializeField]
    public float FlockTargetInfluence; // target

    [SerializeField]
    public float FlockRadius; // distance to neighbours

    [SerializeField]
    public AnimationCurve CohesionInfluenceOverDistance;

    [SerializeField]
    public AnimationCurve AlignmentInfluenceOverDistance;

    [SerializeField]
    public AnimationCurve CohesionInfluenceOverOrder;

    [SerializeField]
    public AnimationCurve AlignmentInfluenceOverOrder;
    
    [SerializeField]
    public AnimationCurve TargetInfluenceOverOrder;

    [SerializeField]
    public AnimationCurve SpeedOverTargetDistance;

    [SerializeField]
    public float RotationSpeed;
  }
}
