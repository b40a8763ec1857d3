/*
 * Turns circular-section results into chart series plotted against level: per-phase curves,
 * cross-phase envelopes, dashed curves of the initial loads, and longitudinal and transverse
 * steel-area diagrams. Every method writes into a shared EnvelopeGraphResult, adding series to its
 * collections and widening or replacing the min and max values in its Bounds. AddGraphsForPhases
 * reserves blank slots for each phase, and AddEnvelopesSeriesGraph later overwrites them by phase
 * index. Envelope, initial-load and red above-100 series are appended after those slots.
 * Quantities are converted to the project's unit system through DataFormatter before plotting.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;

using Providers.DataFormater;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

using OxyPlot;

using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

using CommonServiceLocator;

using Common;

using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.Shared;

/// <summary>
/// Specialises the generic graph service for ICircularLoadsSection. The limit state in _typeElsElu
/// picks between ULS and SLS torsors and results in most places, but several quantities are always
/// read from one fixed limit state whatever its value.
/// </summary>
public class CircularGraphGenerationService : GraphGenerationService<ICircularLoadsSection>
{
    public CircularGraphGenerationService(IScageProject project, IProjectInfos projectInfos, IEnvelope envelope, EnumSlsUls typeElsElu) : base(project, projectInfos, envelope, typeElsElu)
    {
    }

    /// <summary>
    /// The modelValid arguments passed to the overrides below are not read anywhere in this class,
    /// so its graphs are built the same way whether or not the model is valid.
    /// </summary>
    protected override bool EnvelopeGraphsRequireValidModel => false;

    protected override IList<ICircularLoadsSection> GetLoads(IPhase phase) => phase.CircularLoadsSection;

    /// <summary>
    /// Builds one longitudinal and one transverse steel-area series from the practical steel
    /// sections of the envelope's circular results, with area on the x axis and level on the y
    /// axis. It then hands both lists to AddCircularAsTransLongMinMax. A null argument does
    /// nothing. Any exception is logged and swallowed, so the result may be left partly filled.
    /// </summary>
    public override void AddEnvelopeGraphs(EnvelopeGraphResult? results)
    {
        if (results == null)
        {
            return;
        }

        try
        {
            // The four As bounds are reset to 0 before the null check, so when there are no steel
            // sections they read 0 rather than a value from an earlier run. Because folding starts
            // from 0, the range keeps 0 in it: areas of 5 and 12 give 0 to 12, as long as the
            // NoNaN helpers return the ordinary min and max.
            results.Bounds.MaxAsLong = 0;
            results.Bounds.MinAsLong = 0;
            results.Bounds.MaxAsTrans = 0;
            results.Bounds.MinAsTrans = 0;

            // Without practical steel sections, no As series is added at all, not even an empty
            // one.
            if (_envelope.CircularResults?.PracticalSteelSections == null)
            {
                return;
            }

            // Both series share the same green colour and the legend text "As"; only their titles
            // tell longitudinal from transverse.
            LineSeries asLong = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.Green,
                Title = LocalizationProvider.Get("AsLong"),
                Graphlegend = "As",
                ShowInLegend = true
            };
            LineSeries asTrans = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.Green,
                Title = LocalizationProvider.Get("AsTrans"),
                Graphlegend = "As",
                ShowInLegend = true
            };

            // Each diagram entry becomes one point (area, level), in the diagram's own order. The
            // section is converted with the square-centimetre area format and the level with the
            // metre length format, both in the project's unit system.
            foreach (ICircularSteelSectionSet steelSection in _envelope.CircularResults.PracticalSteelSections.LongitudinalDiagram.Diagram)
            {
                double section = DataFormatter.Formater(steelSection.Section, Providers.DataFormater.EnumDataFormat.SquareCentimeterArea).GetDouble(_projectInfos.UnitSystem);
                double level = DataFormatter.Formater(steelSection.Level, Providers.DataFormater.EnumDataFormat.MeterLength).GetDouble(_projectInfos.UnitSystem);
                results.Bounds.MaxAsLong = Utils.NoNaNMax(results.Bounds.MaxAsLong, section);
                results.Bounds.MinAsLong = Utils.NoNaNMin(results.Bounds.MinAsLong, section);
                asLong.DataPointValues.Add(new DataPoint(section, level));
            }
            // The series is added even if the diagram had no entries, so AsLong can hold an empty
            // series.
            results.AsLong.Add(asLong);
            // The transverse diagram is folded the same way into its own pair of bounds,
            // independent of the longitudinal range.
            foreach (ICircularSteelSectionSet steelSection in _envelope.CircularResults.PracticalSteelSections.TransversalDiagram.Diagram)
            {
                double section = DataFormatter.Formater(steelSection.Section, Providers.DataFormater.EnumDataFormat.SquareCentimeterArea).GetDouble(_projectInfos.UnitSystem);
                double level = DataFormatter.Formater(steelSection.Level, Providers.DataFormater.EnumDataFormat.MeterLength).GetDouble(_projectInfos.UnitSystem);
                results.Bounds.MaxAsTrans = Utils.NoNaNMax(results.Bounds.MaxAsTrans, section);
                results.Bounds.MinAsTrans = Utils.NoNaNMin(results.Bounds.MinAsTrans, section);
                asTrans.DataPointValues.Add(new DataPoint(section, level));
            }
            results.AsTrans.Add(asTrans);

            // Passes the level range currently held in Bounds.MinZ and MaxZ. That range is not
            // computed in this method; it is whatever an earlier phase or envelope call left
            // there.
            LoadsResultsServiceHelpers.AddCircularAsTransLongMinMax(results, _envelope.CircularResults, results.Bounds.MinZ, results.Bounds.MaxZ, _projectInfos, results.AsLong, results.AsTrans);
        }
        catch (Exception e)
        {
            // Only the message and stack trace are logged. The exception does not propagate, and
            // series already added stay in results.
            ServiceLocator.Current.GetInstance<SydeNo.Logging.ILoggerService>().Error(e.Message + ": " + e.StackTrace);
        }
    }

    /// <summary>
    /// Builds the curves of one phase, with one point per load section result at its level, and
    /// stores them in the slots for phaseIndex while folding every value into the shared Bounds.
    /// The color argument distinguishes the phase, and each title puts the computed phase name on a
    /// line above the quantity label. Moment, shear, axial, rate, combined, stress and crack bounds
    /// are widened across calls, but MinZ and MaxZ are overwritten with this phase's range.
    /// </summary>
    protected override void AddEnvelopesSeriesGraph(IPhase phase, int phaseIndex, Color color, EnvelopeGraphResult envelopeGraphResult, bool modelValid)
    {
        // The option file is fetched before the null check and is consulted once per load section
        // for the sign convention.
        var optionsFile = ServiceLocator.Current.GetInstance<IOptionFile>();

        // A phase without circular results leaves its slots holding the blank series from
        // AddGraphsForPhases and leaves Bounds untouched.
        if (phase.CircularPhaseResult == null)
        {
            return;
        }

        // Positive and negative moment curves come in pairs. Only the positive one sets a
        // Graphlegend and ShowInLegend, so each pair gets one legend entry.
        LineSeries bendingAlongX = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nMx+",
            Graphlegend = phase.GetComputedName() + " Mx",
            ShowInLegend = true
        };
        LineSeries bendingAlongXNegative = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nMx-"
        };
        LineSeries bendingAlongY = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nMy+",
            Graphlegend = phase.GetComputedName() + " My",
            ShowInLegend = true
        };
        LineSeries bendingAlongYNegative = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nMy-"
        };
        LineSeries shearX = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nV",
            Graphlegend = phase.GetComputedName() + " V",
            ShowInLegend = true
        };
        // ShearY carries the label Vy, while ShearX is labelled only V.
        LineSeries shearY = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nVy",
            Graphlegend = phase.GetComputedName() + " Vy",
            ShowInLegend = true
        };

        LineSeries axial = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nN",
            Graphlegend = phase.GetComputedName() + " N",
            ShowInLegend = true
        };
        LineSeries tauFlexuralMobilised = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nτ " + LocalizationProvider.Get("Flexural_"),
            Graphlegend = phase.GetComputedName() + " τ",
            ShowInLegend = true
        };
        // Red companion to the flexural rate curve that holds only the stretches above 100, with
        // interpolated entry and exit points. ShowInTable is off, so the table lists only the full
        // curve. It is appended only if some level went above 100.
        LineSeries tauFlexuralMobilisedSup = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = System.Windows.Media.Colors.Red,
            ShowInTable = false,
            Title = phase.GetComputedName() + " " + LocalizationProvider.Get("ExcessiveMobilisedResistance"),
            Graphlegend = phase.GetComputedName() + " " + LocalizationProvider.Get("ExcessiveMobilisedResistance"),
            ShowInLegend = true,
            ShowInGraph = true
        };
        LineSeries mComb = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nM comb",
            Graphlegend = phase.GetComputedName() + " M",
            ShowInLegend = true
        };
        LineSeries tauShearMobilised = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nτ " + LocalizationProvider.Get("Shear_"),
            Graphlegend = phase.GetComputedName() + " τ",
            ShowInLegend = true
        };
        LineSeries tauShearMobilisedSup = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = System.Windows.Media.Colors.Red,
            ShowInTable = false,
            Title = phase.GetComputedName() + " " + LocalizationProvider.Get("ExcessiveMobilisedResistance"),
            Graphlegend = phase.GetComputedName() + " " + LocalizationProvider.Get("ExcessiveMobilisedResistance"),
            ShowInLegend = true,
            ShowInGraph = true
        };
        LineSeries vComb = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nV comb",
            Graphlegend = phase.GetComputedName() + " V",
            ShowInLegend = true
        };
        // The steel and concrete stress series share the same title and legend text. They are told
        // apart only by the collection each is stored in at the end.
        LineSeries steelStress = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nσ",
            Graphlegend = phase.GetComputedName() + " " + LocalizationProvider.Get("Stress"),
            ShowInLegend = true
        };
        LineSeries concreteStress = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nσ",
            Graphlegend = phase.GetComputedName() + " " + LocalizationProvider.Get("Stress"),
            ShowInLegend = true
        };
        // Only levels that have crack results get a point, so this series may be shorter than the
        // others or empty.
        LineSeries wk = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = color,
            Title = phase.GetComputedName() + "\nwk",
            Graphlegend = phase.GetComputedName() + " wk",
            ShowInLegend = true
        };

        // zMin and zMax start at opposite extremes so that the first level sets both. With no load
        // results they stay at double.MaxValue and double.MinValue and are still written to Bounds
        // at the end.
        double zMin = double.MaxValue;
        double zMax = double.MinValue;
        // NaN means there is no previous level yet, so the first load section never produces an
        // interpolated crossing point.
        double tauPrevious = double.NaN;
        double tauShearPrevious = double.NaN;
        double zPrevious = double.NaN;
        // These flags become true once any above-100 point or downward crossing point has been
        // added, and they decide whether the red series are appended.
        bool previousFlexuralPointNaN = false;
        bool previousShearPointNaN = false;

        foreach (ICircularLoadSectionResult load in phase.CircularPhaseResult.LoadResults)
        {
            // ULS applies when _typeElsElu is Uls, and SLS for any other value. Only this torsor
            // and this result follow that choice.
            ICircularTorsor torsor = _typeElsElu == EnumSlsUls.Uls ? load.Loads.UlsTorsor : load.Loads.SlsTorsor;
            ICircularResults result = _typeElsElu == EnumSlsUls.Uls ? load.UlsCircularResults : load.SlsCircularResults;

            double level = DataFormatter.Formater(load.Loads.Level, Providers.DataFormater.EnumDataFormat.MeterLength).GetDouble(_projectInfos.UnitSystem);
            double mXPos = DataFormatter.Formater(torsor.MxPos, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem);
            double mXNeg = DataFormatter.Formater(torsor.MxNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem);
            double mYPos = DataFormatter.Formater(torsor.MyPos, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem);
            double mYNeg = DataFormatter.Formater(torsor.MyNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem);
            double vX = DataFormatter.Formater(torsor.Vx, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem);
            double vY = DataFormatter.Formater(torsor.Vy, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem);
            double n = DataFormatter.Formater(torsor.N, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem);
            // The flexural rate is taken without unit conversion, so it is compared with 100 as
            // stored.
            double tauFlexuralMobile = result.MobilizationRateOfBendingStrength;
            double mcomp = DataFormatter.Formater(result.EquivalentTorsor.Item2, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem);
            // The shear rate and VEd always come from the ULS results, and the steel stress,
            // concrete stress and crack width below always come from the SLS results, whichever
            // limit state this service was built for.
            double tauShearMobile = load.UlsCircularResults.UlsShearResults.MobilizationRateOfShearStrength;
            double vEd = DataFormatter.Formater(load.UlsCircularResults.UlsShearResults.VEd, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem);

            double steelStr = DataFormatter.Formater(load.SlsCircularResults.SteelStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem);
            double concreteStr = DataFormatter.Formater(load.SlsCircularResults.ConcreteStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem);
            // NaN stands for "no crack results at this level". It keeps the level out of the wk
            // series and is what the NoNaN bound helpers receive.
            double wkValue = double.NaN;
            if (load.SlsCircularResults.SlsCrackSideResults != null)
            {
                wkValue = DataFormatter.Formater(load.SlsCircularResults.SlsCrackSideResults.Wk, Providers.DataFormater.EnumDataFormat.MilimeterLength).GetDouble(_projectInfos.UnitSystem);
            }

            // With the inverted convention every moment is negated, so the former negative value
            // feeds the maximum. For example, MxPos 50 and MxNeg -30 become -50 and 30, giving
            // MaxMx 30 and MinMx -50. The combined moment is negated too, and its bounds below
            // take the negated value.
            if (optionsFile.ChangeBendingMomentSignConvention)
            {
                mXPos = -mXPos;
                mXNeg = -mXNeg;
                envelopeGraphResult.Bounds.MaxMx = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxMx, mXNeg);
                envelopeGraphResult.Bounds.MinMx = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinMx, mXPos);
                mYPos = -mYPos;
                mYNeg = -mYNeg;
                envelopeGraphResult.Bounds.MaxMy = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxMy, mYNeg);
                envelopeGraphResult.Bounds.MinMy = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinMy, mYPos);
                mcomp = -mcomp;
            }
            else
            {
                // With the usual convention, the positive moment feeds the maximum and the
                // negative moment the minimum.
                envelopeGraphResult.Bounds.MaxMx = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxMx, mXPos);
                envelopeGraphResult.Bounds.MinMx = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinMx, mXNeg);
                envelopeGraphResult.Bounds.MaxMy = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxMy, mYPos);
                envelopeGraphResult.Bounds.MinMy = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinMy, mYNeg);
            }
            // Shear and axial force come as one signed value each, so the same value is offered to
            // both the maximum and the minimum.
            envelopeGraphResult.Bounds.MaxVx = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxVx, vX);
            envelopeGraphResult.Bounds.MaxVy = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxVy, vY);
            envelopeGraphResult.Bounds.MinVx = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinVx, vX);
            envelopeGraphResult.Bounds.MinVy = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinVy, vY);
            envelopeGraphResult.Bounds.MaxN = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxN, n);
            envelopeGraphResult.Bounds.MinN = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinN, n);
            envelopeGraphResult.Bounds.MaxTauFlexuralMobilised = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxTauFlexuralMobilised, tauFlexuralMobile);
            envelopeGraphResult.Bounds.MinTauFlexuralMobilised = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinTauFlexuralMobilised, tauFlexuralMobile);
            envelopeGraphResult.Bounds.MaxMCombined = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxMCombined, mcomp);
            envelopeGraphResult.Bounds.MinMCombined = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinMCombined, mcomp);
            envelopeGraphResult.Bounds.MaxTauShearMobilised = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxTauShearMobilised, tauShearMobile);
            envelopeGraphResult.Bounds.MinTauShearMobilised = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinTauShearMobilised, tauShearMobile);
            envelopeGraphResult.Bounds.MaxVCombined = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxVCombined, vEd);
            envelopeGraphResult.Bounds.MinVCombined = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinVCombined, vEd);

            // Stress and crack bounds are folded at every load section whatever the limit state,
            // so SLS values reach these bounds even for a ULS service.
            envelopeGraphResult.Bounds.MaxTensileSteelStress = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxTensileSteelStress, steelStr);
            envelopeGraphResult.Bounds.MinTensileSteelStress = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinTensileSteelStress, steelStr);
            envelopeGraphResult.Bounds.MaxConcreteCompressiveStress = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxConcreteCompressiveStress, concreteStr);
            envelopeGraphResult.Bounds.MinConcreteCompressiveStress = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinConcreteCompressiveStress, concreteStr);

            envelopeGraphResult.Bounds.MaxCircularSlsCrack = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxCircularSlsCrack, wkValue);
            envelopeGraphResult.Bounds.MinCircularSlsCrack = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinCircularSlsCrack, wkValue);

            // These are plain comparisons, so a NaN level would not move the range.
            if (level < zMin) zMin = level;
            if (level > zMax) zMax = level;

            // Every series except wk gets a point at every level, so they share the level list and
            // the order of the load results.
            shearX.DataPointValues.Add(new DataPoint(vX, level));
            shearY.DataPointValues.Add(new DataPoint(vY, level));
            axial.DataPointValues.Add(new DataPoint(n, level));
            bendingAlongX.DataPointValues.Add(new DataPoint(mXPos, level));
            bendingAlongXNegative.DataPointValues.Add(new DataPoint(mXNeg, level));
            bendingAlongY.DataPointValues.Add(new DataPoint(mYPos, level));
            bendingAlongYNegative.DataPointValues.Add(new DataPoint(mYNeg, level));
            tauFlexuralMobilised.DataPointValues.Add(new DataPoint(tauFlexuralMobile, level));
            // Above 100, the red series gets the point itself. It is preceded by a point at
            // exactly 100 when the previous level was at or below 100, placed at the level
            // LinearInterpolation finds between the two levels. On a straight line, (80, 2.0) to
            // (120, 3.0) reaches 100 at level 2.5.
            if (tauFlexuralMobile > 100)
            {
                if (tauPrevious <= 100 && !double.IsNaN(tauPrevious) && !double.IsNaN(zPrevious))
                {
                    tauFlexuralMobilisedSup.DataPointValues.Add(new DataPoint(100, Utils.LinearInterpolation(zPrevious, level, tauPrevious, tauFlexuralMobile, 100.0)));
                }
                tauFlexuralMobilisedSup.DataPointValues.Add(new DataPoint(tauFlexuralMobile, level));
                previousFlexuralPointNaN = true;
            }
            else
            {
                // At or below 100, a NaN point keeps successive above-100 stretches apart. If the
                // previous level was above 100, a point at 100 is added first to close the stretch
                // at the interpolated level.
                if (tauPrevious > 100 && !double.IsNaN(tauPrevious) && !double.IsNaN(zPrevious))
                {
                    tauFlexuralMobilisedSup.DataPointValues.Add(new DataPoint(100, Utils.LinearInterpolation(zPrevious, level, tauPrevious, tauFlexuralMobile, 100.0)));
                    previousFlexuralPointNaN = true;
                }
                tauFlexuralMobilisedSup.DataPointValues.Add(new DataPoint(double.NaN, level));
            }
            // The shear rate follows the same rule as the flexural rate, with its own previous
            // value but the shared previous level.
            tauShearMobilised.DataPointValues.Add(new DataPoint(tauShearMobile, level));
            if (tauShearMobile > 100)
            {
                if (tauShearPrevious <= 100 && !double.IsNaN(tauShearPrevious) && !double.IsNaN(zPrevious))
                {
                    tauShearMobilisedSup.DataPointValues.Add(new DataPoint(100, Utils.LinearInterpolation(zPrevious, level, tauShearPrevious, tauShearMobile, 100.0)));
                }
                tauShearMobilisedSup.DataPointValues.Add(new DataPoint(tauShearMobile, level));
                previousShearPointNaN = true;
            }
            else
            {
                if (tauShearPrevious > 100 && !double.IsNaN(tauShearPrevious) && !double.IsNaN(zPrevious))
                {
                    previousShearPointNaN = true;
                    tauShearMobilisedSup.DataPointValues.Add(new DataPoint(100, Utils.LinearInterpolation(zPrevious, level, tauShearPrevious, tauShearMobile, 100.0)));
                }
                tauShearMobilisedSup.DataPointValues.Add(new DataPoint(double.NaN, level));
            }
            mComb.DataPointValues.Add(new DataPoint(mcomp, level));
            vComb.DataPointValues.Add(new DataPoint(vEd, level));
            steelStress.DataPointValues.Add(new DataPoint(steelStr, level));
            concreteStress.DataPointValues.Add(new DataPoint(concreteStr, level));

            if (!double.IsNaN(wkValue))
            {
                wk.DataPointValues.Add(new DataPoint(wkValue, level));
            }

            // The previous values advance at every load section, including ones whose rate is NaN.
            // A NaN previous rate then suppresses the crossing point at the next level.
            tauPrevious = tauFlexuralMobile;
            tauShearPrevious = tauShearMobile;
            zPrevious = level;
        }
        // Negative curves go in the even slot and positive curves in the odd one, so phaseIndex 2
        // writes slots 4 and 5 of BendingX and BendingY. The other quantities use slot phaseIndex
        // directly.
        envelopeGraphResult.BendingX[phaseIndex * 2] = bendingAlongXNegative;
        envelopeGraphResult.BendingX[phaseIndex * 2 + 1] = bendingAlongX;
        envelopeGraphResult.BendingY[phaseIndex * 2] = bendingAlongYNegative;
        envelopeGraphResult.BendingY[phaseIndex * 2 + 1] = bendingAlongY;
        envelopeGraphResult.ShearX[phaseIndex] = shearX;
        envelopeGraphResult.ShearY[phaseIndex] = shearY;
        envelopeGraphResult.Axial[phaseIndex] = axial;
        envelopeGraphResult.TauFlexuralMobilised[phaseIndex] = tauFlexuralMobilised;
        envelopeGraphResult.MCombined[phaseIndex] = mComb;
        envelopeGraphResult.TauShearMobilised[phaseIndex] = tauShearMobilised;
        envelopeGraphResult.VCombined[phaseIndex] = vComb;
        envelopeGraphResult.TensileSteelStress[phaseIndex] = steelStress;
        envelopeGraphResult.ConcreteCompressiveStress[phaseIndex] = concreteStress;
        // If there is no crack-width point, the blank placeholder stays in this phase's slot.
        if (wk.DataPointValues.Count > 0)
        {
            envelopeGraphResult.CircularSlsCrack[phaseIndex] = wk;
        }

        // The red series are appended with Add rather than stored in a slot, so they sit after
        // whatever the collection already holds.
        if (previousFlexuralPointNaN)
        {
            envelopeGraphResult.TauFlexuralMobilised.Add(tauFlexuralMobilisedSup);
        }
        if (previousShearPointNaN)
        {
            envelopeGraphResult.TauShearMobilised.Add(tauShearMobilisedSup);
        }

        // These assignments replace the Z range rather than merge it. After several phases, Bounds
        // holds the range of the last phase processed until the envelope setters widen it.
        envelopeGraphResult.Bounds.MaxZ = zMax;
        envelopeGraphResult.Bounds.MinZ = zMin;
    }

    /// <summary>
    /// For each requested graph, turns all selected phase results into one boundary diagram with an
    /// upper and a lower value per load, then draws it through GenerateEnvelope into the matching
    /// collection. The x bounds of that quantity are replaced by the envelope's extremes, while
    /// MinZ and MaxZ are only widened.
    /// </summary>
    protected override void AddGraphEnvelope(List<EnumGraph> graphAsked, EnvelopeGraphResult envelopeGraphResult, bool modelValid, bool displayAllPhases)
    {
        // A null request list adds nothing. An empty one also adds nothing, but only after the
        // phases have been gathered.
        if (graphAsked == null)
        {
            return;
        }

        // Chosen once here so that every lambda below reads the SLS torsor and results when
        // _typeElsElu is Sls, and the ULS ones otherwise.
        Func<ICircularLoadSectionResult, ICircularTorsor>? getTorsor = null;
        Func<ICircularLoadSectionResult, ICircularResults>? getResult = null;

        if (_typeElsElu == EnumSlsUls.Sls)
        {
            getTorsor = x => x.Loads.SlsTorsor;
            getResult = x => x.SlsCircularResults;
        }
        else
        {
            getTorsor = x => x.Loads.UlsTorsor;
            getResult = x => x.UlsCircularResults;
        }

        List<DalveNo.DiagramManager.IBoundaryDiagramResult>? boundaryDiagram = null;
        // With displayAllPhases, every phase of the envelope is used. Otherwise only phases whose
        // limit state matches the service are kept, and Sls_Uls phases count for both: a ULS
        // service given phases marked Sls, Uls and Sls_Uls keeps the last two.
        var phaseResults = displayAllPhases ? _project.Phasage.GetPhasesForEnvelope(_envelope).Select(x => x.CircularPhaseResult).ToList() :
            _project.Phasage.GetPhasesForEnvelope(_envelope).Where(x => _typeElsElu == EnumSlsUls.Sls ? (x.LimitState == EnumLimitState.Sls || x.LimitState == EnumLimitState.Sls_Uls) : (x.LimitState == EnumLimitState.Uls || x.LimitState == EnumLimitState.Sls_Uls)).Select(x => x.CircularPhaseResult).ToList();

        // One phase without circular results cancels every requested envelope, since the boundary
        // diagram service receives the whole list. An empty phase list passes this check.
        if (phaseResults.Any(x => x == null))
        {
            return;
        }

        foreach (EnumGraph graphType in graphAsked)
        {
            switch (graphType)
            {
                case EnumGraph.BendingX:
                    // The two lambdas give the upper and lower value of one load; here these are
                    // the converted MxPos and MxNeg. They are not negated here, because
                    // GenerateEnvelope applies the sign option itself.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => DataFormatter.Formater(getTorsor(load).MxPos, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem),
                        (container, load) => DataFormatter.Formater(getTorsor(load).MxNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem)).Calculate();

                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.BendingX, graphType, "Mx", x => envelopeGraphResult.Bounds.MinMx = x, x => envelopeGraphResult.Bounds.MaxMx = x,
                        x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x), x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.BendingY:
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => DataFormatter.Formater(getTorsor(load).MyPos, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem),
                        (container, load) => DataFormatter.Formater(getTorsor(load).MyNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem)).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.BendingY, graphType, "My", x => envelopeGraphResult.Bounds.MinMy = x, x => envelopeGraphResult.Bounds.MaxMy = x,
                        x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x), x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.ShearX:
                    // The upper value is VxPos when it differs from Force.Zero; otherwise it is Vx
                    // if positive, else 0. The lower value mirrors this with VxNeg and a negative
                    // Vx. For a load with VxPos and VxNeg at zero and Vx of -12, the upper value
                    // is 0 and the lower -12.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => !getTorsor(load).VxPos.Equals(UnitsNet.Force.Zero)
                            ? DataFormatter.Formater(getTorsor(load).VxPos, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem)
                            : DataFormatter.Formater(getTorsor(load).Vx, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) > 0 ? DataFormatter.Formater(getTorsor(load).Vx, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) : 0,
                        (container, load) => !getTorsor(load).VxNeg.Equals(UnitsNet.Force.Zero)
                            ? DataFormatter.Formater(getTorsor(load).VxNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem)
                            : DataFormatter.Formater(getTorsor(load).Vx, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) < 0 ? DataFormatter.Formater(getTorsor(load).Vx, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.ShearX, graphType, "Vx", x => envelopeGraphResult.Bounds.MinVx = x, x => envelopeGraphResult.Bounds.MaxVx = x,
                        x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x), x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.ShearY:
                    // Same rule as ShearX, using VyPos, VyNeg and Vy.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => !getTorsor(load).VyPos.Equals(UnitsNet.Force.Zero)
                            ? DataFormatter.Formater(getTorsor(load).VyPos, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem)
                            : DataFormatter.Formater(getTorsor(load).Vy, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) > 0 ? DataFormatter.Formater(getTorsor(load).Vy, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) : 0,
                        (container, load) => !getTorsor(load).VyNeg.Equals(UnitsNet.Force.Zero)
                            ? DataFormatter.Formater(getTorsor(load).VyNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem)
                            : DataFormatter.Formater(getTorsor(load).Vy, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) < 0 ? DataFormatter.Formater(getTorsor(load).Vy, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.ShearY, graphType, "Vy", x => envelopeGraphResult.Bounds.MinVy = x, x => envelopeGraphResult.Bounds.MaxVy = x,
                        x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x), x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.Axial:
                    // Axial force follows the shear rule, using NPos, NNeg and N.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => !getTorsor(load).NPos.Equals(UnitsNet.Force.Zero)
                            ? DataFormatter.Formater(getTorsor(load).NPos, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem)
                            : DataFormatter.Formater(getTorsor(load).N, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) > 0 ? DataFormatter.Formater(getTorsor(load).N, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) : 0,
                        (container, load) => !getTorsor(load).NNeg.Equals(UnitsNet.Force.Zero)
                            ? DataFormatter.Formater(getTorsor(load).NNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem)
                            : DataFormatter.Formater(getTorsor(load).N, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) < 0 ? DataFormatter.Formater(getTorsor(load).N, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.Axial, graphType, "N", x => envelopeGraphResult.Bounds.MinN = x, x => envelopeGraphResult.Bounds.MaxN = x,
                        x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x), x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.TauFlexuralMobilised:
                    // A single signed rate is split by sign: a rate of 85 gives upper 85 and lower
                    // 0, and a rate of -10 gives upper 0 and lower -10. The flexural rate follows
                    // the selected limit state through getResult.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!, (container, load) => getResult(load).MobilizationRateOfBendingStrength > 0 ? getResult(load).MobilizationRateOfBendingStrength : 0,
                        (container, load) => getResult(load).MobilizationRateOfBendingStrength < 0 ? getResult(load).MobilizationRateOfBendingStrength : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.TauFlexuralMobilised, graphType, LocalizationProvider.Get("EnumGraph_TauFlexuralMobilised"),
                        x => envelopeGraphResult.Bounds.MinTauFlexuralMobilised = x, x => envelopeGraphResult.Bounds.MaxTauFlexuralMobilised = x,
                        x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x), x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.MCombined:
                    // The combined moment is the second item of EquivalentTorsor, split by sign
                    // like the rates. Unlike the per-phase curves, its envelope is not negated by
                    // the sign option.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => DataFormatter.Formater(getResult(load).EquivalentTorsor.Item2, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem) > 0
                            ? DataFormatter.Formater(getResult(load).EquivalentTorsor.Item2, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem) : 0,
                        (container, load) => DataFormatter.Formater(getResult(load).EquivalentTorsor.Item2, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem) < 0
                            ? DataFormatter.Formater(getResult(load).EquivalentTorsor.Item2, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem) : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.MCombined, graphType, LocalizationProvider.Get("EnumGraph_MCombined"), x => envelopeGraphResult.Bounds.MinMCombined = x,
                        x => envelopeGraphResult.Bounds.MaxMCombined = x, x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x),
                        x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.TauShearMobilised:
                    // The shear rate is always read from the ULS results here, whatever getResult
                    // would select.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!, (container, load) => load.UlsCircularResults.UlsShearResults.MobilizationRateOfShearStrength > 0 ? load.UlsCircularResults.UlsShearResults.MobilizationRateOfShearStrength : 0,
                        (container, load) => load.UlsCircularResults.UlsShearResults.MobilizationRateOfShearStrength < 0 ? load.UlsCircularResults.UlsShearResults.MobilizationRateOfShearStrength : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.TauShearMobilised, graphType, LocalizationProvider.Get("EnumGraph_TauShearMobilised"),
                        x => envelopeGraphResult.Bounds.MinTauShearMobilised = x, x => envelopeGraphResult.Bounds.MaxTauShearMobilised = x,
                        x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x), x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.VCombined:
                    // VEd is read from the ULS shear results and split by sign after conversion
                    // with the force format.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => DataFormatter.Formater(load.UlsCircularResults.UlsShearResults.VEd, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) > 0
                            ? DataFormatter.Formater(load.UlsCircularResults.UlsShearResults.VEd, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) : 0,
                        (container, load) => DataFormatter.Formater(load.UlsCircularResults.UlsShearResults.VEd, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) < 0
                            ? DataFormatter.Formater(load.UlsCircularResults.UlsShearResults.VEd, Providers.DataFormater.EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem) : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.VCombined, graphType, LocalizationProvider.Get("EnumGraph_VCombined"), x => envelopeGraphResult.Bounds.MinVCombined = x,
                        x => envelopeGraphResult.Bounds.MaxVCombined = x, x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x),
                        x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.TensileSteelStress:
                    // Steel stress is always read from the SLS results, converted with the
                    // megapascal format, and split by sign.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => DataFormatter.Formater(load.SlsCircularResults.SteelStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem) > 0
                            ? DataFormatter.Formater(load.SlsCircularResults.SteelStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem) : 0,
                        (container, load) => DataFormatter.Formater(load.SlsCircularResults.SteelStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem) < 0
                            ? DataFormatter.Formater(load.SlsCircularResults.SteelStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem) : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.TensileSteelStress, graphType, LocalizationProvider.Get("EnumGraph_TensileSteelStress"), x => envelopeGraphResult.Bounds.MinTensileSteelStress = x,
                        x => envelopeGraphResult.Bounds.MaxTensileSteelStress = x, x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x),
                        x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.ConcreteCompressiveStress:
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => DataFormatter.Formater(load.SlsCircularResults.ConcreteStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem) > 0
                            ? DataFormatter.Formater(load.SlsCircularResults.ConcreteStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem) : 0,
                        (container, load) => DataFormatter.Formater(load.SlsCircularResults.ConcreteStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem) < 0
                            ? DataFormatter.Formater(load.SlsCircularResults.ConcreteStress, Providers.DataFormater.EnumDataFormat.MegaPascalPressure).GetDouble(_projectInfos.UnitSystem) : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.ConcreteCompressiveStress, graphType, LocalizationProvider.Get("EnumGraph_ConcreteCompressiveStress"), x => envelopeGraphResult.Bounds.MinConcreteCompressiveStress = x,
                        x => envelopeGraphResult.Bounds.MaxConcreteCompressiveStress = x, x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x),
                        x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;

                case EnumGraph.CircularSlsCrack:
                    // Loads without crack results give NaN for both values rather than 0, so those
                    // levels carry no crack width into the diagram.
                    boundaryDiagram = new DalveNo.DiagramManager.BoundaryDiagramService<ICircularPhaseResult, ICircularLoadSectionResult>(phaseResults!,
                        (container, load) => load.SlsCircularResults.SlsCrackSideResults == null ? double.NaN
                            : DataFormatter.Formater(load.SlsCircularResults.SlsCrackSideResults.Wk, Providers.DataFormater.EnumDataFormat.MilimeterLength).GetDouble(_projectInfos.UnitSystem) > 0
                            ? DataFormatter.Formater(load.SlsCircularResults.SlsCrackSideResults.Wk, Providers.DataFormater.EnumDataFormat.MilimeterLength).GetDouble(_projectInfos.UnitSystem) : 0,
                        (container, load) => load.SlsCircularResults.SlsCrackSideResults == null ? double.NaN
                            : DataFormatter.Formater(load.SlsCircularResults.SlsCrackSideResults.Wk, Providers.DataFormater.EnumDataFormat.MilimeterLength).GetDouble(_projectInfos.UnitSystem) < 0
                            ? DataFormatter.Formater(load.SlsCircularResults.SlsCrackSideResults.Wk, Providers.DataFormater.EnumDataFormat.MilimeterLength).GetDouble(_projectInfos.UnitSystem) : 0).Calculate();
                    GenerateEnvelope(boundaryDiagram, envelopeGraphResult.CircularSlsCrack, graphType, LocalizationProvider.Get("EnumGraph_CircularSlsCrack"), x => envelopeGraphResult.Bounds.MinCircularSlsCrack = x,
                        x => envelopeGraphResult.Bounds.MaxCircularSlsCrack = x, x => envelopeGraphResult.Bounds.MinZ = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinZ, x),
                        x => envelopeGraphResult.Bounds.MaxZ = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxZ, x));
                    break;
            }
        }
    }

    /// <summary>
    /// Draws the moments of the given load sections as dashed, untitled series in color, kept out
    /// of the table, and widens the moment bounds the same way the phase curves do. The series are
    /// appended after whatever each collection already holds, and no level range is recorded.
    /// </summary>
    protected override void AddLoadSectionsInitialSeriesGraph(Color color, EnvelopeGraphResult envelopeGraphResult, IList<ICircularLoadsSection> loads)
    {
        var optionsFile = ServiceLocator.Current.GetInstance<IOptionFile>();

        LineSeries bendingAlongX = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            LineStyle = LineStyle.Dash,
            Color = color,
            ShowInTable = false
        };
        LineSeries bendingAlongXNegatif = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            LineStyle = LineStyle.Dash,
            Color = color,
            ShowInTable = false
        };
        LineSeries bendingAlongY = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            LineStyle = LineStyle.Dash,
            Color = color,
            ShowInTable = false
        };
        LineSeries bendingAlongYNegatif = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            LineStyle = LineStyle.Dash,
            Color = color,
            ShowInTable = false
        };

        foreach (ICircularLoadsSection load in loads)
        {
            double level = DataFormatter.Formater(load.Level, Providers.DataFormater.EnumDataFormat.MeterLength).GetDouble(_projectInfos.UnitSystem);
            // Each moment uses the ULS torsor when _typeElsElu is Uls and the SLS torsor
            // otherwise.
            double mXPos = _typeElsElu == EnumSlsUls.Uls ? DataFormatter.Formater(load.UlsTorsor.MxPos, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem) : DataFormatter.Formater(load.SlsTorsor.MxPos, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem);
            double mXNeg = _typeElsElu == EnumSlsUls.Uls ? DataFormatter.Formater(load.UlsTorsor.MxNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem) : DataFormatter.Formater(load.SlsTorsor.MxNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem);
            double mYPos = _typeElsElu == EnumSlsUls.Uls ? DataFormatter.Formater(load.UlsTorsor.MyPos, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem) : DataFormatter.Formater(load.SlsTorsor.MyPos, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem);
            double mYNeg = _typeElsElu == EnumSlsUls.Uls ? DataFormatter.Formater(load.UlsTorsor.MyNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem) : DataFormatter.Formater(load.SlsTorsor.MyNeg, Providers.DataFormater.EnumDataFormat.KiloNewtonMeterTorque).GetDouble(_projectInfos.UnitSystem);
            // This is the same inversion as in the phase curves: the negated negative moments feed
            // the maxima and the negated positive moments feed the minima.
            if (optionsFile.ChangeBendingMomentSignConvention)
            {
                mXPos = -mXPos;
                mXNeg = -mXNeg;
                mYPos = -mYPos;
                mYNeg = -mYNeg;
                envelopeGraphResult.Bounds.MaxMx = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxMx, mXNeg);
                envelopeGraphResult.Bounds.MinMx = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinMx, mXPos);
                envelopeGraphResult.Bounds.MaxMy = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxMy, mYNeg);
                envelopeGraphResult.Bounds.MinMy = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinMy, mYPos);
            }
            else
            {
                envelopeGraphResult.Bounds.MaxMx = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxMx, mXPos);
                envelopeGraphResult.Bounds.MinMx = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinMx, mXNeg);
                envelopeGraphResult.Bounds.MaxMy = Utils.NoNaNMax(envelopeGraphResult.Bounds.MaxMy, mYPos);
                envelopeGraphResult.Bounds.MinMy = Utils.NoNaNMin(envelopeGraphResult.Bounds.MinMy, mYNeg);
            }
            bendingAlongX.DataPointValues.Add(new DataPoint(mXPos, level));
            bendingAlongXNegatif.DataPointValues.Add(new DataPoint(mXNeg, level));
            bendingAlongY.DataPointValues.Add(new DataPoint(mYPos, level));
            bendingAlongYNegatif.DataPointValues.Add(new DataPoint(mYNeg, level));
        }
        // Unlike the phase slots, the positive series is added before the negative one.
        envelopeGraphResult.BendingX.Add(bendingAlongX);
        envelopeGraphResult.BendingX.Add(bendingAlongXNegatif);
        envelopeGraphResult.BendingY.Add(bendingAlongY);
        envelopeGraphResult.BendingY.Add(bendingAlongYNegatif);
    }

    /// <summary>
    /// Converts boundary diagram points into a maroon pair of upper and lower curves, titled with a
    /// plus and a minus sign, and for mobilisation rates adds a red series marking stretches above
    /// 100. Points outside the level limits are drawn at 0. The computed x and z extremes go to the
    /// optional setters, then the series are added, lower curve first. No caller here passes
    /// levelConstraint or lineStyle, so they stay 0 and Solid.
    /// </summary>
    private void GenerateEnvelope(List<DalveNo.DiagramManager.IBoundaryDiagramResult> boundaryDiagram, ISeriesCollection seriesCollection, EnumGraph graphType, string title, Action<double>? setXMin, Action<double>? setXMax, Action<double>? setZMin, Action<double>? setZMax, double levelConstraint = 0, LineStyle lineStyle = LineStyle.Solid)
    {
        var optionsFile = ServiceLocator.Current.GetInstance<IOptionFile>();

        LineSeries envelopePositive = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = Colors.Maroon,
            LineStyle = lineStyle,
            Title = title + "+",
            Graphlegend = title,
            ShowInLegend = true
        };
        LineSeries envelopeNegative = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = Colors.Maroon,
            LineStyle = lineStyle,
            Title = title + "-"
        };

        LineSeries excessiveMobilizedResistance = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            Title = LocalizationProvider.Get("ExcessiveMobilisedResistance") ?? "",
            Graphlegend = LocalizationProvider.Get("ExcessiveMobilisedResistance") ?? "",
            StrokeThickness = 2,
            Color = Colors.Red,
            ShowInTable = false,
            ShowInLegend = true
        };

        // Extremes start at opposite ends. An empty diagram leaves them there and they are still
        // passed on, so setXMin receives double.MaxValue and setXMax receives double.MinValue.
        double zMin = double.MaxValue;
        double zMax = double.MinValue;
        double xMin = double.MaxValue;
        double xMax = double.MinValue;
        // The limits come from the first and last diagram points, which treats the first point as
        // the top. A diagram running from 10 m down to 0 m keeps every point, while one running
        // upward would put every point outside and draw it at 0. Diagram Z is in metres: the
        // metric branch shifts it by levelConstraint, and the other branch converts to feet and
        // ignores levelConstraint.
        double zTopLimit = 0;
        double zBottomLimit = 0;
        if (boundaryDiagram.Count > 0)
        {
            zTopLimit = _projectInfos.UnitSystem == EnumUnitSystem.Metric ? (boundaryDiagram[0].Z - levelConstraint) : UnitsNet.Length.FromMeters(boundaryDiagram[0].Z).Feet;
            zBottomLimit = _projectInfos.UnitSystem == EnumUnitSystem.Metric ? (boundaryDiagram[boundaryDiagram.Count - 1].Z + levelConstraint) : UnitsNet.Length.FromMeters(boundaryDiagram[boundaryDiagram.Count - 1].Z).Feet;
        }

        double tauPrevious = double.NaN;
        double zPrevious = double.NaN;
        for (int contour = 0; contour < boundaryDiagram.Count; contour++)
        {
            var dataPoint = boundaryDiagram[contour];
            // Z is converted to feet for any unit system other than metric, which matches the
            // limits above.
            var z = _projectInfos.UnitSystem == EnumUnitSystem.Metric ? dataPoint.Z : UnitsNet.Length.FromMeters(dataPoint.Z).Feet;
            // The level range includes points drawn at 0 outside the limits, but the x range does
            // not.
            if (z < zMin) zMin = z;
            if (z > zMax) zMax = z;
            if (z > zTopLimit || z < zBottomLimit)
            {
                envelopePositive.DataPointValues.Add(new DataPoint(0, z));
                envelopeNegative.DataPointValues.Add(new DataPoint(0, z));
            }
            else
            {
                double xPos = dataPoint.XPos;
                double xNeg = dataPoint.XNeg;
                // Under the inverted convention only bending envelopes are negated, so their
                // negated lower values become the maximum and their negated upper values the
                // minimum. Other graphs keep their raw signs.
                if (optionsFile.ChangeBendingMomentSignConvention)
                {
                    if (graphType == EnumGraph.BendingX || graphType == EnumGraph.BendingY)
                    {
                        xPos = -xPos;
                        xNeg = -xNeg;
                        xMax = Utils.NoNaNMax(xMax, xNeg);
                        xMin = Utils.NoNaNMin(xMin, xPos);
                    }
                    else
                    {
                        xMax = Utils.NoNaNMax(xMax, xPos);
                        xMin = Utils.NoNaNMin(xMin, xNeg);
                    }
                }
                else
                {
                    xMax = Utils.NoNaNMax(xMax, xPos);
                    xMin = Utils.NoNaNMin(xMin, xNeg);
                }
                // The bounds above use the raw values, while SecuriseInfinity is applied only to
                // the plotted ones.
                xPos = LoadsResultsServiceHelpers.SecuriseInfinity(xPos);
                xNeg = LoadsResultsServiceHelpers.SecuriseInfinity(xNeg);
                envelopePositive.DataPointValues.Add(new DataPoint(xPos, z));
                envelopeNegative.DataPointValues.Add(new DataPoint(xNeg, z));
                // The red marking follows the upper curve. tauPrevious and zPrevious change only
                // on points inside the level limits, so a crossing can be interpolated across a
                // skipped stretch.
                if (graphType == EnumGraph.TauFlexuralMobilised || graphType == EnumGraph.TauShearMobilised)
                {
                    double tauBoundaryDiagram = xPos;
                    // This uses the same crossing rule as the per-phase curves: a point at 100 at
                    // the interpolated level is added when the upper value passes 100 in either
                    // direction, and NaN points separate stretches at or below 100.
                    if (tauBoundaryDiagram > 100)
                    {
                        if (tauPrevious <= 100 && !double.IsNaN(tauPrevious) && !double.IsNaN(zPrevious))
                        {
                            excessiveMobilizedResistance.DataPointValues.Add(new DataPoint(100, Utils.LinearInterpolation(zPrevious, z, tauPrevious, tauBoundaryDiagram, 100.0)));
                        }
                        excessiveMobilizedResistance.DataPointValues.Add(new DataPoint(tauBoundaryDiagram, z));
                    }
                    else
                    {
                        if (tauPrevious > 100 && !double.IsNaN(tauPrevious) && !double.IsNaN(zPrevious))
                        {
                            excessiveMobilizedResistance.DataPointValues.Add(new DataPoint(100, Utils.LinearInterpolation(zPrevious, z, tauPrevious, tauBoundaryDiagram, 100.0)));
                        }
                        excessiveMobilizedResistance.DataPointValues.Add(new DataPoint(double.NaN, z));
                    }
                    tauPrevious = tauBoundaryDiagram;
                }
                zPrevious = z;
            }
        }

        // The setters run before the series are added, and they run even for an empty diagram.
        setXMin?.Invoke(xMin);
        setXMax?.Invoke(xMax);
        setZMin?.Invoke(zMin);
        setZMax?.Invoke(zMax);

        // The lower curve is added before the upper one, matching the even/odd order of the
        // per-phase bending slots.
        seriesCollection.Add(envelopeNegative);
        seriesCollection.Add(envelopePositive);

        // For mobilisation-rate graphs every kept point adds at least a NaN entry, so the red
        // series is added whenever the diagram has a point inside the limits, even if no value
        // went above 100. For other graphs it stays empty and is skipped.
        if (excessiveMobilizedResistance.DataPointValues.Count > 0)
        {
            seriesCollection.Add(excessiveMobilizedResistance);
        }
    }

    /// <summary>
    /// Reserves this phase's slots with blank series: two in BendingX and BendingY for the negative
    /// and positive curves, and one in each of the other ten collections. AddEnvelopesSeriesGraph
    /// replaces them by index, so the slots for a phase have to exist before that phase is drawn.
    /// </summary>
    protected override void AddGraphsForPhases(EnvelopeGraphResult results)
    {
        results.BendingX.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.BendingX.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.BendingY.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.BendingY.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.ShearX.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.ShearY.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.TauFlexuralMobilised.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.MCombined.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.TauShearMobilised.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.VCombined.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.TensileSteelStress.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.ConcreteCompressiveStress.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.CircularSlsCrack.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        results.Axial.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
    }
}
