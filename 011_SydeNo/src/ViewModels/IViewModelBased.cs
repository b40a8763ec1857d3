using System;

namespace SydeNo.ViewModels
{
    /// <summary>
    /// A view model that reloads from its data and connects to the messenger; disposing it
    /// releases its messenger registrations.
    /// </summary>
    public interface IViewModelBased : IDisposable
    {
        /// <summary>
        /// Order of the view among overlapping views.
        /// </summary>
        int ZIndex { get; set; }

        void Update();

        void Refresh();

        void ConnectMessaging();

        void DisconnectMessaging();
    }

    /// <summary>
    /// An undoable view model over a data context that can be replaced.
    /// </summary>
    public interface IUndoableDataVm<T> : IViewModelBased
    {
        void SetDatas(T context);
    }
}
