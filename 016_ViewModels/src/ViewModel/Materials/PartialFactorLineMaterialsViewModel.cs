using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.CalcParameters;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    /// <summary>
    /// PartialFactorLine ViewModel Materials
    /// </summary>
    public class PartialFactorLineMaterialsViewModel(Enum indentifier, IPartialFactorSet partialFactors)
        : PartialFactorLineViewModel(indentifier, partialFactors)
        , IPartialFactorLineMaterialsViewModel
    {
        /// <summary>
        /// Notify change in data to all open windows
        /// </summary>
        public override void Notify()
            => ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.All));
    }
}
