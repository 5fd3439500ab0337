using System;
using System.Threading.Tasks;

namespace Applications.Epu.UserInterfaceWpf.Models
{
    /// <summary>A task the operator enters by opening its screen and leaves by closing it.</summary>
    /// <typeparam name="T">The actions whose availability the task announces.</typeparam>
    public interface IEnterableTask<T>
    {
        event EventHandler<NavigationLockState> NavigationLockUpdated;

        event EventHandler TaskReloaded;

        Task Enter();

        void Exit();

        /// <summary>
        /// The handler receives true or false as availability changes. View models register their
        /// handlers again after TaskReloaded.
        /// </summary>
        void RegisterActionActivationHandler(T action, Action<bool> handler);
    }
}
