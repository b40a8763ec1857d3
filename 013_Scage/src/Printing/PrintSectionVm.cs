/*
 * A view model for one print section. Its two auto-properties raise no change notice when set, so
 * call RaiseAll after assigning them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using SydeNo.InteractiveDrawing.Utils;

namespace Scage.Printing
{
    public class PrintSectionVm : ObservableRecipient
    {
        public IDrawingService? DrawingService { get; set; }
        public string Title { get; set; }

        public void RaiseAll()
        {
            OnPropertyChanged(nameof(DrawingService));
            OnPropertyChanged(nameof(Title));
        }

    }
}
