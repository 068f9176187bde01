/*
 * Keeps a separate bird camera, its flocks and the island camera in step on each LateUpdate of the
 * scene root. Init builds a fixed 2D basis from the bird camera's facing and creates one flock
 * controller per flock view. It then starts endless flights for geese, starlings and seagulls.
 * Each late update sets the bird camera's zoom. It then either mirrors the island camera into bird
 * space or, while a follow target is set, eases the bird camera to that target and pushes the
 * result back to the island camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island.Environment;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace Alsanor.Adv5.Island
{
    public class BirdsController : SceneController<BirdsController, BirdsRoot>
    {
        /// <summary>
        /// World distance the bird camera sits back along its forward vector from the ground point
        /// it centres on.
        /// </summary>
        private static readonly float CameraDistance = 5000;
        /// <summary>
        /// Stretch applied to the island's second axis when it is mapped onto the camera's
        /// flattened forward direction.
        /// </summary>
        private static readonly float BirdCameraForwardScaleFactor = 1.51f;
        /// <summary>
        /// Smoothing time, in seconds, given to Vector3.SmoothDamp when the camera chases a follow
        /// target.
        /// </summary>
        private static readonly float BirdCameraFollowEasingTime = 0.25f;

        [Inject] public IslandZoomController IslandZoomController { private get; set; }
        [Inject] public IslandMovementController IslandMovementController { private get; set; }
        [Inject] public AviaryStateService AviaryStateService { private get; set; }
        
        /// <summary>
        /// Gates only the per-frame flock view updates; camera syncing runs regardless.
        /// </summary>
        public bool IsUpdateEnabled { private get; set; }

        private readonly Dictionary<BirdType, FlockController> flockControllers = new Dictionary<BirdType, FlockController>();
        /// <summary>
        /// One running flight loop per bird type, kept so Dispose can cancel it.
        /// </summary>
        private readonly Dictionary<BirdType, Future<object>> flightFutures = new Dictionary<BirdType, Future<object>>();

        /// <summary>
        /// Ground at world y = 0, used to find where a follow target's view ray meets the floor.
        /// </summary>
        private Plane groundPlane = new Plane(Vector3.up, 0);

        /// <summary>
        /// Maps island-space (x, y) to ground (x, z) and back; both are set once in
        /// InitSpaceConversionBasis.
        /// </summary>
        private Matrix4x4 toBirdSpaceBasisMatrix;
        private Matrix4x4 toIslandSpaceBasisMatrix;
        /// <summary>
        /// Bird camera forward captured at init; later rotation of the camera is not picked up.
        /// </summary>
        private Vector3 cameraForward;
        private Vector3 cameraPlaneProjectedForward;
        private Vector3 cameraPlaneProjectedRight;
        /// <summary>
        /// SmoothDamp state, kept between frames.
        /// </summary>
        private Vector3 cameraVelocity;

        public IEnumerator Init(Dictionary<BirdType, int> birdAmountByType)
        {
            // InitBirdsCamera builds the basis before subscribing to LateUpdate, so the first
            // callback has valid matrices; flocks must exist before StartFlight looks them up.
            InitBirdsCamera();
            InitFlockControllers(birdAmountByType);
            // Goose flights pass resetPosition true to FlyOverIsland and clear the camera follow
            // target after every pass.
            StartFlight(BirdType.Goose);
            StartFlight(BirdType.Starling);
            StartFlight(BirdType.Seagull);

            IsUpdateEnabled = true;
            return base.Init();
        }

        private void InitBirdsCamera()
        {
            InitSpaceConversionBasis();
            InitCameraUpdates();
        }

        public void StartFlight(BirdType birdType)
        {
            // A bird type with no flock view yields null here.
            var flockController = flockControllers.GetValueOrDefault(birdType);
            flightFutures.SafeAdd(birdType, FlightLoop(flockController, birdType == BirdType.Goose).StartAndCatch());
        }

        public Bird SpawnBird(BirdType birdType)
        {
            // Stays null when no flock exists for the type; otherwise the flock spawns the bird at
            // the aviary transform's position.
            Bird spawnedBird = null;

            var flockController = flockControllers.GetValueOrDefault(birdType);
            if (flockController != null)
            {
                spawnedBird = flockController.SpawnBird(SceneRoot.AviaryPosition.position);
            }

            return spawnedBird;
        }

        public override void Dispose()
        {
            // Stops flock view updates before the flights are cancelled and the flocks disposed.
            IsUpdateEnabled = false;

            foreach (var flightFuture in flightFutures.Values)
            {
                flightFuture?.Cancel();
            }
            flightFutures.Clear();

            foreach (var flockController in flockControllers.Values)
            {
                flockController.SafeDispose();
            }
            flockControllers.Clear();

            base.Dispose();
        }

        private void InitFlockControllers(Dictionary<BirdType, int> birdAmountByType)
        {
            foreach (var flockView in SceneRoot.FlockView)
            {
                // A type missing from birdAmountByType leaves flockCount at 0, so that flock still
                // gets a controller, initialised with zero.
                birdAmountByType.TryGetValue(flockView.BirdType, out var flockCount);

                InitFlock(flockView, flockCount);
            }
        }

        private void InitFlock(FlockView flockView, int flockCount)
        {
            var flockController = new FlockController(flockView);
            flockController.Init(flockCount);
            flockControllers.SafeAdd(flockView.BirdType, flockController);
        }

        /// <summary>
        /// Never ends by itself; each pass waits for a full flyover, and the loop stops only when
        /// Dispose cancels its future.
        /// </summary>
        private IEnumerator FlightLoop(FlockController flockController, bool resetPosition)
        {
            while(true)
            {
                yield return flockController.FlyOverIsland(resetPosition);

                if (resetPosition)
                {
                    AviaryStateService.ResetCameraFollowTarget();
                }
            }
        }

        private void UpdateCameraAndViews()
        {
            UpdateBirdCamera();
            UpdateBirdViews();
        }

        private void UpdateBirdCamera()
        {
            // Zoom is copied every frame so both cameras show the same scale.
            SceneRoot.Camera.orthographicSize = IslandZoomController.GetZoomValue();

            // With no follow target the island camera leads and the bird camera mirrors it.
            if (AviaryStateService.GetCameraFollowTarget() == null)
            {
                TranslateBirdCameraToIslandCamera();
            }
            else
            {
                // Leaving the island bounds drops the follow target and moves neither camera this
                // frame; next frame the island camera leads again.
                if (!IslandMovementController.IsInBounds())
                {
                    AviaryStateService.ResetCameraFollowTarget();
                    return;
                }

                // The bird camera moves first and the island camera is derived from it, reversing
                // the usual direction of the sync.
                TranslateBirdCameraToFollowTarget();
                TranslateIslandCameraToBirdCamera();
            }
        }

        private void TranslateBirdCameraToIslandCamera()
        {
            var islandCameraPosition = IslandMovementController.GetCameraPosition();

            SceneRoot.Camera.transform.position = GetBirdCameraPosition(islandCameraPosition);
        }

        private Vector3 GetIslandCameraPosition(Vector3 birdCameraPosition)
        {
            // Stepping CameraDistance along forward returns to the ground point the camera centres
            // on, because GetBirdCameraPosition placed it exactly that far back; its x and z then
            // pass through the inverse basis, giving an island position with z = 0.
            var birdCameraPositionWithOffset = (Vector4)(birdCameraPosition + cameraForward * CameraDistance);
            return toIslandSpaceBasisMatrix.MultiplyVector(
                new Vector4(birdCameraPositionWithOffset.x, birdCameraPositionWithOffset.z, 0, 0));
        }

        private Vector3 GetBirdCameraPosition(Vector3 islandCameraPosition)
        {
            // Island x and y become ground x and z; island z is not used. Example: with flattened
            // forward (0,0,1) and right (1,0,0), island (10, 10) maps to ground (10, 0, 15.1), and
            // the camera sits 5000 units back along cameraForward from there.
            var positionInBirdSpace = toBirdSpaceBasisMatrix.MultiplyVector(islandCameraPosition);
            return new Vector3(positionInBirdSpace.x, 0, positionInBirdSpace.y) - cameraForward * CameraDistance;
        }

        private void UpdateBirdViews()
        {
            DebugBirdsRelease();

            // Runs after DebugBirdsRelease, so debug spawns still work while updates are off.
            if (IsUpdateEnabled)
            {
                foreach (var flockController in flockControllers.Values)
                {
                    flockController.UpdateFlockView();
                }
            }
        }

        private void TranslateIslandCameraToBirdCamera()
        {
            var birdCameraPosition = SceneRoot.Camera.transform.position;
            var translatedIslandCameraPosition = GetIslandCameraPosition(birdCameraPosition);

            IslandMovementController.SetCameraPosition(translatedIslandCameraPosition);
        }

        private void TranslateBirdCameraToFollowTarget()
        {
            var followTargetPosition = AviaryStateService.GetCameraFollowTarget().position;

            var camFollowTargetRay = new Ray(followTargetPosition, cameraForward);
            // distance is how far along cameraForward the ray from the target travels to reach y =
            // 0.
            groundPlane.Raycast(camFollowTargetRay, out var distance);

            // The target lies on the line from this floor point back along cameraForward, so a
            // camera placed on that line centres it whatever its height.
            var camFloorIntersectionPoint = followTargetPosition + cameraForward * distance;
            var currentCameraPosition = SceneRoot.Camera.transform.position;

            // Position us directly above the desired position
            var targetCameraPosition = camFloorIntersectionPoint - cameraForward * CameraDistance;
            // Velocity carries over between frames, so the easing builds speed across frames.

            // Move camera smoothly there
            var dampPosition = Vector3.SmoothDamp(currentCameraPosition, targetCameraPosition, ref cameraVelocity,
                BirdCameraFollowEasingTime);
            SceneRoot.Camera.transform.position = dampPosition;
        }

        private void InitCameraUpdates()
        {
            SceneRoot.LateUpdateAction += UpdateCameraAndViews;
        }

        private void InitSpaceConversionBasis()
        {
            // Flattened forward and right span the ground plane and become the first two basis
            // columns, the forward one scaled by BirdCameraForwardScaleFactor.
            cameraForward = SceneRoot.Camera.transform.forward;
            cameraPlaneProjectedForward = cameraForward;
            cameraPlaneProjectedForward.y = 0;
            cameraPlaneProjectedForward = Vector3.Normalize(cameraPlaneProjectedForward);

            // Rotating 90° about world Y turns the flattened forward into the camera's horizontal
            // right.
            cameraPlaneProjectedRight = Quaternion.Euler(0, 90, 0) * cameraPlaneProjectedForward;

            toBirdSpaceBasisMatrix = Matrix4x4.identity;
            
            // Row 0 yields ground x and row 1 ground z; the rest stays identity, so island z
            // passes through unchanged.
            toBirdSpaceBasisMatrix[0, 0] = cameraPlaneProjectedRight.x;
            toBirdSpaceBasisMatrix[1, 0] = cameraPlaneProjectedRight.z;
            toBirdSpaceBasisMatrix[0, 1] = cameraPlaneProjectedForward.x * BirdCameraForwardScaleFactor;
            toBirdSpaceBasisMatrix[1, 1] = cameraPlaneProjectedForward.z * BirdCameraForwardScaleFactor;
            
            // Inverted once here so GetIslandCameraPosition can map ground back to island space.
            toIslandSpaceBasisMatrix = toBirdSpaceBasisMatrix.inverse;
        }

        protected override void RemoveListeners()
        {
            // Assigning null removes every handler on LateUpdateAction, not only
            // UpdateCameraAndViews.
            SceneRoot.LateUpdateAction = null;

            base.RemoveListeners();
        }

        private void DebugBirdsRelease()
        {
            // Debug keys are read only when the app environment is CI.
            if (AppEnvironment.GetCurrent() != AppEnvironment.CI)
            {
                return;
            }

            // Shift+Q, W, E and R spawn a seagull, goose, starling and parrot through an injected
            // SpawnBirdCommand; Shift+Space clears the follow target.
            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Q))
            {
                InjectionService.Inject(new SpawnBirdCommand(BirdType.Seagull)).Execute();
            }

            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.W))
            {
                InjectionService.Inject(new SpawnBirdCommand(BirdType.Goose)).Execute();
            }

            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.E))
            {
                InjectionService.Inject(new SpawnBirdCommand(BirdType.Starling)).Execute();
            }

            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
            {
                InjectionService.Inject(new SpawnBirdCommand(BirdType.Parrot)).Execute();
            }
            
            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Space))
            {
                AviaryStateService.ResetCameraFollowTarget();
            }
        }
    }
}
