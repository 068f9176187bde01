/*
 * Declares shared core contracts: blur-camera and doober path and direction options, commands in
 * synchronous, coroutine and result-returning forms, file caching, injection binding, popup-stack
 * notification, scene control, a time scheduler and scroll-rect access. The scheduler builds on
 * the lifecycle-update contract, and scene controllers are disposable.
 */
namespace Alsanor.Adv5.Core {
	public enum BlurCamera {
		Isometry = 0,
		UI = 1,
		All = 2,
		Cafe = 3,
		None = 4,
	}

	public enum DooberFlyDirection {
		FromResource = 0,
		ToResource = 1,
	}

	public enum DooberPathType {
		Linear = 0,
		Bezier = 1,
		ReverseBezier = 2,
	}

	public interface ICellContainer {
		UnityEngine.RectTransform RectTransform { get; }
	}

	public interface ICommand {
		void Execute();
	}

	public interface ICommandAsync {
		System.Collections.IEnumerator Execute();
	}

	/// <summary>
	/// Cache reports its outcome as a bool, while Read wraps its result in an OptionalResult
	/// instead of a plain string; callers may omit md5Hash.
	/// </summary>
	public interface IFileCache {
		bool Cache(string file, string contents);

		Alsanor.Coroutines.OptionalResult<string> Read(string file, string md5Hash = "");
	}

	public interface IInjectionContext {
		void Bind(strange.extensions.injector.api.IInjectionBinder binder);

		void Unbind(strange.extensions.injector.api.IInjectionBinder binder);
	}

	public interface IPopupStackListener {
		void OnStackChanged(System.Type topEntryType);
	}

	/// <summary>
	/// The coroutine variant yields values of T through a generic IEnumerator, while IResultCommand
	/// returns a single T directly.
	/// </summary>
	public interface IResultCommandAsync<T> {
		System.Collections.Generic.IEnumerator<T> Execute();
	}

	public interface IResultCommand<T> {
		T Execute();
	}

	/// <summary>
	/// Brings scene-root wiring, canvas sorting order, camera setup, injection binding and a
	/// coroutine Init together under one disposable contract.
	/// </summary>
	public interface ISceneController : System.IDisposable {
		bool IsInitialized { get; }

		void SetSceneRoot(SceneRoot sceneRoot);

		void SetupCanvas(int sortingOrder);

		void SetupCamera();

		void InitContext(strange.extensions.injector.api.IInjectionBinder binder);

		SceneRoot GetSceneRoot();

		System.Collections.IEnumerator Init();
	}

	public interface ISceneEffectRenderer {
		void RenderWithEffectOverlayCamera(UnityEngine.GameObject itemGameObject);
	}

	public interface ISceneItemTextAnimationFactory {
		UnityEngine.Transform CreateTextAnimation();

		UnityEngine.Vector3 GetItemWorldPosition(SceneItem item);
	}

	/// <summary>
	/// Both Schedule overloads and both ScheduleSecond overloads return an IDisposable handle,
	/// whereas ScheduleOnNextFrame returns nothing and so gives no handle. The recurring flag
	/// defaults to false and the delay defaults to a zero TimeSpan. The Action&lt;DateTime,
	/// float&gt; overloads hand the callback a DateTime and a float.
	/// </summary>
	public interface IScheduler : Alsanor.Adv5.Services.ILifeCycleUpdate, System.IDisposable {
		void Init(System.DateTime epochTime);

		System.IDisposable Schedule(string name, System.Action<System.DateTime, float> action, System.TimeSpan timeSpan, bool recurring = false, System.TimeSpan delay = default(System.TimeSpan));

		System.IDisposable Schedule(string name, System.Action action, System.TimeSpan timeSpan, bool recurring = false, System.TimeSpan delay = default(System.TimeSpan));

		System.IDisposable ScheduleSecond(string name, System.Action tickAction);

		System.IDisposable ScheduleSecond(string name, System.Action<System.DateTime, float> tickAction);

		void ScheduleOnNextFrame(string name, System.Action action);

		double UtcTimeStamp { get; }

		System.DateTime UtcNow { get; }

		System.DateTime LocalNow { get; }
	}

	public interface IScrollRectController {
		UnityEngine.UI.ScrollRect ScrollRect { get; }

		UnityEngine.RectTransform ViewPort { get; }

		UnityEngine.RectTransform Content { get; }

		int CellCount { get; }

		bool Enabled { get; }

		float Velocity { get; }

		float ViewPortPivotPosition { get; }

		float ViewPortSize { get; }

		bool AnyCellContainer { get; }

		ICellContainer FirstOrDefaultCellContainer { get; }

		ICellContainer LastOrDefaultCellContainer { get; }

		System.Collections.Generic.IEnumerable<ICellContainer> GetActiveCells();

		System.Collections.IEnumerator ScrollToCell(ICellContainer target, float duration = 1f);
	}
}
