/*
 * Disposable object updated with a float delta time; IBackButtonService extends it.
 */
using System;

namespace Alsanor.Adv5.Services
{
    public interface ILifeCycleUpdate : IDisposable
    {
        void Update(float deltaTime);
    }
}
