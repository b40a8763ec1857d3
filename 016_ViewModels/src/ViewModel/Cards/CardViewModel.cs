/*
 * Base for cards that can be folded and unfolded. A single flag drives two commands, each enabled
 * only in the state the other leaves. Both commands announce a LayoutChangedMessage through the
 * messenger. EmptyViewModel is a card built without a file.
 */
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using SydeNo.ViewModels;
using ViewModels.Messages;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Common;
using CommunityToolkit.Mvvm.ComponentModel;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Cards
{
    /// <summary>
    /// card model base
    /// </summary>
    public abstract class CardViewModel : UndoableDataVm<IScageFile>, ICard
    {
        #region Properties

        bool _isMinimized = false;
        #region ICard Members
        /// <summary>
        /// Returns the runtime type name, for example "EmptyViewModel" for that subclass.
        /// Assignments are ignored.
        /// </summary>
        public string TypeName { get => GetType().Name; set { } }

        #endregion

        #endregion

        protected CardViewModel(IScageFile scageFile) : base(scageFile)
        {
            // Minimize is enabled only while the card is expanded. Executing it folds the card and
            // asks for a layout refresh.
            Minimize = new RelayCommand(() =>
            {
                IsMinimized = true;
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new LayoutChangedMessage());
            },
            () =>
            {
                return IsMinimized == false;
            });

            Maximize = new RelayCommand(() =>
            {
                IsMinimized = false;
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new LayoutChangedMessage());
            },
            () =>
            {
                return IsMinimized == true;
            });
        }

        #region Public Properties

        public bool IsMinimized
        {
            get { return _isMinimized; }
            set
            {
                // Setting the same value returns early, so no notifications are raised. After a
                // real change, both commands re-evaluate CanExecute, so exactly one of them is
                // enabled.
                if (_isMinimized == value)
                    return;

                _isMinimized = value;
                OnPropertyChanged(nameof(IsMinimized));

                Minimize?.NotifyCanExecuteChanged();
                Maximize?.NotifyCanExecuteChanged();
            }
        }

        #endregion



        #region Companion properties

        public RelayCommand Minimize { get; }
        public RelayCommand Maximize { get; }

        #endregion
    }
    public class EmptyViewModel : CardViewModel
    {
        public object? UndoRootValue { get; set; } = 2;

        /// <summary>
        /// Passes null! to the base, so this card carries no file data.
        /// </summary>
        public EmptyViewModel() : base(null!) { }


    }
}
