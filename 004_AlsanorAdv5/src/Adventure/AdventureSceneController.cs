using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using NodeCanvas.Framework;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The play area of an adventure scene. Init loads the scene's content from its asset bundle
    /// (SceneConfig.SceneAssetBundleName: the scene of the scene's id and its graph asset
    /// "&lt;scene id&gt;.json", AdventureSceneLayout). SetupAdventureScene builds the scene's items
    /// and its node graph, then a component for every node, linked as the graph's connections say;
    /// ExecuteStartCommands begins the graph's prime scene. A tap on the scene goes to the first
    /// handler of the tap chain that takes the item under it; once the prime scene completes, the
    /// scene is complete (Completed). The scene played is the one the session was prepared for.
    /// </summary>
    public class AdventureSceneController : SceneController<AdventureSceneController, AdventureSceneRoot>
    {
        private const float ItemSize = 120f;
        private readonly NLog.Log Log = NLog.Log.Logger<AdventureSceneController>();

        private readonly Dictionary<SceneItem, InteractableComponent> interactableObjects = new Dictionary<SceneItem, InteractableComponent>();
        private readonly Dictionary<SceneNode, SceneComponent> sceneObjects = new Dictionary<SceneNode, SceneComponent>();
        private readonly Dictionary<LineNode, LineComponent> lineObjects = new Dictionary<LineNode, LineComponent>();
        private readonly Dictionary<MultipleChoiceNode, MultipleChoiceComponent> multipleChoiceObjects = new Dictionary<MultipleChoiceNode, MultipleChoiceComponent>();
        private readonly Dictionary<AdventureNode, AdventureComponent> components = new Dictionary<AdventureNode, AdventureComponent>();
        private readonly Dictionary<AdventureSceneItem, SimpleFeedbackComponent> feedbackComponents = new Dictionary<AdventureSceneItem, SimpleFeedbackComponent>();
        private readonly HandlePointerClickChain tapChain = new HandlePointerClickChain();
        private readonly BlurCameraSnapshotController blur = new BlurCameraSnapshotController();

        private AdventureSceneLayout layout;
        private GameObject scene;
        private bool gesturesActive = true;

        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }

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
        /// The graph of the scene as its layout describes it.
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

        public bool IsBlurred
        {
            get { return blur.IsBlurred; }
        }

        public override IEnumerator Init()
        {
            var config = AdventureSession.SceneConfig;
            var bundleName = config.SceneAssetBundleName();
            return AssetBundleService.LoadScene(bundleName, config.SceneId, true)
                .ContinueWith(() => AssetBundleService.LoadAssetAsync<TextAsset>(bundleName, config.SceneId + ".json"))
                .ContinueWith((TextAsset asset) => layout = AdventureSceneLayout.Parse(asset.text))
                .ContinueWith(() => base.Init());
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
        /// Builds the scene's items under the scene parent, the graph of its layout, and the
        /// components of the graph's nodes with their links.
        /// </summary>
        public void SetupAdventureScene()
        {
            scene = BuildScene();
            scene.transform.SetParent(SceneRoot.SceneParent, true);
            // The receiver takes the taps on everything in the scene.
            SceneRoot.SceneParent.SetParent(SceneRoot.TouchInteractionReceiver.transform, true);
            Graph = layout.BuildGraph(scene);
            Graph.Validate();
            foreach (var node in Graph.allNodes.OfType<AdventureNode>().Where(node => !node.IsValid))
            {
                Log.Warn("invalid node {0} in {1}", node.name, AdventureSession.SceneConfig.SceneId);
            }

            CreateComponents();
            LinkComponents();
            CreateFeedback();
        }

        /// <summary>
        /// A camera that shows the screen's pixels one to one, the scene laid out in them, and the
        /// blur of its picture.
        /// </summary>
        public void SetCameraSizeAndInitBlur()
        {
            var camera = SceneRoot.Camera;
            camera.orthographic = true;
            camera.orthographicSize = Screen.height / 2f;
            camera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10f);
            blur.Init(SceneRoot.BlurEffect);
            blur.CreateComponents();
        }

        /// <summary>
        /// The root's own collider covers the screen behind every item, so a tap beside the items
        /// hits the root alone.
        /// </summary>
        public void SetupCollider()
        {
            var collider = SceneRoot.GetComponent<BoxCollider2D>();
            if (collider == null)
            {
                collider = SceneRoot.gameObject.AddComponent<BoxCollider2D>();
            }

            collider.size = new Vector2(Screen.width, Screen.height);
            collider.offset = new Vector2(Screen.width / 2f, Screen.height / 2f) - (Vector2)SceneRoot.transform.position;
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
                var blocker = InjectionService.Inject(new BlockerV2Component(blockerNode.AdventureSceneItem, blockerNode.NoteText, blockerNode.HasHint, blockerNode.IsTrackingCheckpoint));
                var requirementLine = layout.RequirementLine(blockerNode);
                if (!string.IsNullOrEmpty(requirementLine))
                {
                    blocker.RequirementLine = new LineComponent(requirementLine, blockerNode.AdventureSceneItem);
                }

                return blocker;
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

        private void CreateFeedback()
        {
            foreach (var entry in layout.Feedback(scene))
            {
                feedbackComponents[entry.Key] = InjectionService.Inject(new SimpleFeedbackComponent(entry.Key, entry.Value));
            }
        }

        /// <summary>
        /// The scene's root with a background filling the screen, a container for each scene of
        /// the graph, and the layout's items laid out in rows over it.
        /// </summary>
        private GameObject BuildScene()
        {
            var bundleName = AdventureSession.SceneConfig.SceneAssetBundleName();
            var root = new GameObject(AssetBundleConstants.SceneRootName);
            var background = new GameObject("background");
            background.transform.SetParent(root.transform, false);
            background.AddComponent<SpriteRenderer>();
            background.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 1f);

            var items = layout.ItemNames();
            for (var i = 0; i < items.Count; i++)
            {
                var position = SceneItemRows.Place(i, Screen.width, ItemSize);
                position.z = -1f;
                var sceneItem = SceneItemRows.Create(root.transform, items[i], position, ItemSize, item => item.AddComponent<AdventureSceneItem>());
                var renderer = sceneItem.Item.GetComponent<SpriteRenderer>();
                Coroutines.Coroutines.Start(AssetBundleService.LoadAssetAsyncIfAvailable<Sprite>(bundleName, items[i] + ".png",
                    sprite => renderer.sprite = sprite));
            }

            return root;
        }
    }
}
