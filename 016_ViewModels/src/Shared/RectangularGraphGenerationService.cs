/*
 * Turns per-level load and reinforcement results of rectangular-section phases into OxyPlot
 * DataPoint series for bending, shear, axial force, longitudinal steel and transverse steel
 * charts, with the value on X and the level on Y. Per-phase curves are written into placeholder
 * slots that AddGraphsForPhases appends. Cross-phase envelopes come from BoundaryDiagramService
 * results fed through GenerateEnvelope, which GenerateAsLongModule2 and GenerateAsTransModule2
 * also reuse, adding needed-section checks through IsAsInError. Values are converted into the
 * project's unit system through DataFormatter, and for bending the option that flips the moment
 * sign is applied before the shared Bounds of the EnvelopeGraphResult are widened or overwritten.
 * _typeElsElu picks the SLS or ULS torsor and required steel set in the per-phase and envelope
 * paths, while transverse steel is read from the ULS set throughout.
 */
using Common;
using CommonServiceLocator;
using OxyPlot;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using DalveNo.DiagramManager;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Logging;
using SydeNo.ModelUtils;
using UnitsNet;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using Localized = SydeNo.Localisation.LocalizationProvider;

namespace ViewModels.Shared
{
    /// <summary>
    /// Specialises the base generator for ILoadsSection loads; _project, _projectInfos, _envelope
    /// and _typeElsElu used below are not declared here and so come from the base class.
    /// </summary>
    public class RectangularGraphGenerationService : GraphGenerationService<ILoadsSection>
    {
        /// <summary>
        /// Hands all four arguments to the base constructor and adds no state of its own.
        /// </summary>
        public RectangularGraphGenerationService(IScageProject project, IProjectInfos projectInfos, IEnvelope envelope,
            EnumSlsUls typeElsElu) : base(project, projectInfos, envelope, typeElsElu) { }

        /// <summary>
        /// The phase's LoadsSection list is the load set this generator works on.
        /// </summary>
        protected override IList<ILoadsSection> GetLoads(IPhase phase)
        {
            return phase.LoadsSection;
        }

        /// <summary>
        /// Adds reinforcement diagrams built from the section geometry and the material designs to
        /// results.AsLong and results.AsTrans through
        /// LoadsResultsServiceHelpers.AddAsTransLongMinMax. That helper is given the Z range
        /// already stored in results.Bounds, so Bounds.MinZ and MaxZ should hold the plotted range
        /// before this runs.
        /// </summary>
        public override void AddEnvelopeGraphs(EnvelopeGraphResult results)
        {
            // A null result is ignored rather than reported.
            if (results == null)
                return;

            try
            {
                IRectangularSectionGeometry sectionGeometry;
                // Outside the cage work width, the section is taken as a 1 m wide strip with the
                // project's thickness; for a cage, the project's own rectangular geometry is used
                // as is.
                if (_project.WorkWidth != EnumWorkWidth.Cage)
                    sectionGeometry = new RectangularSectionGeometry
                    {
                        Width = UnitsNet.Length.FromMeters(1),
                        Thickness = _project.CalculationParameters.RectangularSectionGeometry.Thickness
                    };
                else
                    sectionGeometry = _project.CalculationParameters.RectangularSectionGeometry;


                // The partial factors GammaS and AlphaE are looked up by the envelope's
                // UlsSituation key, and this ULS steel design is the one handed to the diagram
                // helper.
                var designSlab = new SteelDesign(_project.WallMaterial.Steel,
                    _project.WallMaterial.PartialFactors[_envelope.UlsSituation].GammaS,
                    _project.WallMaterial.PartialFactors[_envelope.UlsSituation].AlphaE);

                var designSlabSls = new SteelDesign(_project.WallMaterial.Steel,
                    _project.WallMaterial.PartialFactors[_envelope.SlsSituation].GammaS,
                    _project.WallMaterial.PartialFactors[_envelope.SlsSituation].AlphaE);


                // Concrete design from the wall concrete and its design parameters; it goes to the
                // helper together with the phasage Dtop and Dbottom values.
                var concreteDesign = new ConcreteDesign(_project.WallMaterial.Concrete,
                    _project.WallMaterial.ConcreteDesignParameters);
                var concreteDesignSls = new ConcreteDesign(_project.WallMaterial.Concrete,
                    _project.WallMaterial.ConcreteDesignParameters);

                //add diagrams
                LoadsResultsServiceHelpers.AddAsTransLongMinMax(sectionGeometry, results, results.Bounds.MinZ,
                    results.Bounds.MaxZ,
                    designSlab, _projectInfos,
                    concreteDesign, _project.Phasage.PhasageParameters.Dtop,
                    _project.Phasage.PhasageParameters.Dbottom, results.AsLong,
                    results.AsTrans);
            }
            catch (Exception ex)
            {
                // A failure while building the diagrams is logged with its message and stack trace
                // and then swallowed, so the caller keeps whatever series were already added.
                ServiceLocator.Current.GetInstance<ILoggerService>().Error(ex.Message + ": " + ex.StackTrace);
            }
        }


        /// <summary>
        /// Builds one phase's curves, one point per load result at its converted level, and stores
        /// them in the slots reserved for phaseIndex. Bending and AsLong use slots 2*phaseIndex and
        /// 2*phaseIndex+1, while Shear, Axial and AsTrans use slot phaseIndex. This matches the
        /// layout AddGraphsForPhases appends per phase, so those placeholders must exist first.
        /// Steel curves are filled only when modelValid is true and the load result carries
        /// Results.
        /// </summary>
        protected override void AddEnvelopesSeriesGraph(IPhase phase, int phaseIndex, Color color,
            EnvelopeGraphResult envelopeGraphResult, bool modelValid)
        {
            // Its ChangeBendingMomentSignConvention flag decides the moment sign for every load of
            // this phase.
            var optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
            // A phase without results contributes nothing, leaving its placeholder slots and the
            // bounds untouched.
            if (phase.PhaseResult == null) return;
            // Only the M+ series sets Graphlegend and ShowInLegend; its M- partner below sets just
            // a title.
            var axiallineSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = color,
                Title = phase.GetComputedName() + "\nM+",
                Graphlegend = phase.GetComputedName() +" M",
                ShowInLegend = true
                
            };
            var axiallineSeries2 = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = color,
                Title = phase.GetComputedName() + "\nM-"
            };
            //as+
            var asLongLineSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = color,
                Title = phase.GetComputedName() + "\n" + Localized.Get("AsLongTop"),
                Graphlegend = phase.GetComputedName() +" "+ Localized.Get("AsLong"),
                ShowInLegend = true
            };
            //as-
            var asLongLineSeries2 = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = color,
                Title = phase.GetComputedName() + "\n" + Localized.Get("AsLongBottom")
            };
            //Astrans
            var asTransLineSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = color,
                Title = phase.GetComputedName() + "\n" + Localized.Get("AsTrans"),
                Graphlegend = phase.GetComputedName() +" "+ Localized.Get("AsTrans"),
                ShowInLegend = true
            };

            // Red compressed-steel overlay for the AsRight side. It gets a value only at levels
            // where PositiveFlexural.As2Needed is set and NaN elsewhere, is hidden from the table,
            // and carries the AsCompressed legend, which falls back to an empty string when the
            // localisation lookup returns null.
            var asLongNsLineSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 3,
                Color = Colors.Red,
                ShowInTable = false,
                Graphlegend = Localized.Get("AsCompressed")??"",
                ShowInLegend = true
            };
            // Matching overlay for the AsLeft side, driven by NegativeFlexural.As2Needed, with no
            // legend of its own.
            var asLongNsLineSeries2 = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 3,
                Color = Colors.Red,
                ShowInTable = false
            };

            //V
            var vLineSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = color,
                Title = phase.GetComputedName() + "\nV",
                Graphlegend = phase.GetComputedName() + " V",
                ShowInLegend = true
            };

            //N
            var nLineSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = color,
                Title = phase.GetComputedName() + "\nN",
                Graphlegend = phase.GetComputedName() + " N",
                ShowInLegend = true
    };

            // Level sentinels. lMaxZ starts at double.MaxValue and ends as the lowest level seen;
            // lMinZ starts at double.MinValue and ends as the highest. That is why they are
            // assigned crosswise to Bounds.MinZ and MaxZ at the end. With no load results they
            // keep these start values.
            var lMaxZ = double.MaxValue;
            var lMinZ = double.MinValue;
            foreach (var resultsLoad in phase.PhaseResult.LoadResults)
            {
                // ULS reads Loads.Uls; any other value of _typeElsElu reads Loads.Sls.
                var torsor = _typeElsElu == EnumSlsUls.Uls
                    ? resultsLoad.Loads.Uls
                    : resultsLoad.Loads.Sls;
                // Level, moments, shear and axial force are all converted into the project's unit
                // system before plotting and bounding, so points and bounds share units.
                var level = DataFormatter.Formater(resultsLoad.Loads.Level, EnumDataFormat.MeterLength).GetDouble(
                    _projectInfos.UnitSystem);
                var valueMpos = DataFormatter.Formater(torsor.MPos, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(
                    _projectInfos.UnitSystem);
                var valueMneg = DataFormatter.Formater(torsor.MNeg, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(
                    _projectInfos.UnitSystem);
                var valueQ = DataFormatter.Formater(torsor.V, EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem);
                var valueN = DataFormatter.Formater(torsor.N, EnumDataFormat.KiloNewtonForce).GetDouble(_projectInfos.UnitSystem);

                // With the flipped convention both moments are negated, so the negated MNeg
                // becomes the upper envelope. Example: MPos 50 and MNeg -30 become -50 and 30, so
                // MaxM is folded with 30 and MinM with -50.
                if (optionFile.ChangeBendingMomentSignConvention)
                {
                    valueMpos = -valueMpos;
                    valueMneg = -valueMneg;
                    envelopeGraphResult.Bounds.MaxM = envelopeGraphResult.Bounds.MaxM.NoNaNMax(valueMneg);
                    envelopeGraphResult.Bounds.MinM = envelopeGraphResult.Bounds.MinM.NoNaNMin(valueMpos);
                }
                else
                {
                    envelopeGraphResult.Bounds.MaxM = envelopeGraphResult.Bounds.MaxM.NoNaNMax(valueMpos);
                    envelopeGraphResult.Bounds.MinM = envelopeGraphResult.Bounds.MinM.NoNaNMin(valueMneg);
                }

                // Shear and axial bounds are folded with the same value on both sides, since each
                // load result has a single V and N here.
                envelopeGraphResult.Bounds.MaxV = envelopeGraphResult.Bounds.MaxV.NoNaNMax(valueQ);
                envelopeGraphResult.Bounds.MaxN = envelopeGraphResult.Bounds.MaxN.NoNaNMax(valueN);
                envelopeGraphResult.Bounds.MinV = envelopeGraphResult.Bounds.MinV.NoNaNMin(valueQ);
                envelopeGraphResult.Bounds.MinN = envelopeGraphResult.Bounds.MinN.NoNaNMin(valueN);

                // X is the force and Y the level, so the curves are drawn against level.
                vLineSeries.DataPointValues.Add(new DataPoint(valueQ, level));
                nLineSeries.DataPointValues.Add(new DataPoint(valueN, level));
                if (level < lMaxZ)
                    lMaxZ = level;
                if (level > lMinZ)
                    lMinZ = level;
                //Diagram
                axiallineSeries.DataPointValues.Add(new DataPoint(valueMpos, level));
                axiallineSeries2.DataPointValues.Add(new DataPoint(valueMneg, level));
                //As section in EF
                if (modelValid)
                    if (resultsLoad?.Results != null)
                    {
                        // Longitudinal required steel follows _typeElsElu, unlike the transverse
                        // steel read below.
                        ISteelSectionsSet sectionsAs = null;
                        if (_typeElsElu == EnumSlsUls.Uls)
                            sectionsAs = resultsLoad.RequiredSteelSectionsUls;
                        else
                            sectionsAs = resultsLoad.RequiredSteelSectionsSls;

                        // AsLeft is negated so the left-side steel plots on negative X and AsRight
                        // on positive X. The AsLongBottom curve therefore receives the left value
                        // and the AsLongTop curve the right value.
                        var valueAsLeft = -DataFormatter.Formater(sectionsAs.AsLeft.Section, EnumDataFormat.SquareCentimeterArea)
                            .GetDouble(_projectInfos.UnitSystem);
                        var valueAsRight = DataFormatter.Formater(sectionsAs.AsRight.Section, EnumDataFormat.SquareCentimeterArea)
                            .GetDouble(_projectInfos.UnitSystem);
                        // Transverse steel is read from the ULS required set whatever _typeElsElu
                        // is.
                        var valueAsTrans =
                            DataFormatter.Formater(resultsLoad.RequiredSteelSectionsUls.AsTrans.Section,
                                    EnumDataFormat.SquareCentimeterArea)
                                .GetDouble(_projectInfos.UnitSystem);

                        // The three values pass through SecuriseInfinity before the NaN checks
                        // below, so those checks see its output.
                        valueAsLeft = LoadsResultsServiceHelpers.SecuriseInfinity(valueAsLeft);
                        valueAsRight = LoadsResultsServiceHelpers.SecuriseInfinity(valueAsRight);
                        valueAsTrans = LoadsResultsServiceHelpers.SecuriseInfinity(valueAsTrans);

                        //series and diagrams union section line
                        if (!double.IsNaN(valueAsLeft))
                        {
                            // A left overlay point is added only when valueAsLeft is a number. It
                            // is valueAsLeft when NegativeFlexural.As2Needed is set for the chosen
                            // limit state and NaN otherwise. The AsLong bounds are widened only
                            // inside this check, which keeps NaN levels out of them.
                            bool as2Needed = false;
                            if (_typeElsElu == EnumSlsUls.Uls)
                                as2Needed = resultsLoad.Results.Design.Uls.NegativeFlexural.As2Needed;
                            else
                                as2Needed = resultsLoad.Results.Design.Sls.NegativeFlexural.As2Needed;
                            asLongNsLineSeries2.DataPointValues.Add(new DataPoint(as2Needed ? valueAsLeft : double.NaN, level));
                            envelopeGraphResult.Bounds.MaxAsLong = envelopeGraphResult.Bounds.MaxAsLong.NoNaNMax(valueAsLeft);
                            envelopeGraphResult.Bounds.MinAsLong = envelopeGraphResult.Bounds.MinAsLong.NoNaNMin(valueAsLeft);
                        }

                        // The main left curve takes every level, NaN included, so it keeps one
                        // point per load result.
                        asLongLineSeries2.DataPointValues.Add(new DataPoint(valueAsLeft, level));

                        if (!double.IsNaN(valueAsRight))
                        {
                            bool as2Needed = false;
                            if (_typeElsElu == EnumSlsUls.Uls)
                                as2Needed = resultsLoad.Results.Design.Uls.PositiveFlexural.As2Needed;
                            else
                                as2Needed = resultsLoad.Results.Design.Sls.PositiveFlexural.As2Needed;
                            // The right side mirrors the left, using PositiveFlexural.As2Needed
                            // and feeding the AsRight overlay.
                            asLongNsLineSeries.DataPointValues.Add(new DataPoint(as2Needed ? valueAsRight : double.NaN, level));
                            envelopeGraphResult.Bounds.MaxAsLong = envelopeGraphResult.Bounds.MaxAsLong.NoNaNMax(valueAsRight);
                            envelopeGraphResult.Bounds.MinAsLong = envelopeGraphResult.Bounds.MinAsLong.NoNaNMin(valueAsRight);
                        }

                        asLongLineSeries.DataPointValues.Add(new DataPoint(valueAsRight, level));

                        // Transverse bounds likewise see only numeric values, while the curve
                        // below keeps every point.
                        if (!double.IsNaN(valueAsTrans))
                        {
                            envelopeGraphResult.Bounds.MaxAsTrans = envelopeGraphResult.Bounds.MaxAsTrans.NoNaNMax(valueAsTrans);
                            envelopeGraphResult.Bounds.MinAsTrans = envelopeGraphResult.Bounds.MinAsTrans.NoNaNMin(valueAsTrans);
                        }

                        asTransLineSeries.DataPointValues.Add(new DataPoint(valueAsTrans, level));
                    }
            }

            // Negative moment goes to the even slot and positive moment to the odd one; for
            // phaseIndex 1 that is slots 2 and 3.
            envelopeGraphResult.Bending[phaseIndex * 2] = axiallineSeries2;
            envelopeGraphResult.Bending[phaseIndex * 2+1] = axiallineSeries;
            envelopeGraphResult.Shear[phaseIndex] = vLineSeries;
            envelopeGraphResult.Axial[phaseIndex] = nLineSeries;
            // AsLong is filled the other way round: the right-side (top) curve takes the even slot
            // and the left-side (bottom) curve the odd one.
            envelopeGraphResult.AsLong[phaseIndex * 2] = asLongLineSeries;
            envelopeGraphResult.AsLong[phaseIndex * 2+1] = asLongLineSeries2;
            // The two compressed overlays are appended after the existing entries rather than
            // placed in reserved slots, so each call grows AsLong by two.
            envelopeGraphResult.AsLong.Add(asLongNsLineSeries);
            envelopeGraphResult.AsLong.Add(asLongNsLineSeries2);
            // The Z bounds are overwritten, not merged, with this phase's span. Example: levels
            // 10, 6 and 2 give MaxZ 10 and MinZ 2.
            envelopeGraphResult.Bounds.MaxZ = lMinZ;
            envelopeGraphResult.Bounds.MinZ = lMaxZ;
            envelopeGraphResult.AsTrans[phaseIndex] = asTransLineSeries;
        }
        /// <summary>
        /// Builds cross-phase envelopes for each requested graph type. Phases come from the
        /// project's phasage for the envelope; unless displayAllPhases is set, only phases whose
        /// limit state matches _typeElsElu or is Sls_Uls are kept. BoundaryDiagramService reduces
        /// all phase results to per-level positive and negative values, and GenerateEnvelope turns
        /// those into curves. The X bounds are replaced with the envelope's extremes, while the Z
        /// bounds are merged with those already stored.
        /// </summary>
        protected override void AddGraphEnvelope(List<EnumGraph> graphAsked, EnvelopeGraphResult envelopeGraphResult,
            bool modelValid, bool displayAllPhases)
        {
            // A null request list draws nothing; an empty one simply runs the loop zero times.
            if (graphAsked == null) return;
            // The selectors are chosen once so the lambdas below read the right torsor and
            // required steel without repeating the test per load; any value other than Sls selects
            // ULS.
            Func<ILoadsSectionResults, ITorsor> getTorsor = null;
            if (_typeElsElu == EnumSlsUls.Sls)
                getTorsor = x => x.Loads.Sls;
            else
                getTorsor = x => x.Loads.Uls;

            Func<ILoadsSectionResults, ISteelSectionsSet> getDesign = null;
            if (_typeElsElu == EnumSlsUls.Sls)
                getDesign = x => x.RequiredSteelSectionsSls;
            else
                getDesign = x => x.RequiredSteelSectionsUls;

            List<IBoundaryDiagramResult> boundaryDiagram = null;
            // Filter example: for ULS, a phase with limit state Sls is dropped while Uls and
            // Sls_Uls phases are kept; for SLS, a Uls phase is dropped.
            var phasesToConsider = displayAllPhases ? _project.Phasage.GetPhasesForEnvelope(_envelope) : _project.Phasage.GetPhasesForEnvelope(_envelope).Where(x => _typeElsElu != EnumSlsUls.Sls ? (x.LimitState == EnumLimitState.Uls || x.LimitState == EnumLimitState.Sls_Uls) : (x.LimitState == EnumLimitState.Sls || x.LimitState == EnumLimitState.Sls_Uls));
            var phaseResults = phasesToConsider.Select(x => x.PhaseResult).ToList();
            // If any kept phase has no results, the method stops before drawing any graph, so an
            // envelope never covers only part of the phases.
            if (phaseResults.Any(x => x == null))
                return;

            // Each case replaces boundaryDiagram; nothing carries over between graph types except
            // the shared Bounds.
            foreach (var graphAsk in graphAsked)
                switch (graphAsk)
                {
                    case EnumGraph.Bending:
                        // Bending takes MPos for the positive side and MNeg for the negative side
                        // directly.
                        boundaryDiagram = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(phaseResults,
                            (container, load) => DataFormatter.Formater(getTorsor(load).MPos, EnumDataFormat.KiloNewtonMeterTorque)
                                .GetDouble(_projectInfos.UnitSystem),
                            (container, load) => DataFormatter.Formater(getTorsor(load).MNeg, EnumDataFormat.KiloNewtonMeterTorque)
                                .GetDouble(_projectInfos.UnitSystem)).Calculate();
                        // The X callbacks replace MinM and MaxM with this envelope's extremes,
                        // while the Z callbacks fold its level span into the existing MinZ and
                        // MaxZ.
                        GenerateEnvelope(boundaryDiagram, phaseResults, envelopeGraphResult.Bending,
                          _typeElsElu,
                            graphAsk, "M",
                            x=>envelopeGraphResult.Bounds.MinM = x,
                            x => envelopeGraphResult.Bounds.MaxM = x,
                            x=>envelopeGraphResult.Bounds.MinZ = envelopeGraphResult.Bounds.MinZ.NoNaNMin(x), x=>envelopeGraphResult.Bounds.MaxZ = envelopeGraphResult.Bounds.MaxZ.NoNaNMax(x));
                        break;
                    case EnumGraph.Shear:
                        // Each side prefers the explicit VPos or VNeg. When that equals zero it
                        // falls back to the signed V, keeping it only if its sign matches the
                        // side, and otherwise uses 0. Example: VPos 0, VNeg 0 and V -12 give 0 on
                        // the positive side and -12 on the negative side.
                        boundaryDiagram = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(phaseResults,
                            (container, load) =>
                            {
                                if (!getTorsor(load).VPos.Equals(UnitsNet.Force.Zero))
                                    return DataFormatter.Formater(getTorsor(load).VPos, EnumDataFormat.KiloNewtonForce)
                                        .GetDouble(_projectInfos.UnitSystem);
                                var value = DataFormatter.Formater(getTorsor(load).V, EnumDataFormat.KiloNewtonForce)
                                    .GetDouble(_projectInfos.UnitSystem);
                                if (value > 0) return value;

                                return 0;
                            },
                            (container, load) =>
                            {
                                if (!getTorsor(load).VNeg.Equals(UnitsNet.Force.Zero))
                                    return DataFormatter.Formater(getTorsor(load).VNeg, EnumDataFormat.KiloNewtonForce)
                                        .GetDouble(_projectInfos.UnitSystem);
                                var value = DataFormatter.Formater(getTorsor(load).V, EnumDataFormat.KiloNewtonForce)
                                    .GetDouble(_projectInfos.UnitSystem);
                                if (value < 0) return value;

                                return 0;
                            })
                            .Calculate();
                        GenerateEnvelope(boundaryDiagram, phaseResults, envelopeGraphResult.Shear,
                          _typeElsElu,
                            graphAsk, "V", x => envelopeGraphResult.Bounds.MinV = x,
                            x => envelopeGraphResult.Bounds.MaxV = x,
                            x=>envelopeGraphResult.Bounds.MinZ = envelopeGraphResult.Bounds.MinZ.NoNaNMin(x), x=>envelopeGraphResult.Bounds.MaxZ = envelopeGraphResult.Bounds.MaxZ.NoNaNMax(x));
                        break;
                    case EnumGraph.Axial:
                        // Axial force follows the same rule with NPos, NNeg and N. Example: NPos
                        // 40, NNeg 0 and N -5 give 40 on the positive side and -5 on the negative
                        // side.
                        boundaryDiagram = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(phaseResults,
                            (container, load) =>
                            {
                                if (!getTorsor(load).NPos.Equals(UnitsNet.Force.Zero))
                                    return DataFormatter.Formater(getTorsor(load).NPos, EnumDataFormat.KiloNewtonForce)
                                        .GetDouble(_projectInfos.UnitSystem);
                                var value = DataFormatter.Formater(getTorsor(load).N, EnumDataFormat.KiloNewtonForce)
                                    .GetDouble(_projectInfos.UnitSystem);
                                if (value > 0) return value;

                                return 0;
                            },
                            (container, load) =>
                            {
                                if (!getTorsor(load).NNeg.Equals(UnitsNet.Force.Zero))
                                    return DataFormatter.Formater(getTorsor(load).NNeg, EnumDataFormat.KiloNewtonForce)
                                        .GetDouble(_projectInfos.UnitSystem);
                                var value = DataFormatter.Formater(getTorsor(load).N, EnumDataFormat.KiloNewtonForce)
                                    .GetDouble(_projectInfos.UnitSystem);
                                if (value < 0) return value;

                                return 0;
                            })
                            .Calculate();
                        GenerateEnvelope(boundaryDiagram, phaseResults, envelopeGraphResult.Axial,
                          _typeElsElu,
                            graphAsk, "N", x =>envelopeGraphResult.Bounds.MinN = x,
                            x => envelopeGraphResult.Bounds.MaxN = x,
                            x=>envelopeGraphResult.Bounds.MinZ = envelopeGraphResult.Bounds.MinZ.NoNaNMin(x), x=>envelopeGraphResult.Bounds.MaxZ = envelopeGraphResult.Bounds.MaxZ.NoNaNMax(x));
                        break;
                    case EnumGraph.Longitudinal:
                        // With an invalid model no steel envelope is drawn, and the steel bounds,
                        // including the minimum required ones, are reset to 0.
                        if (!modelValid)
                        {
                            envelopeGraphResult.Bounds.MinAsLong = 0;
                            envelopeGraphResult.Bounds.MaxAsLong = 0;
                            envelopeGraphResult.Bounds.MinRequiredAsLongBottom = 0;
                            envelopeGraphResult.Bounds.MinRequiredAsLongTop = 0;
                        }
                        else
                        {
                            // AsRight forms the positive side and the negated AsLeft the negative
                            // side, as in the per-phase curves. Because graphAsk is Longitudinal
                            // here, GenerateEnvelope also adds the compressed-steel overlays.
                            boundaryDiagram = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(phaseResults,
                                (container, load) => DataFormatter.Formater(getDesign(load).AsRight.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem),
                                (container, load) => -DataFormatter.Formater(getDesign(load).AsLeft.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem)).Calculate();
                            GenerateEnvelope(boundaryDiagram, phaseResults, envelopeGraphResult.AsLong,
                               _typeElsElu,
                                graphAsk, "AsLong",
                                x => envelopeGraphResult.Bounds.MinAsLong = x,
                                x => envelopeGraphResult.Bounds.MaxAsLong = x,
                                x=>envelopeGraphResult.Bounds.MinZ = envelopeGraphResult.Bounds.MinZ.NoNaNMin(x), x=>envelopeGraphResult.Bounds.MaxZ = envelopeGraphResult.Bounds.MaxZ.NoNaNMax(x));
                        }

                        break;
                    case EnumGraph.Transversal:
                        // Same reset for transverse steel when the model is invalid.
                        if (!modelValid)
                        {
                            envelopeGraphResult.Bounds.MinAsTrans = 0;
                            envelopeGraphResult.Bounds.MaxAsTrans = 0;
                            envelopeGraphResult.Bounds.MinRequiredAsTrans = 0;
                        }
                        else
                        {
                            // Only one value function is given here: the ULS AsTrans section,
                            // independent of _typeElsElu.
                            boundaryDiagram = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(phaseResults,
                                (container, load) => DataFormatter.Formater(load.RequiredSteelSectionsUls.AsTrans.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem)).Calculate();
                            GenerateEnvelope(boundaryDiagram, phaseResults, envelopeGraphResult.AsTrans,
                                _typeElsElu,
                                graphAsk, "AsTrans",
                                x => envelopeGraphResult.Bounds.MinAsTrans = x,
                                x => envelopeGraphResult.Bounds.MaxAsTrans = x,
                                x=>envelopeGraphResult.Bounds.MinZ = envelopeGraphResult.Bounds.MinZ.NoNaNMin(x), x=>envelopeGraphResult.Bounds.MaxZ = envelopeGraphResult.Bounds.MaxZ.NoNaNMax(x));
                        }

                        break;
                }
        }

        /// <summary>
        /// Converts boundary-diagram rows into two maroon curves, title+"+" from XPos and title+"-"
        /// from XNeg, and appends them negative first. For Longitudinal it adds red overlays
        /// marking levels where a phase needs compression steel; for the cage types the overlays
        /// mark levels where IsAsInError returns true against diagramLeft or diagramRight. Extremes
        /// go out through the four optional callbacks, and with an empty diagram they receive the
        /// untouched double.MaxValue and double.MinValue starts.
        /// </summary>
        public  void GenerateEnvelope(List<IBoundaryDiagramResult> boundaryDiagram,
            List<IPhaseResult> phaseResults, ISeriesCollection seriesCollection,
                        EnumSlsUls typeElsElu,
           EnumGraph graphType, string title, Action<double> setXMin, Action<double> setXMax,
            Action<double> setZMin, Action<double> setZMax, double levelConstraint = 0,
            LineStyle lineStyle = LineStyle.Solid, List<Tuple<Length, Area>> diagramLeft = null,
            List<Tuple<Length, Area>> diagramRight = null)
        {
            var optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
            //infLine
            var axiallineSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.Maroon,
                LineStyle = lineStyle,
                Title = title + "+",
                Graphlegend = title,
                ShowInLegend = true
            };
            //lineSuppLine
            var axiallineSeries2 = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.Maroon,
                LineStyle = lineStyle,
                Title = title + "-"
            };
            // The overlays exist only for the three steel graph types; every later use of them is
            // guarded by those same types.
            LineSeries lineSeries = null;
            LineSeries lineSeries2 = null;
            if (graphType == EnumGraph.Longitudinal || graphType == EnumGraph.CageLongitudinal
                || graphType == EnumGraph.CageTransversal)
            {
                // lineSeries2 follows the negative side and carries the legend; lineSeries follows
                // the positive side.
                lineSeries2 = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues = new ObservableCollection<DataPoint>(),
                    StrokeThickness = 3,
                    Color = Colors.Red,
                    ShowInTable = false,
                    Graphlegend = Localized.Get("AsCompressed") ?? "",
                    ShowInLegend = true
                };
                lineSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues = new ObservableCollection<DataPoint>(),
                    StrokeThickness = 3,
                    Color = Colors.Red,
                    ShowInTable = false
                };
            }

            var minX = double.MaxValue;
            var maxX = double.MinValue;
            var minZ = double.MaxValue;
            var maxZ = double.MinValue;
            double levelStart = 0;
            double levelEnd = 0;
            // In metric, the level window runs from the first row's Z minus levelConstraint to the
            // last row's Z plus levelConstraint. In imperial, the rows' Z are converted to feet
            // and levelConstraint is not applied. With an empty diagram both ends stay 0 and the
            // loop below does not run.
            if (boundaryDiagram.Count > 0)
            {
                levelStart = _projectInfos.UnitSystem == EnumUnitSystem.Metric
    ? boundaryDiagram[0].Z - levelConstraint
    : Length.FromMeters(boundaryDiagram[0].Z).Feet;
                levelEnd = _projectInfos.UnitSystem == EnumUnitSystem.Metric
                    ? boundaryDiagram[boundaryDiagram.Count - 1].Z + levelConstraint
                    : Length.FromMeters(boundaryDiagram[boundaryDiagram.Count - 1].Z).Feet;
            }

            // idxPhase only moves forward through the first phase's load results and is not reset,
            // so the diagram rows and the load results are both walked from higher to lower Z.
            var idxPhase = 0;
            for (var i = 0; i < boundaryDiagram.Count; i++)
            {
                var diagram = boundaryDiagram[i];
                // Z stays in meters for metric or is converted to feet, and minZ and maxZ track
                // every row, including rows outside the window.
                var valueZ = _projectInfos.UnitSystem == EnumUnitSystem.Metric
   ? diagram.Z
   : Length.FromMeters(diagram.Z).Feet;
                if (valueZ < minZ) minZ = valueZ;
                if (valueZ > maxZ) maxZ = valueZ;
                // Rows above levelStart or below levelEnd are drawn at X = 0 on both curves and
                // skip the X bounds and overlays. Example: metric, first Z 10, last Z 0 and
                // levelConstraint 0.5 give a window from 0.5 to 9.5, so a row at 9.8 is drawn at
                // 0.
                if (valueZ > levelStart || valueZ < levelEnd)
                {
                    axiallineSeries.DataPointValues.Add(new DataPoint(0, valueZ));
                    axiallineSeries2.DataPointValues.Add(new DataPoint(0, valueZ));
                    continue;
                }

                var valuePos = diagram.XPos;
                var valueNeg = diagram.XNeg;

                // The flip applies only to bending-type graphs: both values are negated, maxX is
                // folded with the negated XNeg and minX with the negated XPos. Other graphs fold
                // XPos into maxX and XNeg into minX unchanged.
                if (optionFile.ChangeBendingMomentSignConvention)
                    if (graphType == EnumGraph.Bending || graphType == EnumGraph.UlsAllowableBending ||
                        graphType == EnumGraph.SlsAllowableBending ||
                        graphType == EnumGraph.UlsDeltaAllowableBending ||
                        graphType == EnumGraph.SlsDeltaAllowableBending)
                    {
                        valuePos = -valuePos;
                        valueNeg = -valueNeg;
                        maxX = maxX.NoNaNMax(valueNeg);
                        minX = minX.NoNaNMin(valuePos);
                    }
                    else
                    {
                        maxX = maxX.NoNaNMax(valuePos);
                        minX = minX.NoNaNMin(valueNeg);
                    }
                else
                {
                    maxX = maxX.NoNaNMax(valuePos);
                    minX = minX.NoNaNMin(valueNeg);
                }

                // Bounds are taken before SecuriseInfinity, while the plotted points use its
                // output.
                valuePos = LoadsResultsServiceHelpers.SecuriseInfinity(valuePos);
                valueNeg = LoadsResultsServiceHelpers.SecuriseInfinity(valueNeg);
                
                axiallineSeries.DataPointValues.Add(new DataPoint(valuePos, valueZ));
                axiallineSeries2.DataPointValues.Add(new DataPoint(valueNeg, valueZ));
                // The walk stops at the first load result of the first phase whose Z is not above
                // the row's Z, and that same index is used for every phase. Example: load levels
                // 10, 8 and 6 with a row at 7 stop at index 2, level 6.
                if (graphType == EnumGraph.Longitudinal)
                {
                    for (; idxPhase < phaseResults[0].LoadResults.Count &&
                           phaseResults[0].LoadResults[idxPhase].GetZ() > diagram.Z;)
                        idxPhase++;

                    // Compression need is ORed across phases, so one phase needing it is enough. A
                    // side whose value is NaN is not queried and stays false.
                    var as2NeededNeg = false;
                    var as2NeededPos = false;
                    // If the walk ran past the last load result, this row gets no overlay point,
                    // so the overlays can hold fewer points than the main curves.
                    if (idxPhase < phaseResults[0].LoadResults.Count)
                    {
                        foreach (var phaseResult in phaseResults)
                        {
                            if (!double.IsNaN(valueNeg))
                            {
                                if (typeElsElu == EnumSlsUls.Uls)
                                    as2NeededNeg |=
                                        phaseResult.LoadResults[idxPhase].Results.Design.Uls.NegativeFlexural
                                            .As2Needed;
                                else
                                    as2NeededNeg |=
                                        phaseResult.LoadResults[idxPhase].Results.Design.Sls.NegativeFlexural
                                            .As2Needed;
                            }

                            if (!double.IsNaN(valuePos))
                            {
                                if (typeElsElu == EnumSlsUls.Uls)
                                    as2NeededPos |=
                                        phaseResult.LoadResults[idxPhase].Results.Design.Uls.PositiveFlexural
                                            .As2Needed;
                                else
                                    as2NeededPos |=
                                        phaseResult.LoadResults[idxPhase].Results.Design.Sls.PositiveFlexural
                                            .As2Needed;
                            }
                        }

                        lineSeries2.DataPointValues.Add(new DataPoint(as2NeededNeg ? valueNeg : double.NaN, valueZ));
                        lineSeries.DataPointValues.Add(new DataPoint(as2NeededPos ? valuePos : double.NaN, valueZ));
                    }
                }
                else if (graphType == EnumGraph.CageLongitudinal || graphType == EnumGraph.CageTransversal)
                {
                    // areaFactor is 1 cm² in the display unit; dividing by it brings plotted areas
                    // back to cm², the unit IsAsInError reads. The left value is negated back to a
                    // positive area first.
                    var areaFactor = DataFormatter.Formater(Area.FromSquareCentimeters(1), EnumDataFormat.SquareCentimeterArea)
                        .GetDouble(_projectInfos.UnitSystem);
                    // A point is drawn red only where IsAsInError returns true, and is NaN
                    // otherwise. When a diagram is null its overlay gets no points, as happens for
                    // the left side in GenerateAsTransModule2.
                    if (diagramLeft != null)
                        if (IsAsInError(diagramLeft, -valueNeg / areaFactor, diagram.Z))
                           lineSeries2.DataPointValues.Add(new DataPoint(valueNeg, valueZ));
                        else
                           lineSeries2.DataPointValues.Add(new DataPoint(double.NaN, valueZ));
                    if (diagramRight != null)
                    {
                        if (IsAsInError(diagramRight, valuePos / areaFactor, diagram.Z))
                            lineSeries.DataPointValues.Add(new DataPoint(valuePos, valueZ));
                        else
                            lineSeries.DataPointValues.Add(new DataPoint(double.NaN, valueZ));
                    }
                }
            }


            // A null callback is skipped.
            if (setXMin != null) setXMin(minX);
            if (setXMax != null) setXMax(maxX);
            if (setZMin != null) setZMin(minZ);
            if (setZMax != null) setZMax(maxZ);
            // Order appended: negative curve, positive curve, then the positive and negative
            // overlays.
            seriesCollection.Add(axiallineSeries2);
            seriesCollection.Add(axiallineSeries);
            if (graphType == EnumGraph.Longitudinal || graphType == EnumGraph.CageLongitudinal ||
                graphType == EnumGraph.CageTransversal)
            {
                seriesCollection.Add(lineSeries);
                seriesCollection.Add(lineSeries2);
            }
        }

        /// <summary>
        /// Plots the given load sections' moments as dashed, table-hidden M+ and M- curves in the
        /// phase colour and appends them to Bending, folding MinM and MaxM with the same sign rule
        /// as the per-phase curves.
        /// </summary>
        protected override void AddLoadSectionsInitialSeriesGraph(Color color,
            EnvelopeGraphResult envelopeGraphResult, IList<ILoadsSection> loads)
        {
            var optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
            var axiallineSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                LineStyle = LineStyle.Dash,
                Color = color,
                ShowInTable = false
            };
            var axiallineSeries2 = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                LineStyle = LineStyle.Dash,
                Color = color,
                ShowInTable = false
            };
            foreach (var resultsLoad in loads)
            {
                var level = DataFormatter.Formater(resultsLoad.Level, EnumDataFormat.MeterLength).GetDouble(
                    _projectInfos.UnitSystem);
                // Moments are read directly from the section's Uls or Sls torsor according to
                // _typeElsElu.
                var valueMpos = _typeElsElu == EnumSlsUls.Uls
                    ? DataFormatter.Formater(resultsLoad.Uls.MPos, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(
                        _projectInfos.UnitSystem)
                    : DataFormatter.Formater(resultsLoad.Sls.MPos, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(
                        _projectInfos.UnitSystem);
                var valueMneg = _typeElsElu == EnumSlsUls.Uls
                    ? DataFormatter.Formater(resultsLoad.Uls.MNeg, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(
                        _projectInfos.UnitSystem)
                    : DataFormatter.Formater(resultsLoad.Sls.MNeg, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(
                        _projectInfos.UnitSystem);
                if (optionFile.ChangeBendingMomentSignConvention)
                {
                    valueMpos = -valueMpos;
                    valueMneg = -valueMneg;
                    envelopeGraphResult.Bounds.MaxM = envelopeGraphResult.Bounds.MaxM.NoNaNMax(valueMneg);
                    envelopeGraphResult.Bounds.MinM = envelopeGraphResult.Bounds.MinM.NoNaNMin(valueMpos);
                }
                else
                {
                    envelopeGraphResult.Bounds.MaxM = envelopeGraphResult.Bounds.MaxM.NoNaNMax(valueMpos);
                    envelopeGraphResult.Bounds.MinM = envelopeGraphResult.Bounds.MinM.NoNaNMin(valueMneg);
                }
                //Diagram
                axiallineSeries.DataPointValues.Add(new DataPoint(valueMpos, level));
                axiallineSeries2.DataPointValues.Add(new DataPoint(valueMneg, level));
            }

            // M- is appended before M+, the same order GenerateEnvelope uses.
            envelopeGraphResult.Bending.Add(axiallineSeries2);
            envelopeGraphResult.Bending.Add(axiallineSeries);
        }

        /// <summary>
        /// Compares a provided section in cm² with a needed-section diagram of (level, area) pairs
        /// at level z in meters. It takes the first entry whose level is not above z, which assumes
        /// the diagram is listed from higher to lower level. The needed area is interpolated
        /// between that entry and the previous one, or the point (0, 0) for the first entry.
        /// </summary>
        public static bool IsAsInError(List<Tuple<Length, Area>> neededSection, double section, double z)
        {
            // An empty or null diagram counts as an error for every level.
            if (neededSection == null || neededSection.Count == 0)
                return true;
            var i = 0;

            // Example: levels 5 m and 2 m with z 3 stop at i = 1, pairing the 2 m entry with the 5
            // m one. With z 1 the scan runs past the end and the method returns true.
            while (neededSection.Count > i && neededSection[i].Item1.Meters > z)
                i++;
            if (i >= neededSection.Count)
                return true;
            
            // When i is 0, z is at or above the first level, and that entry is paired with level 0
            // and area 0.
            var zPrev = i == 0 ? 0 : neededSection[i-1].Item1.Meters;
            var asPrev = i == 0 ? 0 : neededSection[i - 1].Item2.SquareCentimeters;
            var asInterpol = Utils.LinearInterpolation(neededSection[i].Item2.SquareCentimeters, asPrev, neededSection[i].Item1.Meters, zPrev,z);
            // The sign of the entry's area picks the comparison: for a non-negative needed area,
            // the result is true when the provided section exceeds the interpolated one; for a
            // negative area, true when the section is below it.
            if (neededSection[i].Item2.Value >= 0) return asInterpol < section;
            else return asInterpol > section;
          
        }

        /// <summary>
        /// Builds the transverse cage envelope from the ULS AsTrans sections of the given phases,
        /// with red points checked against diagramRight.
        /// </summary>
        public void GenerateAsTransModule2(ISeriesCollection transGraph, List<IPhaseResult> phaseResults,
            ref double minTrans, ref double maxTrans, ref double minZ, ref double maxZ, List<Tuple<Length, Area>> diagramRight)
        {
            // C# lambdas cannot capture ref parameters, so the bounds are copied into locals that
            // the callbacks fold into and then written back; existing bounds are extended rather
            // than replaced.
            var minTransTmp = minTrans;
            var maxTransTmp = maxTrans;
            var minZTmp = minZ;
            var maxZTmp = maxZ;
            var boundaryDiagram = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(phaseResults,
                (container, load) => DataFormatter.Formater(load.RequiredSteelSectionsUls.AsTrans.Section,
                        EnumDataFormat.SquareCentimeterArea)
                    .GetDouble(_projectInfos.UnitSystem)).Calculate();
            GenerateEnvelope(boundaryDiagram, phaseResults, transGraph,
               EnumSlsUls.Uls,
                EnumGraph.CageTransversal, Localized.Get("AsTrans"),
                x => minTransTmp = minTransTmp.NoNaNMin(x),
                x => maxTransTmp = maxTransTmp.NoNaNMax(x),
                x=>minZTmp = minZTmp.NoNaNMin(x), x=>maxZTmp = maxZTmp.NoNaNMax(x), diagramRight: diagramRight);
            minTrans = minTransTmp;
            maxTrans = maxTransTmp;
            minZ = minZTmp;
            maxZ = maxZTmp;
        }

        /// <summary>
        /// Builds the longitudinal cage envelope with both needed-section diagrams, folding the
        /// results into the ref bounds through locals, as GenerateAsTransModule2 does.
        /// </summary>
        public void GenerateAsLongModule2(ISeriesCollection longGraph, List<IPhaseResult> phaseResults, ref double minLong, ref double maxLong, ref double minZ, ref double maxZ, List<Tuple<Length, Area>> diagramLeft, List<Tuple<Length, Area>> diagramRight)
        {
            var minLongTmp = minLong;
            var maxLongTmp = maxLong;
            var minZTmp = minZ;
            var maxZTmp = maxZ;

            // Per phase limit state: a Uls phase takes the NoNaNMax of the ULS and SLS AsRight
            // sections, an Sls phase the SLS section, and any other limit state the ULS section.
            // The negative side does the same with AsLeft and negates the result, the minus
            // applying to the whole NoNaNMax expression.
            var boundaryDiagram = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(phaseResults,
                            (container, load) => (container.Phase.LimitState == EnumLimitState.Uls ?
                                   DataFormatter.Formater(load.RequiredSteelSectionsUls.AsRight.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem).NoNaNMax(
                                        DataFormatter.Formater(load.RequiredSteelSectionsSls.AsRight.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem)) : (container.Phase.LimitState == EnumLimitState.Sls ? DataFormatter.Formater(load.RequiredSteelSectionsSls.AsRight.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem) : DataFormatter.Formater(load.RequiredSteelSectionsUls.AsRight.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem))),

                                (container, load) => container.Phase.LimitState == EnumLimitState.Uls ?
                                   -DataFormatter.Formater(load.RequiredSteelSectionsUls.AsLeft.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem).NoNaNMax(
                                        DataFormatter.Formater(load.RequiredSteelSectionsSls.AsLeft.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem)) : (container.Phase.LimitState == EnumLimitState.Sls ? -DataFormatter.Formater(load.RequiredSteelSectionsSls.AsLeft.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem) : -DataFormatter.Formater(load.RequiredSteelSectionsUls.AsLeft.Section,
                                        EnumDataFormat.SquareCentimeterArea)
                                    .GetDouble(_projectInfos.UnitSystem)))
    .Calculate();
            // The type is fixed to ULS, but GenerateEnvelope reads typeElsElu only for the
            // Longitudinal compression lookup, not for CageLongitudinal.
            GenerateEnvelope(boundaryDiagram, phaseResults, longGraph,
               EnumSlsUls.Uls,
                EnumGraph.CageLongitudinal, Localized.Get("AsLong"),
                x => minLongTmp = minLongTmp.NoNaNMin(x),
                x => maxLongTmp = maxLongTmp.NoNaNMax(x),
                x => minZTmp = minZTmp.NoNaNMin(x), x => maxZTmp = maxZTmp.NoNaNMax(x), diagramLeft: diagramLeft, diagramRight: diagramRight);
            minLong = minLongTmp;
            maxLong = maxLongTmp;
            minZ = minZTmp;
            maxZ = maxZTmp;
        }

        /// <summary>
        /// Reserves empty series for one phase: two Bending, one Shear, one AsTrans, two AsLong and
        /// one Axial. AddEnvelopesSeriesGraph writes into these by phaseIndex, so the placeholders
        /// for a phase must be in place before it runs.
        /// </summary>
        protected override void AddGraphsForPhases(EnvelopeGraphResult results)
        {
            results.Bending.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
            results.Bending.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
            results.Shear.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
            results.AsTrans.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
            results.AsLong.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
            results.AsLong.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
            results.Axial.Add(new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber));
        }
    }
}
