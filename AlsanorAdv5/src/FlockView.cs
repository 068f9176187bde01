/*
 * Steers a fixed-capacity flock of Bird instances with boids-style rules. Birds are added through
 * the creation methods, which fill the array from index 0 upward, so Awake must run first. Another
 * component must call ExternalUpdate. Each call averages bird positions into flockCenter. Then,
 * for each bird in array order, it adds separation, alignment, cohesion and target terms to the
 * bird's Acceleration and calls the bird's own ExternalUpdate. A bird's array index is its order,
 * which weights several terms through curves in the shared BirdBehaviourConfig.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Random = UnityEngine.Random;
using DG.Tweening;

public class FlockView : MonoBehaviour {
    const int MaxFlockSize = 100;

    public Bird BirdPrefab;
    public FlockTarget Target;
    public BirdBehaviourConfig BirdBehaviour;
    public DOTweenPath[] FlightPaths;

    public BirdType BirdType;

    Bird[] flock;
    int flockSize;
    /// <summary>
    /// Computed once per pass before any bird updates, so every bird in a pass steers by the same
    /// center even after earlier birds have moved.
    /// </summary>
    Vector3 flockCenter;

    public void Awake()
    {
        flock = new Bird[MaxFlockSize];
        flockSize = 0;
    }
    
    public void ExternalUpdate()
    {
        CalculateFlockCenter();
        for (int i = 0; i < flockSize; i++) {
            Bird bird = flock[i];
            UpdateSeparation(bird, i);
            UpdateAlignment(bird, i);
            UpdateCohesion(bird, i);
            UpdateFlockTarget(bird, i);

            bird.ExternalUpdate();
        }
    }

    Bird CreateBird() {
        // A full flock instantiates nothing, and callers receive null.
        if (flockSize == MaxFlockSize) {
            return null;
        }
        // Each bird is parented under the flock, put on the "Birds" layer, and given the one
        // shared behaviour config.
        var bird = Instantiate(BirdPrefab, transform);
        bird.transform.SetLayer(LayerMask.NameToLayer("Birds"));
        bird.Behaviour = BirdBehaviour;
        flock[flockSize] = bird;
        flockSize++;
        return bird;
    }

    public Bird CreateBirdViewAt(Vector3 position)
    {
        var bird = CreateBird();
        if (bird != null) {
            bird.transform.position = position;
        }
        return bird;
    }

    public void CreateBirdViewAtTarget()
    {
        var bird = CreateBird();
        if (bird != null) {
            // Random.onUnitSphere has length 1, so the bird starts exactly 100 units from the
            // target point in a random direction.
            bird.transform.position = Target.GetTargetPosition(flockSize) + Random.onUnitSphere * 100f;
        }
    }

    public void ResetBirdsPositionsAtTarget()
    {
        for (int i = 0; i < flockSize; i++) {
            Bird bird = flock[i];
            Transform birdTransform = bird.transform;
            birdTransform.position = Target.GetTargetPosition(i);
            // Sets both the transform and Bird.Position and zeroes velocity, so birds restart from
            // rest at their target points.
            bird.Position = birdTransform.position;
            bird.Velocity = Vector3.zero;
        }
    }

    void CalculateFlockCenter()
    {
        flockCenter = Vector3.zero;
        
        for (int i = 0; i < flockSize; i++) {
            Bird bird = flock[i];
            flockCenter += bird.transform.position;
        }
        // An empty flock yields zero instead of dividing by zero.
        flockCenter = flockSize > 0 ? flockCenter / flockSize : Vector3.zero;
    }
    
    void UpdateAlignment(Bird bird, int index)
    {
        float centerDistanceInfluence = GetFlockCenterDistanceInfluence(bird, bird.Behaviour.AlignmentInfluenceOverDistance);
        float orderInfluence = GetOrderInfluence(bird.Behaviour.AlignmentInfluenceOverOrder, index);
        
        Vector3 velocity = Vector3.zero;
        for (int i = 0; i < flockSize; i++) {
            Bird otherBird = flock[i];
            if (bird == otherBird) {
                continue;
            }
            velocity += otherBird.Velocity;
        }
        // Averages only the other birds: with three birds, the two others' velocities are summed
        // and divided by 2. A lone bird gets no alignment.
        velocity = flockSize > 1 ? velocity / (flockSize - 1f) : Vector3.zero;
        bird.Acceleration += bird.Behaviour.AlignmentInfluence * velocity * centerDistanceInfluence * orderInfluence;
    }

    void UpdateCohesion(Bird bird, int index)
    {
        Vector3 birdPosition = bird.transform.position;
        float centerDistanceInfluence = GetFlockCenterDistanceInfluence(bird, bird.Behaviour.CohesionInfluenceOverDistance);
        float orderInfluence = GetOrderInfluence(bird.Behaviour.CohesionInfluenceOverOrder, index);
        
        // The offset is not normalized, so a bird 10 units from the center is pulled twice as hard
        // as one 5 units away, before curve weights.
        Vector3 positionToFlockCenter = flockSize > 1 ? flockCenter - birdPosition : Vector3.zero;
        bird.Acceleration += bird.Behaviour.CohesionInfluence * positionToFlockCenter * centerDistanceInfluence * orderInfluence;
    }

    void UpdateSeparation(Bird bird, int index)
    {
        Vector3 birdPosition;
        Vector3 otherBirdPosition;
        Vector3 separationVector = Vector3.zero;
        int cohesionBirds = 0;
        for (int i = 0; i < flockSize; i++) {
            Bird otherBird = flock[i];
            otherBirdPosition = otherBird.transform.position;
            birdPosition = bird.transform.position;
            if (bird == otherBird) {
                continue;
            }
            if ((birdPosition - otherBirdPosition).magnitude < bird.Behaviour.SeparationDistance) {
                cohesionBirds++;
                separationVector += otherBirdPosition - birdPosition;
            }
        }
        // Negating the averaged offset points away from close neighbours: a single neighbour at +2
        // on x gives (-2, 0, 0).
        separationVector = cohesionBirds > 0 ? -separationVector / cohesionBirds : Vector3.zero;
        bird.Acceleration += bird.Behaviour.SeparationInfluence * separationVector;
    }

    void UpdateFlockTarget(Bird bird, int index)
    {
        float orderInfluence = GetOrderInfluence(bird.Behaviour.TargetInfluenceOverOrder, index);
        // The direction is kept on the bird as well as added to acceleration.
        bird.TargetDirection = Target.GetDirectionTowards(bird.transform.position, index);
        bird.Acceleration += bird.Behaviour.FlockTargetInfluence * bird.TargetDirection * orderInfluence;
    }
    
    float GetOrderInfluence(AnimationCurve curve, int order)
    {
        // Index over count maps order into [0, 1). With 4 birds, indices 0 to 3 read the curve at
        // 0, 0.25, 0.5 and 0.75.
        return curve.Evaluate(order / (float)flockSize);
    }
    
    float GetFlockCenterDistanceInfluence(Bird bird, AnimationCurve curve)
    {
        Vector3 birdPosition = bird.transform.position;
        float maxDiameter = bird.Behaviour.FlockRadius * 2;
        float distance = (flockCenter - birdPosition).magnitude;
        // Clamped to twice FlockRadius, then normalized. With FlockRadius 10, a bird 5 away reads
        // the curve at 0.25, and one 30 away reads it at 1.
        distance = Mathf.Clamp(distance, 0, maxDiameter);
        return curve.Evaluate(distance / maxDiameter);
    }
}
