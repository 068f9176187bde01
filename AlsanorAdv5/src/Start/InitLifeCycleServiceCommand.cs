using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine;

namespace Alsanor.Adv5.Start
{
    /// <summary>
    /// Makes the LifeCycle object from its prefab (kept across scenes) and hands it to the
    /// LifeCycleService.
    /// </summary>
    public class InitLifeCycleServiceCommand : ICommand
    {
        private readonly LifeCycle lifeCyclePrefab;

        [Inject] public LifeCycleService LifeCycleService { private get; set; }

        public InitLifeCycleServiceCommand(LifeCycle lifeCyclePrefab)
        {
            this.lifeCyclePrefab = lifeCyclePrefab;
        }

        public void Execute()
        {
            var lifeCycle = lifeCyclePrefab != null
                ? Object.Instantiate(lifeCyclePrefab)
                : new GameObject("LifeCycle").AddComponent<LifeCycle>();
            lifeCycle.name = "LifeCycle";
            Object.DontDestroyOnLoad(lifeCycle.gameObject);
            LifeCycleService.Init(lifeCycle);
        }
    }
}
