/*
 * Keeps one container per data entry in the ScrollRect's content and lends cell views only to the
 * containers whose area overlaps the viewport. Init must run first: it stores the ScrollRect that
 * every property and method reads, and subscribes HandlePositionChanged to scrolling. UpdateData,
 * RefreshCellContainers, CenterCell and RemoveContainer change containers and then call
 * HandlePositionChanged. That pass takes a controller from the per-type pool, or builds one, for
 * each container coming into sight, and pushes the controllers of containers leaving sight back to
 * the pool. Dispose unsubscribes, disposes every controller ever built and destroys the container
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// A scrolling list that shows many entries with few views: every entry has a container in the
    /// content, but only the containers in sight (or whose controller asks to StayActive) hold a
    /// view; views and controllers leaving sight are kept per controller type and reused.
    /// Subclasses choose the controller type of each entry; the prototype view of that type is
    /// copied for new cells.
    /// </summary>
    public abstract class ScrollRectController<TCellData, TCellViewController, TCellView> : IScrollRectController, IDisposable
        where TCellViewController : CellViewController<TCellData, TCellView>
        where TCellView : MonoBehaviour, ICellView
    {
        /// <summary>
        /// Position in this list is the entry's index; RemoveContainer rewrites the Index of the
        /// containers that follow.
        /// </summary>
        protected readonly List<CellContainer<TCellData, TCellViewController, TCellView>> cellContainers =
            new List<CellContainer<TCellData, TCellViewController, TCellView>>();

        /// <summary>
        /// Controllers here belong to no container; their views sit directly under Content.
        /// </summary>
        private readonly Dictionary<Type, Stack<TCellViewController>> unusedControllers = new Dictionary<Type, Stack<TCellViewController>>();
        /// <summary>
        /// Holds every controller TakeController built, pooled or lent out, so Dispose reaches them
        /// all.
        /// </summary>
        private readonly List<TCellViewController> allControllers = new List<TCellViewController>();
        /// <summary>
        /// Replaced by Init. TakeController indexes it without a check, so a type missing here
        /// throws KeyNotFoundException when a cell of that type comes into sight.
        /// </summary>
        private Dictionary<Type, TCellView> prototypeCells = new Dictionary<Type, TCellView>();
        private Tween scrollTween;

        [Inject]
        public InjectionService CellInjectionService { private get; set; }

        public ScrollRect ScrollRect { get; private set; }

        public RectTransform ViewPort
        {
            // Without a viewport the ScrollRect's own rect is the visible area.
            get { return ScrollRect.viewport != null ? ScrollRect.viewport : (RectTransform)ScrollRect.transform; }
        }

        public RectTransform Content
        {
            get { return ScrollRect.content; }
        }

        public int CellCount
        {
            get { return cellContainers.Count; }
        }

        public bool Enabled { get; private set; }

        public float Velocity
        {
            // A rect that scrolls both ways reports only the vertical speed.
            get { return ScrollRect.vertical ? ScrollRect.velocity.y : ScrollRect.velocity.x; }
        }

        public float ViewPortPivotPosition
        {
            get { return ScrollRect.vertical ? ViewPort.pivot.y : ViewPort.pivot.x; }
        }

        public float ViewPortSize
        {
            get { return ScrollRect.vertical ? ViewPort.rect.height : ViewPort.rect.width; }
        }

        public bool AnyCellContainer
        {
            get { return cellContainers.Count > 0; }
        }

        public CellContainer<TCellData, TCellViewController, TCellView> FirstOrDefaultCellContainer
        {
            get { return cellContainers.FirstOrDefault(); }
        }

        public CellContainer<TCellData, TCellViewController, TCellView> LastOrDefaultCellContainer
        {
            get { return cellContainers.LastOrDefault(); }
        }

        ICellContainer IScrollRectController.FirstOrDefaultCellContainer
        {
            get { return FirstOrDefaultCellContainer; }
        }

        ICellContainer IScrollRectController.LastOrDefaultCellContainer
        {
            get { return LastOrDefaultCellContainer; }
        }

        /// <summary>
        /// prototypeCells gives the view that is copied for each controller type; the prototypes
        /// themselves are hidden.
        /// </summary>
        public void Init(ScrollRect scrollRect, Dictionary<Type, TCellView> prototypeCells)
        {
            ScrollRect = scrollRect;
            this.prototypeCells = prototypeCells;
            // Several controller types may share one prototype, so each distinct view is hidden
            // once.
            foreach (var prototype in prototypeCells.Values.Distinct())
            {
                if (prototype != null)
                {
                    prototype.gameObject.SetActive(false);
                }
            }

            // Each scroll step runs the visibility pass over all containers.
            ScrollRect.onValueChanged.AddListener(OnScrollPositionChanged);
            Enabled = true;
        }

        /// <summary>
        /// Shows the entries: containers are reused in order, added or removed to match, and the
        /// cells in sight are drawn again.
        /// </summary>
        public virtual void UpdateData(List<TCellData> data)
        {
            // Trimming from the end keeps the remaining containers at indices 0 to data.Count - 1;
            // with 5 containers and 3 entries, the containers at 4 and then 3 go.
            while (cellContainers.Count > data.Count)
            {
                RemoveContainer(cellContainers[cellContainers.Count - 1]);
            }

            for (int i = 0; i < data.Count; i++)
            {
                Type controllerType = GetCellViewControllerType(data[i], i);
                if (i < cellContainers.Count)
                {
                    var container = cellContainers[i];
                    // Recycle files the controller under the container's current type, so it must
                    // run before the type is replaced. The container is then inactive until the
                    // pass at the end gives it a controller of the new type.
                    if (container.CellViewControllerType != controllerType)
                    {
                        Recycle(container);
                        container.CellViewControllerType = controllerType;
                    }
                    container.UpdateCellData(data[i]);
                }
                else
                {
                    // New containers start with no controller; the call below activates those in
                    // sight.
                    cellContainers.Add(new CellContainer<TCellData, TCellViewController, TCellView>(CreateContainerTransform(controllerType, i), data[i], i, controllerType));
                }
            }

            HandlePositionChanged();
        }

        protected abstract Type GetCellViewControllerType(TCellData cellData, int index);

        public IEnumerable<ICellContainer> GetActiveCells()
        {
            // ToList gives a snapshot, so callers may iterate while scrolling changes which cells
            // are active.
            return cellContainers.Where(container => container.IsActive).Cast<ICellContainer>().ToList();
        }

        /// <summary>
        /// Draws every shown cell again with its data.
        /// </summary>
        public void RefreshCellContainers()
        {
            foreach (var container in cellContainers)
            {
                // Each container gets its own data back, so its cell is drawn again without new
                // data.
                container.UpdateCellData(container.GetCellData());
            }
            HandlePositionChanged();
        }

        /// <summary>
        /// The controller of the entry, showing it first if it is out of sight.
        /// </summary>
        public TCellViewController GetOrActivateCellViewController(int index)
        {
            // Unlike CenterCell there is no clamp; an index outside the list throws
            // ArgumentOutOfRangeException.
            var container = cellContainers[index];
            if (!container.IsActive)
            {
                // The cell is activated even out of sight; the next visibility pass recycles it
                // unless its controller sets StayActive.
                container.Activate(TakeController(container.CellViewControllerType));
            }
            return container.GetCellViewController();
        }

        public virtual void CenterCell(int index)
        {
            if (cellContainers.Count == 0)
            {
                return;
            }

            // With 10 cells, 12 becomes 9 and -1 becomes 0.
            index = Mathf.Clamp(index, 0, cellContainers.Count - 1);
            // Gives the cell a view before centering, and the velocity reset below keeps inertia
            // from scrolling it away again.
            GetOrActivateCellViewController(index);
            ScrollRect.CenterObject(cellContainers[index].RectTransform);
            ScrollRect.velocity = Vector2.zero;
            HandlePositionChanged();
        }

        public IEnumerator ScrollToCell(ICellContainer target, float duration = 1f)
        {
            scrollTween.SafeKill(false);
            ScrollRect.velocity = Vector2.zero;
            // The returned enumerator does nothing until the caller runs it as a coroutine;
            // HandlePositionChanged is handed to CenterObject as a callback.
            return ScrollRect.CenterObject(target.RectTransform, duration, HandlePositionChanged);
        }

        public void Enable()
        {
            Enabled = true;
            ScrollRect.enabled = true;
        }

        public void Disable()
        {
            Enabled = false;
            // The scroll listener stays subscribed, so moving the position in code still updates
            // the cells.
            ScrollRect.enabled = false;
        }

        /// <summary>
        /// Shows the cells that came into sight and gives up those that left it, unless their
        /// controller asks to stay.
        /// </summary>
        protected void HandlePositionChanged()
        {
            // Every call checks all containers, so its cost grows with the number of entries, not
            // the number shown.
            foreach (var container in cellContainers)
            {
                bool visible = IsInViewPort(container.RectTransform);
                if (visible && !container.IsActive)
                {
                    container.Activate(TakeController(container.CellViewControllerType));
                }
                else if (!visible && container.IsActive && !container.GetCellViewController().StayActive)
                {
                    // A container that is out of sight but marked StayActive keeps its view on
                    // every pass.
                    Recycle(container);
                }
            }
        }

        /// <summary>
        /// Takes the entry out of the list; the entries after it move up one index.
        /// </summary>
        protected void RemoveContainer(CellContainer<TCellData, TCellViewController, TCellView> container)
        {
            // Recycle comes before the lookup, so the controller is pooled even if the container
            // is not in the list.
            Recycle(container);
            int index = cellContainers.IndexOf(container);
            if (index < 0)
            {
                return;
            }

            cellContainers.RemoveAt(index);
            // Recycle has already moved the view under Content, so destroying the container object
            // leaves the pooled view alive.
            UnityEngine.Object.Destroy(container.RectTransform.gameObject);
            // Removing index 2 of 5 turns the former 3 and 4 into 2 and 3.
            for (int i = index; i < cellContainers.Count; i++)
            {
                cellContainers[i].Index = i;
            }
            HandlePositionChanged();
        }

        public virtual void Dispose()
        {
            scrollTween.SafeKill(false);
            if (ScrollRect != null)
            {
                ScrollRect.onValueChanged.RemoveListener(OnScrollPositionChanged);
            }

            // allControllers covers pooled and active controllers alike, so each is disposed once.
            foreach (var controller in allControllers)
            {
                controller.Dispose();
            }
            allControllers.Clear();
            unusedControllers.Clear();

            foreach (var container in cellContainers)
            {
                if (container.RectTransform != null)
                {
                    UnityEngine.Object.Destroy(container.RectTransform.gameObject);
                }
            }
            cellContainers.Clear();
        }

        /// <summary>
        /// The position is not used; visibility is worked out again from the transforms.
        /// </summary>
        private void OnScrollPositionChanged(Vector2 position)
        {
            HandlePositionChanged();
        }

        private void Recycle(CellContainer<TCellData, TCellViewController, TCellView> container)
        {
            // An inactive container has nothing to give back, so a second call does nothing.
            if (!container.IsActive)
            {
                return;
            }

            var controller = container.Deactivate();
            // Passing false keeps the view's local position, rotation and scale as they are, now
            // relative to Content.
            controller.View.transform.SetParent(Content, false);
            Stack<TCellViewController> unused;
            // Each controller type gets its own stack the first time one of its controllers comes
            // back.
            if (!unusedControllers.TryGetValue(container.CellViewControllerType, out unused))
            {
                unused = new Stack<TCellViewController>();
                unusedControllers.Add(container.CellViewControllerType, unused);
            }
            unused.Push(controller);
        }

        /// <summary>
        /// A controller of the type that no cell uses, or a new one with a copy of its prototype.
        /// </summary>
        private TCellViewController TakeController(Type controllerType)
        {
            Stack<TCellViewController> unused;
            // The controller pooled last is reused first.
            if (unusedControllers.TryGetValue(controllerType, out unused) && unused.Count > 0)
            {
                return unused.Pop();
            }

            // controllerType needs a public parameterless constructor and must derive from
            // TCellViewController, or the cast throws InvalidCastException.
            var controller = (TCellViewController)Activator.CreateInstance(controllerType);
            if (CellInjectionService != null)
            {
                // Injection runs before Init, so Init can already use the injected services.
                CellInjectionService.Inject(controller);
            }

            TCellView view = UnityEngine.Object.Instantiate(prototypeCells[controllerType], Content);
            controller.Init(view);
            allControllers.Add(controller);
            return controller;
        }

        /// <summary>
        /// An empty object in the content that keeps the place and size of the entry's cell.
        /// </summary>
        private RectTransform CreateContainerTransform(Type controllerType, int index)
        {
            // The name keeps the index at creation; RemoveContainer does not rename it.
            var containerObject = new GameObject("Cell " + index, typeof(RectTransform));
            var rectTransform = containerObject.GetComponent<RectTransform>();
            rectTransform.SetParent(Content, false);

            TCellView prototype;
            if (prototypeCells.TryGetValue(controllerType, out prototype) && prototype != null)
            {
                var prototypeTransform = prototype.transform as RectTransform;
                if (prototypeTransform != null)
                {
                    // Without a prototype of that type the container keeps its default size.
                    rectTransform.sizeDelta = prototypeTransform.rect.size;
                }
            }
            return rectTransform;
        }

        /// <summary>
        /// Compares the cell's and the viewport's areas in world space; a viewport without a size
        /// (no layout has run) shows everything.
        /// </summary>
        private bool IsInViewPort(RectTransform cell)
        {
            Rect viewRect = ViewPort.rect;
            // Before layout gives the viewport a size, every cell counts as visible and gets a
            // controller.
            if (viewRect.width <= 0f || viewRect.height <= 0f)
            {
                return true;
            }

            Rect viewWorld = WorldRect(ViewPort);
            Rect cellWorld = WorldRect(cell);
            // Rect.Overlaps needs strict overlap; a cell whose edge only touches the viewport edge
            // counts as out of sight.
            return viewWorld.Overlaps(cellWorld);
        }

        private static Rect WorldRect(RectTransform rectTransform)
        {
            Rect rect = rectTransform.rect;
            Vector3 bottomLeft = rectTransform.TransformPoint(new Vector3(rect.xMin, rect.yMin, 0f));
            Vector3 topRight = rectTransform.TransformPoint(new Vector3(rect.xMax, rect.yMax, 0f));
            // Min and max put the corners back in order when rotation or a negative scale swaps
            // them: with an x scale of -1, bottomLeft.x is larger than topRight.x.
            float xMin = Mathf.Min(bottomLeft.x, topRight.x);
            float yMin = Mathf.Min(bottomLeft.y, topRight.y);
            return new Rect(xMin, yMin, Mathf.Max(bottomLeft.x, topRight.x) - xMin, Mathf.Max(bottomLeft.y, topRight.y) - yMin);
        }
    }
}
