/*
 * Shows the results of a circular reinforced concrete section check under load as bindable values:
 * bending mobilization, pass flags, the equivalent force and moment, allowable bending, and the
 * shear and crack quantities. Each value is turned into text in the project's unit system. The
 * result object given to the constructor never changes, and every displayed string is rebuilt from
 * it and from _context.ProjectInfos on each read, with nothing cached. Refresh rebuilds the ULS
 * and SLS interaction charts, the SLS stress chart and the section stress drawing, then raises a
 * change for each displayed value so bindings read them again. Two commands copy an interaction
 * chart's series to the clipboard as tab-separated text.
 */
using CommunityToolkit.Mvvm.Input;
using Providers.DataFormater;
using Providers.DrawingService.CircularSection;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Shared;
using ViewModels.ViewModel.Charts;

namespace ViewModels.ViewModel.Calculator.Circular
{
    /// <summary>
    /// Undo support and the shared _context come from the UndoableDataVm base. The scage file
    /// context supplies the unit system, the wall material and the section geometry that the charts
    /// and drawing read.
    /// </summary>
    public class CalculatorCircularLoadResultViewModel
        : UndoableDataVm<IScageFile>, ICalculatorCircularLoadResultViewModel
    {
        #region Fields
        /// <summary>
        /// Kept for the charts and the drawing: its SlsSituation feeds the stress chart, and the
        /// whole object is handed to the drawing service.
        /// </summary>
        private readonly ICircularDesignParameters _designParameters;
        /// <summary>
        /// Assigned only by SetScale, so it is null until the first RefreshDrawing call sets it and
        /// passes it to the drawing service.
        /// </summary>
        private IScalingParameters _modelScale;
        #endregion

        #region Constructors
        /// <summary>
        /// Only stores its inputs and builds empty chart models. Nothing is drawn or formatted
        /// until Refresh or RefreshSync runs.
        /// </summary>
        public CalculatorCircularLoadResultViewModel(
            IScageFile context,
            ICircularLoadSectionResult loadSectionResult,
            ICircularDesignParameters designParameters)
            : base(context)
        {
            // ModelResult has a private setter and no other code here writes it, so the view model
            // shows this one result for its whole lifetime.
            ModelResult = loadSectionResult;
            _designParameters = designParameters;

            // The three chart models are created once and never replaced. Each refresh fills these
            // same instances, so bindings to them stay attached.
            UlsInteractionDiagramOxyModel = new GraphWithTableViewModel();
            SlsInteractionDiagramOxyModel = new GraphWithTableViewModel();
            SlsStresDiagramOxyModel = new GraphWithTableViewModel();
        }
        #endregion
        #region Properties
        public EnumUnitSystem UnitSystem
        {
            // Reading this property throws while the context holds no project infos.
            get => _context.ProjectInfos.UnitSystem;
        }
        /// <summary>
        /// A private shortcut handed to the chart helpers and the drawing service. The public
        /// getters below read _context.ProjectInfos directly, so both routes see the same object.
        /// </summary>
        private IProjectInfos ProjectInfos
        {
            get => _context.ProjectInfos;
        }
        /// <summary>
        /// May be null. Most getters below then return an empty string or false rather than
        /// throwing.
        /// </summary>
        public ICircularLoadSectionResult ModelResult { get; private set; }
        /// <summary>
        /// "F1" keeps one decimal in the current culture, so 0.8734 shows as "0.9".
        /// </summary>
        public string UlsMobilizationRateOfBendingStrength
        {
            get
            {
                if (ModelResult == null)
                    return "";
                return ModelResult.UlsCircularResults.MobilizationRateOfBendingStrength.ToString("F1");
            }
        }
        public string SlsMobilizationRateOfBendingStrength
        {
            get
            {
                if (ModelResult == null)
                    return "";
                return ModelResult.SlsCircularResults.MobilizationRateOfBendingStrength.ToString("F1");
            }
        }
        /// <summary>
        /// A missing result counts as a failed check, so the view never shows a pass without data.
        /// </summary>
        public bool UlsCheck
        {
            get
            {
                if (ModelResult == null)
                    return false;
                return ModelResult.UlsCircularResults.IsValid;
            }
        }
        public bool SlsCheck
        {
            get
            {
                if (ModelResult == null)
                    return false;
                return ModelResult.SlsCircularResults.IsValid;
            }
        }
        /// <summary>
        /// Item1 of the equivalent torsor is the normal force. It is formatted as kilonewtons and
        /// converted to the project's unit system when read.
        /// </summary>
        public string UlsEquivalentTorsorN
        {
            get
            {
                if (ModelResult == null)
                    return "";
                return DataFormatter.Formater<Force>(ModelResult.UlsCircularResults.EquivalentTorsor.Item1, EnumDataFormat.KiloNewtonForce)
                    .Get(_context.ProjectInfos.UnitSystem);
            }
        }
        public string SlsEquivalentTorsorN
        {
            get
            {
                if (ModelResult == null)
                    return "";
                return DataFormatter.Formater<Force>(ModelResult.SlsCircularResults.EquivalentTorsor.Item1, EnumDataFormat.KiloNewtonForce)
                    .Get(_context.ProjectInfos.UnitSystem);
            }
        }
        /// <summary>
        /// Item2 of the same torsor is the moment, formatted with the kilonewton-metre torque
        /// format.
        /// </summary>
        public string UlsEquivalentTorsorM
        {
            get
            {
                if (ModelResult == null)
                    return "";
                return DataFormatter.Formater<Torque>(ModelResult.UlsCircularResults.EquivalentTorsor.Item2, EnumDataFormat.KiloNewtonMeterTorque)
                    .Get(_context.ProjectInfos.UnitSystem);
            }
        }
        public string SlsEquivalentTorsorM
        {
            get
            {
                if (ModelResult == null)
                    return "";
                return DataFormatter.Formater<Torque>(ModelResult.SlsCircularResults.EquivalentTorsor.Item2, EnumDataFormat.KiloNewtonMeterTorque)
                    .Get(_context.ProjectInfos.UnitSystem);
            }
        }
        /// <summary>
        /// Uses the same torque format as the torsor moment, so the allowable and acting bending
        /// values appear in the same unit.
        /// </summary>
        public string UlsAllowableBending
        {
            get
            {
                if (ModelResult == null)
                    return "";
                return DataFormatter.Formater<Torque>(ModelResult.UlsCircularResults.AllowableBending, EnumDataFormat.KiloNewtonMeterTorque)
                    .Get(_context.ProjectInfos.UnitSystem);
            }
        }
        public string SlsAllowableBending
        {
            get
            {
                if (ModelResult == null)
                    return "";
                return DataFormatter.Formater<Torque>(ModelResult.SlsCircularResults.AllowableBending, EnumDataFormat.KiloNewtonMeterTorque)
                    .Get(_context.ProjectInfos.UnitSystem);
            }
        }
        /// <summary>
        /// The unit label properties depend only on the project's unit system, not on ModelResult,
        /// so they stay filled even with no result.
        /// </summary>
        public string AreaUnit
        {
            get => DataFormatToStringConverter.Convert(EnumDataFormat.SquareCentimeterArea, _context.ProjectInfos.UnitSystem);
        }

        public string AreaPerLengthUnit
        {
            get => DataFormatToStringConverter.Convert(EnumDataFormat.SquareCentimeterAreaPerMeter, _context.ProjectInfos.UnitSystem);
        }
        public string ForceUnit
        {
            get => DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, _context.ProjectInfos.UnitSystem);
        }

        public string TorqueUnit
        {
            get => DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, _context.ProjectInfos.UnitSystem);
        }

        public string LengthUnit
        {
            get => DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, _context.ProjectInfos.UnitSystem);
        }

        public string MilimeterLengthUnit
        {
            get => DataFormatToStringConverter.Convert(EnumDataFormat.MilimeterLength, _context.ProjectInfos.UnitSystem);
        }
        public string PressureUnit
        {
            get => DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, _context.ProjectInfos.UnitSystem);
        }
        #region Shear
        /// <summary>
        /// Shear values come only from the ULS results. "F2" gives two decimals, for example 2.5
        /// becomes "2.50".
        /// </summary>
        public string CotTheta
        {
            get => ModelResult == null ? "" : ModelResult.UlsCircularResults.UlsShearResults.CotTheta.ToString("F2");
        }
        /// <summary>
        /// VRdc, VRdMax and Ved share the force format, so the three can be compared in one unit.
        /// </summary>
        public string VRdc
        {
            get => ModelResult == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.UlsCircularResults.UlsShearResults.VRdc, EnumDataFormat.KiloNewtonForce)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        public string VRdMax
        {
            get => ModelResult == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.UlsCircularResults.UlsShearResults.VRdMax, EnumDataFormat.KiloNewtonForce)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        public string Ved
        {
            get => ModelResult == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.UlsCircularResults.UlsShearResults.VEd, EnumDataFormat.KiloNewtonForce)
                        .Get(_context.ProjectInfos.UnitSystem);
        }

        /// <summary>
        /// The available, minimum and needed transverse steel areas all use the square-centimetre
        /// area format, matching AreaUnit.
        /// </summary>
        public string AsTrans
        {
            get => ModelResult == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.UlsCircularResults.UlsShearResults.AsTransAvailable, EnumDataFormat.SquareCentimeterArea)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        public string AsTransMin
        {
            get => ModelResult == null
                    ? ""
                    : DataFormatter.Formater(ModelResult.UlsCircularResults.UlsShearResults.AsTransMin, EnumDataFormat.SquareCentimeterArea)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        public string AsTransNeeded
        {
            get => ModelResult == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.UlsCircularResults.UlsShearResults.AsTransNeeded, EnumDataFormat.SquareCentimeterArea)
                        .Get(_context.ProjectInfos.UnitSystem);
        }

        /// <summary>
        /// The three shear flags return false when there is no result, in the same way as UlsCheck
        /// and SlsCheck.
        /// </summary>
        public bool IsEffortValid
        {
            get => ModelResult == null ? false : ModelResult.UlsCircularResults.UlsShearResults.IsValidShearEffort;
        }

        public bool IsValidShearReinforcementArea
        {
            get => ModelResult == null
                    ? false
                    : ModelResult.UlsCircularResults.UlsShearResults.IsValidShearReinforcementArea;
        }

        public bool IsUlsShearValid
        {
            get => ModelResult == null ? false : ModelResult.UlsCircularResults.UlsShearResults.IsValid;
        }
        #endregion
        #region Crack
        /// <summary>
        /// The crack getters guard with ?. on SlsCircularResults and test SlsCrackSideResults for
        /// null. If either is absent, the getter returns an empty string instead of throwing.
        /// </summary>
        public string AsTensioned
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.AsTraction, EnumDataFormat.SquareCentimeterArea)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        public string SigmaS
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.SigmaS, EnumDataFormat.MegaPascalPressure)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        /// <summary>
        /// A strain difference is very small, so "E2" is used. 0.000123 shows as "1.23E-004".
        /// </summary>
        public string EpsilonSmMinusEpsilonCm
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : ModelResult.SlsCircularResults.SlsCrackSideResults.EpsilonSmMinusEpsilonCm.ToString("E2");
        }
        public string SrMax
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.SrMax, EnumDataFormat.MeterLength)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        public string Wk
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.Wk, EnumDataFormat.MilimeterLength)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        public string Bw
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.Bw, EnumDataFormat.MeterLength)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        /// <summary>
        /// Unlike most lengths here, this one passes an explicit three-decimal pattern to Get, as
        /// do EquivalentBarDiameter and C.
        /// </summary>
        public string Hceff
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.Hceff, EnumDataFormat.MeterLength)
                        .Get(_context.ProjectInfos.UnitSystem, "{0:0.000}");
        }

        public string Aceff
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.Aceff, EnumDataFormat.SquareCentimeterArea)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        public string EquivalentBarDiameter
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.EquivalentBarDiameter, EnumDataFormat.MeterLength)
                        .Get(_context.ProjectInfos.UnitSystem, "{0:0.000}");
        }
        /// <summary>
        /// Kt and AlphaE are plain numbers with two decimals. RhoPeff and K1 to K4 use three, so
        /// 0.0123 shows as "0.012".
        /// </summary>
        public string Kt
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : ModelResult.SlsCircularResults.SlsCrackSideResults.Kt.ToString("F2");
        }
        public string Fcteff
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.Fcteff, EnumDataFormat.MegaPascalPressure)
                        .Get(_context.ProjectInfos.UnitSystem);
        }
        public string RhoPeff
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : ModelResult.SlsCircularResults.SlsCrackSideResults.RhoPeff.ToString("F3");
        }
        public string AlphaE
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : ModelResult.SlsCircularResults.SlsCrackSideResults.AlphaE.ToString("F2");
        }
        public string C
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : DataFormatter.Formater(
                        ModelResult.SlsCircularResults.SlsCrackSideResults.C, EnumDataFormat.MeterLength)
                        .Get(_context.ProjectInfos.UnitSystem, "{0:0.000}");
        }
        public string K1
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : ModelResult.SlsCircularResults.SlsCrackSideResults.K1.ToString("F3");
        }
        public string K2
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : ModelResult.SlsCircularResults.SlsCrackSideResults.K2.ToString("F3");
        }
        public string K3
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : ModelResult.SlsCircularResults.SlsCrackSideResults.K3.ToString("F3");
        }
        public string K4
        {
            get => ModelResult.SlsCircularResults?.SlsCrackSideResults == null
                    ? ""
                    : ModelResult.SlsCircularResults.SlsCrackSideResults.K4.ToString("F3");
        }
        #endregion

        /// <summary>
        /// These chart models are filled by the helper classes in the refresh methods below, not by
        /// this class directly.
        /// </summary>
        public IGraphWithTableViewModel UlsInteractionDiagramOxyModel { get; private set; }
        public IGraphWithTableViewModel SlsInteractionDiagramOxyModel { get; private set; }
        public IGraphWithTableViewModel SlsStresDiagramOxyModel { get; private set; }
        /// <summary>
        /// Null until the first RefreshDrawing call. A new instance is made on each drawing
        /// refresh, so bindings must follow the property change rather than hold the old object.
        /// </summary>
        public ICalculatorSectionGeometrySlsStressDrawingService? SectionGeometrySlsStressDrawingService { get; private set; }
        #endregion

        #region Commands
        private ICommand? _copyUlsInteractionDiagramToClipboardCommand;
        /// <summary>
        /// Created on the first read and cached in the backing field, so the binding gets the same
        /// command each time. The ULS copy asks for the extra concrete-only columns.
        /// </summary>
        public ICommand CopyUlsInteractionDiagramToClipboardCommand
        {
            get
            {
                if (_copyUlsInteractionDiagramToClipboardCommand == null)
                    _copyUlsInteractionDiagramToClipboardCommand = new RelayCommand(() =>
                    {
                        CopyInteractionDiagramToClipboard(UlsInteractionDiagramOxyModel, true);
                    });
                return _copyUlsInteractionDiagramToClipboardCommand;
            }
        }
        private ICommand? _copySlsInteractionDiagramToClipboardCommand;
        /// <summary>
        /// Same lazy pattern as the ULS command, but passes false, so the SLS copy has only the
        /// region, force and moment columns.
        /// </summary>
        public ICommand CopySlsInteractionDiagramToClipboardCommand
        {
            get
            {
                if (_copySlsInteractionDiagramToClipboardCommand == null)
                    _copySlsInteractionDiagramToClipboardCommand = new RelayCommand(() =>
                    {
                        CopyInteractionDiagramToClipboard(SlsInteractionDiagramOxyModel, false);
                    });
                return _copySlsInteractionDiagramToClipboardCommand;
            }
        }


        #endregion

        #region Charts methods
        /// <summary>
        /// Returns before any chart is finished. The ULS refresh is started without waiting, and
        /// the two SLS charts run one after the other on a pool thread. Each chart raises its own
        /// property change when it completes.
        /// </summary>
        private void RefreshDiagrams()
        {
            RefreshUlsInteractionDiagramAsync();

            // Utilisation de Task.Run pour rafraîchir les diagrammes ELS dans un thread séparé
            Task.Run(async () =>
            {
                // The SLS interaction chart is awaited before the stress chart starts, so the two
                // never fill their models at the same time.
                await RefreshSlsInteractionDiagramAsync();
                await RefreshSlsStressDiagramAsync();
            });
        }
        /// <summary>
        /// Blocks the caller until all three charts are filled, then rebuilds the drawing on the
        /// calling thread. Running the awaits inside Task.Run keeps their continuations off the
        /// caller's synchronization context, so blocking on the result does not wait for the
        /// blocked thread. It does not raise the text-value notifications that Refresh raises.
        /// </summary>
        public void RefreshSync()
        {
            Task.Run(async () =>
            {
                await RefreshUlsInteractionDiagramAsync();
                await RefreshSlsInteractionDiagramAsync();
                await RefreshSlsStressDiagramAsync();
            }).GetAwaiter().GetResult();
            // The drawing is rebuilt only after the charts have finished, which is the ordering
            // this synchronous path guarantees.
            RefreshDrawing();
        }

        /// <summary>
        /// A new helper built with the current ProjectInfos is made on every call, so a change of
        /// unit system is picked up at the next refresh.
        /// </summary>
        private async Task RefreshSlsStressDiagramAsync()
        {
            StressDiagramChartHelper helper = new(ProjectInfos);
            // The stress chart needs the wall material and the SLS situation as well as the
            // result, which is why the design parameters are kept in a field.
            await helper.UpdateStressDiagramAsync(SlsStresDiagramOxyModel, ModelResult, _context.ReinforcedConcreteCalculator.WallMaterial, _designParameters.SlsSituation);
            // Raised after the helper finishes filling the existing model, so the view redraws the
            // updated series.
            OnPropertyChanged("SlsStresDiagramOxyModel");
        }

        private async Task RefreshSlsInteractionDiagramAsync()
        {
            // The SLS results hold one segment per diagram, so each getter wraps it in a
            // one-element list. The helper then reads the SLS and ULS results in the same way.
            InteractionDiagramChartHelper<ICircularLoadSectionResult> helper = new(ProjectInfos)
            {
                GetPositiveInteractionDiagram = (ICircularLoadSectionResult x) => new List<IInteractionDiagramSegment> { x.SlsCircularResults.SlsInteractionDiagram.SlsPositiveInteractionDiagram },
                GetNegativeInteractionDiagram = (ICircularLoadSectionResult x) => new List<IInteractionDiagramSegment> { x.SlsCircularResults.SlsInteractionDiagram.SlsNegativeInteractionDiagram },
                GetPositiveInteractionDiagramOnlyConcrete = (ICircularLoadSectionResult x) => new List<IInteractionDiagramSegment> { x.SlsCircularResults.SlsInteractionDiagram.SlsPositiveInteractionDiagramOnlyConcrete },
                GetNegativeInteractionDiagramOnlyConcrete = (ICircularLoadSectionResult x) => new List<IInteractionDiagramSegment> { x.SlsCircularResults.SlsInteractionDiagram.SlsNegativeInteractionDiagramOnlyConcrete },
                GetEquivalentTorsor = (ICircularLoadSectionResult x) => new List<Tuple<Force, Torque>> { x.SlsCircularResults.EquivalentTorsor }
            };
            // ModelResult is passed to the helper, which calls the getters above on it to get the
            // curves and the equivalent torsor point.
            await helper.UpdateInteractionDiagramAsync(SlsInteractionDiagramOxyModel, ModelResult);
            OnPropertyChanged("SlsInteractionDiagramOxyModel");
        }

        private async Task RefreshUlsInteractionDiagramAsync()
        {
            // The ULS results already supply the segment collections, so these getters pass them
            // through as they are. Only the equivalent torsor is wrapped in a list.
            InteractionDiagramChartHelper<ICircularLoadSectionResult> helper = new(ProjectInfos)
            {
                GetPositiveInteractionDiagram = (ICircularLoadSectionResult x) => x.UlsCircularResults.UlsInteractionDiagram.UlsPositiveInteractionDiagram,
                GetNegativeInteractionDiagram = (ICircularLoadSectionResult x) => x.UlsCircularResults.UlsInteractionDiagram.UlsNegativeInteractionDiagram,
                GetPositiveInteractionDiagramOnlyConcrete = (ICircularLoadSectionResult x) => x.UlsCircularResults.UlsInteractionDiagram.UlsPositiveDiagramInteractionOnlyConcrete,
                GetNegativeInteractionDiagramOnlyConcrete = (ICircularLoadSectionResult x) => x.UlsCircularResults.UlsInteractionDiagram.UlsNegativeDiagramInteractionOnlyConcrete,
                GetEquivalentTorsor = (ICircularLoadSectionResult x) => new List<Tuple<Force, Torque>> { x.UlsCircularResults.EquivalentTorsor }
            };
            await helper.UpdateInteractionDiagramAsync(UlsInteractionDiagramOxyModel, ModelResult);
            OnPropertyChanged("UlsInteractionDiagramOxyModel");
        }

        /// <summary>
        /// Both axes get the same scale, so the circle keeps its proportions. For a 1 m diameter
        /// the scale is 100 cm × 1.15 = 115, leaving 15 % around the section before the 0.05 margin
        /// is applied.
        /// </summary>
        private void SetScale()
        {
            double scalingMargin = 0.05;
            // Replaced on every call, so a changed section diameter is used at the next drawing
            // refresh.
            _modelScale = new ScalingParameters()
            {
                XScale = _context.ReinforcedConcreteCalculator.CalculationParameters.CircularSectionGeometry.Diameter.Centimeters * 1.15,
                YScale = _context.ReinforcedConcreteCalculator.CalculationParameters.CircularSectionGeometry.Diameter.Centimeters * 1.15,
                ScalingMargin = scalingMargin
            };
        }
        /// <summary>
        /// Used by both Refresh and RefreshSync. It rebuilds the scale, then a new drawing service,
        /// then notifies the view.
        /// </summary>
        private void RefreshDrawing()
        {
            // Must run before SetModel below, because the drawing service receives _modelScale,
            // which is unset before the first call.
            SetScale();
            SectionGeometrySlsStressDrawingService = new CalculatorSectionGeometrySlsStressDrawingService();
            // The drawing service gets the result, the design parameters, the calculator with its
            // geometry and material, the scale and the unit system in one call.
            SectionGeometrySlsStressDrawingService.SetModel(ModelResult, _designParameters, _context.ReinforcedConcreteCalculator, _modelScale, ProjectInfos);
            OnPropertyChanged("SectionGeometrySlsStressDrawingService");
        }
        /// <summary>
        /// Builds tab-separated text with each cell in quotes, one data point per line: region
        /// index, force, moment, and, when showOnlyConcrete is true, the concrete-only force and
        /// moment. An exception anywhere ends the method and the clipboard is left untouched.
        /// </summary>
        private void CopyInteractionDiagramToClipboard(IGraphWithTableViewModel diagram, bool showOnlyConcrete)
        {
            StringBuilder stringBuilder = new StringBuilder();
            try
            {
                string unitForce = DataFormatToStringConverter.Convert(default(EnumDataFormat), ProjectInfos.UnitSystem);
                string unitTorque= DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, ProjectInfos.UnitSystem);
                // The header is a localized region label, then the force and moment columns, each
                // named with its unit in brackets.
                stringBuilder.Append($"\"{LocalizationProvider.Get("Region")}\"\t");
                stringBuilder.Append($"\"Nc[{unitForce}]\"\t");
                stringBuilder.Append($"\"Mc[{unitTorque}]\"");
                // Only the ULS copy adds the header for the second column pair, which matches the
                // rows that add those cells.
                if (showOnlyConcrete)
                {
                    stringBuilder.Append($"\t");
                    stringBuilder.Append($"\"Nt[{unitForce}]\"\t");
                    stringBuilder.Append($"\"Mt[{unitTorque}]\"");
                }
                stringBuilder.Append(Environment.NewLine);
                // Only series marked ShowOnClipboard are used. Pairing is by position in this
                // filtered list, so the order in which the chart adds series decides which rows go
                // together.
                var l = diagram.SeriesCollection.Where(x => x.ShowOnClipboard).ToList();
                int index = 1;
                // This first block pairs each series in the first quarter with the series one
                // quarter further on. With 8 series, series 0 and 1 are paired with 2 and 3. With
                // fewer than 4 series, Count / 4 is 0 and the block is empty.
                for (int n = 0; n < l.Count / 4; n++)
                {
                    // The bound check stops the loop rather than reading past the list when the
                    // quarter offset runs out.
                    int currentOnlyConcreteSeriesIndex = l.Count / 4 + n;
                    if (currentOnlyConcreteSeriesIndex >= l.Count)
                        break;
                    ISeries serie = l[n];
                    ISeries onlyConcrete = l[currentOnlyConcreteSeriesIndex];
                    // The row count follows the main series. The concrete-only cells are added
                    // only while that series still has a point at the same index, so a shorter
                    // concrete-only series leaves short rows.
                    for (int i = 0; i < serie.DataPointValues.Count; i++)
                    {
                        // index numbers the series pair, not the point, so every point of the same
                        // curve shares one region number.
                        stringBuilder.Append($"\"{index}\"\t");
                        stringBuilder.Append($"\"{serie.XDataFormatter(serie.DataPointValues[i].X)}\"\t");
                        stringBuilder.Append($"\"{serie.YDataFormatter(serie.DataPointValues[i].Y)}\"");

                        if (i < onlyConcrete.DataPointValues.Count && showOnlyConcrete)
                        {
                            stringBuilder.Append($"\t");
                            stringBuilder.Append($"\"{onlyConcrete.XDataFormatter(onlyConcrete.DataPointValues[i].X)}\"\t");
                            stringBuilder.Append($"\"{onlyConcrete.YDataFormatter(onlyConcrete.DataPointValues[i].Y)}\"");
                        }
                        stringBuilder.Append(Environment.NewLine);
                    }
                    index++;
                }
                // A blank line separates the two blocks, and numbering restarts at 1 for the
                // second half.
                stringBuilder.Append(Environment.NewLine);
                index = 1;
                // Starts at the second half and uses the same quarter offset. With 8 series, 4 and
                // 5 are paired with 6 and 7. At n = 6 the index is 8, so the loop stops. With 4
                // series, only 2 and 3 are paired.
                for (int n = l.Count / 2; n < l.Count; n++)
                {
                    int currentOnlyConcreteSeriesIndex = l.Count / 4 + n;
                    if (currentOnlyConcreteSeriesIndex >= l.Count)
                        break;
                    ISeries serie = l[n];
                    ISeries onlyConcrete = l[currentOnlyConcreteSeriesIndex];
                    for (int i = 0; i < serie.DataPointValues.Count; i++)
                    {
                        stringBuilder.Append($"\"{index}\"\t");
                        stringBuilder.Append($"\"{serie.XDataFormatter(serie.DataPointValues[i].X)}\"\t");
                        stringBuilder.Append($"\"{serie.YDataFormatter(serie.DataPointValues[i].Y)}\"");

                        if (i < onlyConcrete.DataPointValues.Count && showOnlyConcrete)
                        {
                            stringBuilder.Append($"\t");
                            stringBuilder.Append($"\"{onlyConcrete.XDataFormatter(onlyConcrete.DataPointValues[i].X)}\"\t");
                            stringBuilder.Append($"\"{onlyConcrete.YDataFormatter(onlyConcrete.DataPointValues[i].Y)}\"");
                        }
                        stringBuilder.Append(Environment.NewLine);
                    }
                    index++;
                }
                // The clipboard is written once at the end, so a failure while building the text
                // leaves the previous clipboard content in place.
                Clipboard.SetText(stringBuilder.ToString());
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// The main update path. It refreshes the base state, starts the chart updates without
        /// waiting for them, rebuilds the drawing, then notifies every displayed value. A value
        /// added to this class must also be listed here, or the view keeps showing its old text.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // The charts may still be filling when the notifications below are raised. The chart
            // properties raise their own changes later.
            RefreshDiagrams();
            RefreshDrawing();
            // These names are literal strings, so renaming a property without changing its string
            // here silently stops its refresh.
            OnPropertyChanged("UlsMobilizationRateOfBendingStrength");
            OnPropertyChanged("SlsMobilizationRateOfBendingStrength");
            OnPropertyChanged("UlsEquivalentTorsorN");
            OnPropertyChanged("SlsEquivalentTorsorN");
            OnPropertyChanged("UlsEquivalentTorsorM");
            OnPropertyChanged("SlsEquivalentTorsorM");
            OnPropertyChanged("UlsAllowableBending");
            OnPropertyChanged("SlsAllowableBending");
            OnPropertyChanged("UlsCheck");
            OnPropertyChanged("SlsCheck");
            OnPropertyChanged("ForceUnit");
            OnPropertyChanged("AreaUnit");
            OnPropertyChanged("AreaPerLengthUnit");
            OnPropertyChanged("TorqueUnit");
            OnPropertyChanged("LengthUnit");
            OnPropertyChanged("MilimeterLengthUnit");
            OnPropertyChanged("PressureUnit");
            OnPropertyChanged("CotTheta");
            OnPropertyChanged("VRdc");
            OnPropertyChanged("VRdMax");
            OnPropertyChanged("Ved");
            OnPropertyChanged("AsTensioned");
            OnPropertyChanged("SigmaS");
            OnPropertyChanged("EpsilonSmMinusEpsilonCm");
            OnPropertyChanged("SrMax");
            OnPropertyChanged("Wk");
            OnPropertyChanged("Bw");
            OnPropertyChanged("Hceff");
            OnPropertyChanged("Aceff");
            OnPropertyChanged("EquivalentBarDiameter");
            OnPropertyChanged("Kt");
            OnPropertyChanged("Fcteff");
            OnPropertyChanged("RhoPeff");
            OnPropertyChanged("AlphaE");
            OnPropertyChanged("C");
            OnPropertyChanged("K1");
            OnPropertyChanged("K2");
            OnPropertyChanged("K3");
            OnPropertyChanged("K4");
            OnPropertyChanged("AsTrans");
            OnPropertyChanged("AsTransMin");
            OnPropertyChanged("AsTransNeeded");
            OnPropertyChanged("IsEffortValid");
            OnPropertyChanged("IsValidShearReinforcementArea");
            OnPropertyChanged("IsUlsShearValid");
        }
    }
}
