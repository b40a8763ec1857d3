using System.Windows;
using ViewModels.Shared;

namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when a view model requests the opening of a window.
    /// </summary>
    /// <remarks>
    /// Contains configuration options for window display and behavior (modal, resizable, etc.).
    /// </remarks>
    public class OnOpenDialogMessage
    {
        /// <summary>
        /// Gets the view model of the window to open.
        /// </summary>
        public IHandleWindow ViewModel { get; }

        /// <summary>
        /// Gets the optional parent window for owner relationship.
        /// </summary>
        public Window? Parent { get; }

        /// <summary>
        /// Gets a value indicating whether the window should be modal.
        /// </summary>
        public bool IsModal { get; }

        /// <summary>
        /// Gets a value indicating whether the window can be resized.
        /// </summary>
        public bool CanResize { get; }

        /// <summary>
        /// Gets a value indicating whether multiple instances can be opened.
        /// </summary>
        public bool CanOpenMultipleTimes { get; }

        /// <summary>
        /// Gets a value indicating whether to show a loading indicator while the window loads.
        /// </summary>
        public bool ShowLoading { get; }

        /// <summary>
        /// Gets the optional cancel event handler to attach to the window's Closing event.
        /// </summary>
        public System.ComponentModel.CancelEventHandler? CloseAction { get; }

        /// <summary>
        /// Initializes a new instance of the OnOpenDialogMessage class with specified parameters.
        /// </summary>
        /// <param name="vm">The view model of the window to open.</param>
        /// <param name="parent">Optional parent window for the dialog.</param>
        /// <param name="isModal">Whether the window should be modal.</param>
        /// <param name="canResize">Whether the window can be resized.</param>
        /// <param name="canOpenMultipleTimes">Whether multiple instances can be opened simultaneously.</param>
        /// <param name="showLoading">Whether to show a loading indicator during window load.</param>
        /// <param name="closeAction">Optional event handler for the window's Closing event.</param>
        public OnOpenDialogMessage(IHandleWindow vm, Window? parent, bool isModal = false, bool canResize = true, bool canOpenMultipleTimes = false, bool showLoading = false, System.ComponentModel.CancelEventHandler? closeAction = null)
        {
            // The constructor with only the view model forwards null as the parent. All the flags
            // then take their defaults: not modal, resizable, a single instance, and no loading
            // indicator.
            ViewModel = vm;
            Parent = parent;
            IsModal = isModal;
            CanResize = canResize;
            ShowLoading = showLoading;
            // The assignment order has no effect, because each flag is an independent get-only
            // value.
            CanOpenMultipleTimes = canOpenMultipleTimes;
            // The close handler is optional, and when it is null nothing is attached.
            CloseAction = closeAction;
        }
        /// <summary>
        /// Initializes a new instance of the OnOpenDialogMessage class with only the view model.
        /// </summary>
        /// <param name="vm">The view model of the window to open.</param>
        public OnOpenDialogMessage(IHandleWindow vm) : this(vm, null) { }
    }
}
