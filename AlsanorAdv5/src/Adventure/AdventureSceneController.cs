using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using NodeCanvas.Framework;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The play area of an adventure scene. Init loads the scene of the scene's id from its asset
    /// bundle (SceneConfig.SceneAssetBundleName), reported to the loading screen, and the texts of
    /// its lines from the chapter's locale bundle.
    /// SetupAdventureScene takes the loaded scene's root with its items and the node graph that its
    /// graph owner holds, then makes a component for every node, linked as the graph's connections
    /// say, and the feedback of the graph's feedback node; ExecuteStartCommands begins the graph's
    /// prime scene. A tap on the scene goes to the first
    /// handler of the tap chain that takes the item under it; once the prime scene completes, the
    /// scene is complete (Completed). The scene played is the one the session was prepared for.
    /// </summary>
    public class AdventureSceneController : SceneController<AdventureSceneController, AdventureSceneRoot>
    {
        private readonly NLog.Log Log = NLog.Log.Logger<AdventureSceneController>();

        private readonly Dictionary<SceneItem, InteractableComponent> interactableObjects = new Dictionary<SceneItem, InteractableComponent>();
        private readonly Dictionary<SceneNode, SceneComponent> sceneObjects = new Dictionary<SceneNode, SceneComponent>();
        private readonly Dictionary<LineNode, LineComponent> lineObjects = new Dictionary<LineNode, LineComponent>();
        private readonly Dictionary<MultipleChoiceNode, MultipleChoiceComponent> multipleChoiceObjects = new Dictionary<MultipleChoiceNode, MultipleChoiceComponent>();
        private readonly Dictionary<AdventureNode, AdventureComponent> components = new Dictionary<AdventureNode, AdventureComponent>();
        private readonly Dictionary<AdventureSceneItem, SimpleFeedbackComponent> feedbackComponents = new Dictionary<AdventureSceneItem, SimpleFeedbackComponent>();
        private readonly HandlePointerClickChain tapChain = new HandlePointerClickChain();
        private readonly BlurCameraSnapshotController blur = new BlurCameraSnapshotController();

        private GameObject scene;
        private bool gesturesActive = true;

        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }

        [Inject]
        public LoadingController LoadingController { private get; set; }

        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        [Inject]
        public AdventureSceneCommandFactory CommandFactory { private get; set; }

        [Inject]
        public AdventureSceneGestureController SceneGestureController { private get; set; }

        /// <summary>
        /// The graph's prime scene is complete: the adventure scene is done.
        /// </summary>
        public event System.Action Completed = delegate { };

        public Dictionary<IInteractableView, AdventureComponent> SceneLookup { get; } = new Dictionary<IInteractableView, AdventureComponent>();

        /// <summary>
        /// The graph of the scene, as the scene's graph owner holds it.
        /// </summary>
        public Graph Graph { get; private set; }

        /// <summary>
        /// The component of the graph's prime scene; its completion completes the scene.
        /// </summary>
        public SceneComponent StartScene { get; private set; }

        /// <summary>
        /// The item that became live last; feedback lines follow it.
        /// </summary>
        public AdventureSceneItem ActiveItem { get; private set; }

        /// <summary>
        /// The scene loads from its bundle, also in test mode (the adventure start's), where the
        /// scene checked is the bundle's.
        /// </summary>
        public override IEnumerator Init()
        {
            var config = AdventureSession.SceneConfig;
            var bundleName = config.SceneAssetBundleName();
            var monitor = AssetBundleService.CreateDownloadMonitor(bundleName);
            LoadingController.RegisterLoadingProgressReporter(LoadingID.Adventure, monitor);
            return AssetBundleService.LoadScene(bundleName, config.SceneId, true, monitor)
                .ContinueWith(() => DownloadLocales(config))
                .ContinueWith(() => base.Init());
        }

        /// <summary>
        /// The texts of the scene's lines, from the chapter's locale bundle; a round plays on
        /// without them (their keys show).
        /// </summary>
        private IEnumerator DownloadLocales(SceneConfig config)
        {
            var assetName = config.LocalesAdventureSceneLineAssetName(LocalisationService.CurrentBundleLocale);
            return AssetBundleService.LoadLocalisation(config.ChapterLocalesAssetBundleName(), assetName)
                .ContinueWith((JSONNode json) => LocalisationService.ReplaceSceneLocales(json))
                .Catch(e => Log.Warn("no line texts for {0}: {1}", config.SceneId, e.Message));
        }

        public override void Dispose()
        {
            RemoveTouchInteraction();
            base.Dispose();
        }

        public void Register(InteractableComponent component)
        {
            SceneLookup[component.Item] = component;
            interactableObjects[component.Item] = component;
        }

        /// <summary>
        /// An item takes taps only while its step is live.
        /// </summary>
        public bool IsValidSceneItem(SceneItem sceneItem)
        {
            AdventureComponent component;
            return sceneItem is IInteractableView view && SceneLookup.TryGetValue(view, out component) && component.IsActive;
        }

        public bool IsValidFeedbackItem(AdventureSceneItem sceneItem)
        {
            return sceneItem != null && feedbackComponents.ContainsKey(sceneItem) && sceneItem.Collider != null && sceneItem.Collider.enabled;
        }

        public SimpleFeedbackComponent GetFeedbackComponent(AdventureSceneItem sceneItem)
        {
            return feedbackComponents[sceneItem];
        }

        /// <summary>
        /// A blocker became live: the feedback items say what fits it.
        /// </summary>
        public void UpdateFeedback(AdventureSceneItem activeItem)
        {
            ActiveItem = activeItem;
            foreach (var feedback in feedbackComponents.Values)
            {
                feedback.UpdateActiveConditions(activeItem);
            }
        }

        public void RemoveAllListeners()
        {
            foreach (AdventureComponent component in SceneLookup.Values.Concat(components.Values))
            {
                component.OnBegin = delegate { };
                component.OnComplete = delegate { };
            }
        }

        /// <summary>
        /// Puts the loaded scene under the scene parent, and makes the components of its graph's
        /// nodes with their links.
        /// </summary>
        public void SetupAdventureScene()
        {
            scene = GameObject.Find(AssetBundleConstants.SceneRootName);
            scene.transform.SetParent(SceneRoot.SceneParent, true);
            // The receiver takes the taps on everything in the scene.
            SceneRoot.SceneParent.SetParent(SceneRoot.TouchInteractionReceiver.transform, true);
            Graph = scene.GetComponentInChildren<GraphOwner>(true).graph;
            foreach (var node in Graph.allNodes.OfType<AdventureNode>().Where(node => !node.IsValid))
            {
                Log.Warn("invalid node {0} in {1}", node.name, AdventureSession.SceneConfig.SceneId);
            }

            CreateComponents();
            LinkComponents();
            CreateFeedback();
        }

        /// <summary>
        /// A camera that shows the whole of the scene's background, and the blur of its picture.
        /// </summary>
        public void SetCameraSizeAndInitBlur()
        {
            SceneRoot.Camera.ApplySceneCameraSettings(Background().size, Background().center);
            blur.Init(SceneRoot.BlurEffect);
            blur.CreateComponents();
        }

        /// <summary>
        /// The root's own collider covers the scene's background behind every item, so a tap
        /// beside the items hits the root alone.
        /// </summary>
        public void SetupCollider()
        {
            var collider = SceneRoot.GetComponent<BoxCollider2D>();
            if (collider == null)
            {
                collider = SceneRoot.gameObject.AddComponent<BoxCollider2D>();
            }

            collider.size = Background().size;
            collider.offset = Background().center - SceneRoot.transform.position;
            SceneRoot.Collider = collider;
        }

        /// <summary>
        /// The tap chain, most specific first: a pickup, a blocker, an item with feedback lines,
        /// and last a tap beside everything.
        /// </summary>
        public void InitTouches()
        {
            tapChain.Add(InjectionService.Inject(new HandleSceneItem()));
            tapChain.Add(InjectionService.Inject(new HandleBlocker()));
            tapChain.Add(InjectionService.Inject(new HandleSimpleFeedback()));
            tapChain.Add(InjectionService.Inject(new HandleGenericTap()));
            RemoveTouchInteraction();
            SceneRoot.TouchInteractionReceiver.OnPointerClickAction.AddListener(OnPointerClick);
            SceneRoot.TouchInteractionReceiver.OnScrollAction.AddListener(OnScroll);
            SceneRoot.TouchInteractionReceiver.OnPinchAction.AddListener(OnPinch);
        }

        /// <summary>
        /// The graph starts at its prime scene.
        /// </summary>
        public void ExecuteStartCommands()
        {
            if (StartScene == null)
            {
                Log.Warn("no start scene in {0}", AdventureSession.SceneConfig.SceneId);
                return;
            }

            InjectionService.Inject(new DisplaySceneCommand(StartScene)).Execute();
        }

        /// <summary>
        /// A tap at a screen position goes to the items under it, the nearest first, until a
        /// handler takes one.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            var hits = ItemsAt(eventData.position);
            foreach (var hit in hits)
            {
                if (tapChain.Execute(hit, hits.Count))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// A pickup dropped at a screen position: on the blocker that requires it the blocker
        /// opens; on an item with feedback its line for the pickup shows; on the blocker that
        /// wants another pickup the blocker's line shows. False when nothing took it.
        /// </summary>
        public bool UsePickup(PickupComponent pickup, Vector2 screenPosition)
        {
            foreach (var hit in ItemsAt(screenPosition))
            {
                var item = hit.GetComponentInParent<AdventureSceneItem>();
                if (item == null)
                {
                    continue;
                }

                AdventureComponent component;
                var blocker = SceneLookup.TryGetValue(item, out component) ? component as BlockerComponent : null;
                if (blocker != null && blocker.TryUse(pickup))
                {
                    return true;
                }

                if (IsValidFeedbackItem(item) && GetFeedbackComponent(item).ExecuteLines(pickup.Item))
                {
                    return true;
                }

                if (blocker != null && blocker.IsActive && blocker.HasRequirementLine())
                {
                    InjectionService.Inject(new DisplayLineCommand(blocker.GetBlockerLineForCollectedPickups(new List<PickupComponent> { pickup }))).Execute();
                    return true;
                }
            }

            return false;
        }

        public void SetGestureControllerActive(bool active)
        {
            gesturesActive = active;
        }

        public Sprite GetDialogueBackground()
        {
            return SceneRoot.DialogueBackground;
        }

        public IEnumerator DisplayBluredBackground()
        {
            return blur.Blur();
        }

        public IEnumerator UnblurInstantly()
        {
            return blur.Unblur(true);
        }

        private List<Transform> ItemsAt(Vector2 screenPosition)
        {
            var worldPosition = SceneRoot.Camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
            return Physics2D.OverlapPointAll(worldPosition).Select(hit => hit.transform).ToList();
        }

        private void OnScroll(PointerEventData eventData)
        {
            if (gesturesActive)
            {
                SceneGestureController.OnScroll(eventData);
            }
        }

        private void OnPinch(PinchEventData eventData)
        {
            if (gesturesActive)
            {
                SceneGestureController.OnPinch(eventData);
            }
        }

        private void RemoveTouchInteraction()
        {
            if (SceneRoot != null && SceneRoot.TouchInteractionReceiver != null)
            {
                SceneRoot.TouchInteractionReceiver.OnPointerClickAction.RemoveListener(OnPointerClick);
                SceneRoot.TouchInteractionReceiver.OnScrollAction.RemoveListener(OnScroll);
                SceneRoot.TouchInteractionReceiver.OnPinchAction.RemoveListener(OnPinch);
            }
        }

        private void CreateComponents()
        {
            foreach (var node in Graph.allNodes.OfType<AdventureNode>())
            {
                var component = CreateComponent(node);
                if (component == null)
                {
                    continue;
                }

                components[node] = component;
                var interactable = component as InteractableComponent;
                if (interactable != null)
                {
                    interactable.Hide();
                    Register(interactable);
                }
            }

            StartScene = Graph.primeNode is SceneNode ? sceneObjects[(SceneNode)Graph.primeNode] : null;
            if (StartScene != null)
            {
                StartScene.OnComplete += completed => Completed();
            }
        }

        private AdventureComponent CreateComponent(AdventureNode node)
        {
            if (node is PickupNode pickupNode)
            {
                return InjectionService.Inject(new PickupComponent(pickupNode.AdventureSceneItem, pickupNode.NoteText, pickupNode.HasHint, pickupNode.IsTrackingCheckpoint, pickupNode.InventoryRepresentation));
            }

            if (node is BlockerNode blockerNode)
            {
                return InjectionService.Inject(new BlockerV2Component(blockerNode.AdventureSceneItem, blockerNode.NoteText, blockerNode.HasHint, blockerNode.IsTrackingCheckpoint));
            }

            if (node is SceneNode sceneNode)
            {
                return sceneObjects[sceneNode] = new SceneComponent(sceneNode.Scene, sceneNode.IsTrackingCheckpoint);
            }

            if (node is LineNode lineNode)
            {
                return lineObjects[lineNode] = new LineComponent(lineNode.LocalizationString, lineNode.AdventureSceneItem, lineNode.IsTrackingCheckpoint);
            }

            if (node is MultipleChoiceNode choiceNode)
            {
                return multipleChoiceObjects[choiceNode] = new MultipleChoiceComponent(choiceNode);
            }

            if (node is GateNode)
            {
                return new GateComponent();
            }

            if (node is CombinePickupsNode)
            {
                return new CombinePickupsComponent();
            }

            return null;
        }

        /// <summary>
        /// What a node does to the nodes it leads to, when it is triggered: a scene when it opens,
        /// every other node when it is completed.
        /// </summary>
        private void LinkComponents()
        {
            foreach (var node in Graph.allNodes.OfType<AdventureNode>())
            {
                AdventureComponent source;
                if (!components.TryGetValue(node, out source))
                {
                    continue;
                }

                foreach (var target in node.outConnections.Select(connection => connection.targetNode))
                {
                    Link(node, source, target);
                }
            }

            foreach (var gateNode in Graph.GetAllNodesOfType<GateNode>())
            {
                var gate = (GateComponent)components[gateNode];
                gate.SetRequirements(gateNode.inConnections.Select(connection => connection.sourceNode).OfType<InteractableNode>()
                    .Select(requirement => (InteractableComponent)components[requirement]).ToList());
            }
        }

        private void Link(AdventureNode sourceNode, AdventureComponent source, Node target)
        {
            if (target is CommandNode commandNode)
            {
                foreach (var commandTarget in commandNode.outConnections.Select(connection => connection.targetNode))
                {
                    Trigger(sourceNode, source, CommandFactory.Create(commandNode.Type, commandTarget, interactableObjects, sceneObjects, lineObjects, multipleChoiceObjects));
                }
            }
            else if (target is BlockerNode && source is PickupComponent pickup)
            {
                ((BlockerComponent)components[(AdventureNode)target]).SetRequirement(pickup);
            }
            else if (target is CombinePickupsNode)
            {
                var result = target.outConnections.Select(connection => connection.targetNode).OfType<PickupNode>().FirstOrDefault();
                if (result != null && source is PickupComponent input)
                {
                    input.SetCombinableResult((PickupComponent)components[result]);
                }
            }
            else if (target is GateNode)
            {
                var gate = (GateComponent)components[(AdventureNode)target];
                source.AddCompleteCommand(new AddGateRequirementCommand(gate, source));
            }
            else if (sourceNode is GateNode && target is InteractableNode)
            {
                ((GateComponent)source).SetOutgoingComponent((InteractableComponent)components[(AdventureNode)target]);
            }
            else if (sourceNode is CombinePickupsNode && target is PickupNode)
            {
                // The combination's result completes when the pickups are combined; the
                // combination then completes with it.
                components[(AdventureNode)target].AddCompleteCommand(new CompleteCombinePickupsCommand((CombinePickupsComponent)source));
            }
            else if (target is InteractableNode)
            {
                Trigger(sourceNode, source, InjectionService.Inject(new DisplayCommand((InteractableComponent)components[(AdventureNode)target])));
            }
            else if (target is LineNode)
            {
                var line = lineObjects[(LineNode)target];
                if (source is LineComponent previous)
                {
                    previous.next = line;
                }
                else
                {
                    Trigger(sourceNode, source, InjectionService.Inject(new DisplayLineCommand(line)));
                }
            }
            else if (target is CompleteSceneNode)
            {
                var sceneNode = target.outConnections.Select(connection => connection.targetNode).OfType<SceneNode>().FirstOrDefault();
                if (sceneNode != null)
                {
                    Trigger(sourceNode, source, new CompleteSceneCommand(sceneObjects[sceneNode]));
                }
            }
            else if (target is HideNoteUINode)
            {
                Trigger(sourceNode, source, InjectionService.Inject(new HideNoteUICommand()));
            }
        }

        private static void Trigger(AdventureNode sourceNode, AdventureComponent source, ICommand command)
        {
            if (sourceNode is SceneNode)
            {
                source.AddBeginCommand(command);
            }
            else
            {
                source.AddCompleteCommand(command);
            }
        }

        /// <summary>
        /// The graph's feedback: an entry of a blocker's own item gives the blocker's lines for a
        /// tap before its pickup is used on it (its step without a pickup) and for a tap while a
        /// pickup is carried (the pickup's step); every other entry gives its item the lines that
        /// the live blocker and the pickup used on it ask for.
        /// </summary>
        private void CreateFeedback()
        {
            foreach (var entry in Graph.GetAllNodesOfType<SimpleFeedbackNode>().SelectMany(node => node.FeedbackEntries))
            {
                AdventureComponent component;
                var blocker = SceneLookup.TryGetValue(entry.SceneItem, out component) ? component as BlockerComponent : null;
                if (blocker == null)
                {
                    feedbackComponents[entry.SceneItem] = InjectionService.Inject(new SimpleFeedbackComponent(entry.SceneItem, entry.FeedbackSteps));
                    continue;
                }

                foreach (var step in entry.FeedbackSteps.Where(step => step.Blocker == entry.SceneItem && step.Lines.Count > 0))
                {
                    var lines = step.Lines.Select(line => new LineComponent(line, entry.SceneItem)).ToList();
                    for (var i = 1; i < lines.Count; i++)
                    {
                        lines[i - 1].next = lines[i];
                    }

                    if (step.Pickup == null)
                    {
                        blocker.RequirementLine = lines[0];
                    }
                    else
                    {
                        blocker.AddPickupLine((PickupComponent)SceneLookup[step.Pickup], lines[0]);
                    }
                }
            }
        }

        /// <summary>
        /// The bounds of the scene's background picture.
        /// </summary>
        private Bounds Background()
        {
            return scene.transform.Find("background").GetComponent<SpriteRenderer>().bounds;
        }
    }
}
