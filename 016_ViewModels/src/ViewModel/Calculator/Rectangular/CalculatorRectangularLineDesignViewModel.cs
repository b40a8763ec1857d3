/*
 * Calculator-mode line-design view model: it labels the left side as the localized "Bottom" and
 * the right side as "Top", and always shows both SLS and ULS.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;
using System;
using SydeNo.Localisation;
using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Calculator.Rectangular
{
    public class CalculatorRectangularLineDesignViewModel : RectangularLineDesignViewModel, ICalculatorRectangularLineDesignViewModel
    {
        public CalculatorRectangularLineDesignViewModel(int lineNb, IScageFile scageFile, IRectangularSectionGeometry geometry, ISectionCalculationParameters param, Action onChanged)
            : base(lineNb, scageFile, geometry, param, onChanged)
        {
        }

        public override string LeftDescription => LocalizationProvider.Get("Bottom");

        public override string RightDescription => LocalizationProvider.Get("Top");

        public override bool ShowSls => true;

        public override bool ShowUls => true;

        /// <summary>
        /// After the base refresh, change notifications for the two fixed flags are raised again so
        /// bindings read them anew.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            OnPropertyChanged(nameof(ShowSls));
            OnPropertyChanged(nameof(ShowUls));
        }
    }
}
