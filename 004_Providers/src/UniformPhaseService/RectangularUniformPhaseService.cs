/*
 * Decides which sections of a rectangular wall's load diagram are kept, and fills the sections in
 * between, through overrides of UniformDiagramService<ILoadsSection>. IsExtremum keeps the two end
 * sections and any interior section where one of eight components of its ULS or SLS torsor changes
 * slope. SetInterpolatedValues and SetValues write into the torsors of a target section, by level
 * or by copy, and CreateLine makes an empty section at a level. IsLoadExtremum,
 * SetTorsorInterpolatedValues and SetTorsorValues each list the same eight components, so a torsor
 * component left out of one of them is ignored there.
 */
using ScageBusinessLibrary.Loads;
using System;
using DalveNo.DiagramManager;
using System.Collections.Generic;

namespace Providers.UniformPhaseService
{
    /// <summary>
    /// Twin of CircularUniformPhaseService for the loads of a rectangular wall: a section is kept
    /// where a component of its ULS or SLS torsor turns, and sections are interpolated linearly in
    /// level between their neighbours.
    /// </summary>
    public class RectangularUniformPhaseService : UniformDiagramService<ILoadsSection>
    {
        protected override bool IsExtremum(List<ILoadsSection> loadList, int index)
        {
            // An index outside the list is never kept; the first and last sections are always
            // kept, since they have no neighbour on one side.
            if (index < 0 || index > loadList.Count - 1)
            {
                return false;
            }
            else if (index == 0 || index == loadList.Count - 1)
            {
                return true;
            }
            else
            {
                // The ULS torsor is checked first, and the SLS torsor only when no ULS component
                // turns.
                return (IsLoadExtremum(load => load.Uls, loadList[index], loadList[index - 1], loadList[index + 1]) ||
                    IsLoadExtremum(load => load.Sls, loadList[index], loadList[index - 1], loadList[index + 1]));
            }
        }

        protected bool IsLoadExtremum(Func<ILoadsSection, ITorsor> getTorsor, ILoadsSection currentLoad, ILoadsSection prevLoad, ILoadsSection nextLoad)
        {
            // Without both neighbours there is no slope to compare, so the section is not kept.
            if (prevLoad == null || nextLoad == null)
            {
                return false;
            }

            var components = new Func<ITorsor, double>[]
            {
                t => t.N.Kilonewtons, t => t.NPos.Kilonewtons, t => t.NNeg.Kilonewtons,
                t => t.MPos.KilonewtonMeters, t => t.MNeg.KilonewtonMeters,
                t => t.V.Kilonewtons, t => t.VPos.Kilonewtons, t => t.VNeg.Kilonewtons,
            };
            foreach (var component in components)
            {
                var current = component(getTorsor(currentLoad));
                // Compares the sign of the step into the section with the sign of the step out of
                // it. For N of 10, 12 and 11 kN the signs are +1 and -1, so the section is kept.
                // For 10, 10 and 10 both signs are 0, so it is not. For 10, 10 and 12 they are 0
                // and +1, so the end of a plateau also counts as a turn.
                if (Math.Sign(current - component(getTorsor(prevLoad))) != Math.Sign(component(getTorsor(nextLoad)) - current))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void SetInterpolatedValues(ILoadsSection load1, ILoadsSection load2, ILoadsSection resLoad)
        {
            SetTorsorInterpolatedValues(load => load.Uls, load1, load2, resLoad);
            SetTorsorInterpolatedValues(load => load.Sls, load1, load2, resLoad);
        }

        protected void SetTorsorInterpolatedValues(Func<ILoadsSection, ITorsor> getTorsor, ILoadsSection load1, ILoadsSection load2, ILoadsSection resLoad)
        {
            // Reads the same component from both neighbours and takes all three levels in meters,
            // so the values and levels passed to Common.Utils.LinearInterpolation share one unit.
            double Interpolate(Func<ITorsor, double> component) =>
                Common.Utils.LinearInterpolation(component(getTorsor(load1)), component(getTorsor(load2)), load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters);

            // The results are written into the torsor object returned for resLoad, so resLoad
            // itself changes and nothing is returned.
            var torsor = getTorsor(resLoad);
            torsor.N = UnitsNet.Force.FromKilonewtons(Interpolate(t => t.N.Kilonewtons));
            torsor.NPos = UnitsNet.Force.FromKilonewtons(Interpolate(t => t.NPos.Kilonewtons));
            torsor.NNeg = UnitsNet.Force.FromKilonewtons(Interpolate(t => t.NNeg.Kilonewtons));
            torsor.MPos = UnitsNet.Torque.FromKilonewtonMeters(Interpolate(t => t.MPos.KilonewtonMeters));
            torsor.MNeg = UnitsNet.Torque.FromKilonewtonMeters(Interpolate(t => t.MNeg.KilonewtonMeters));
            torsor.V = UnitsNet.Force.FromKilonewtons(Interpolate(t => t.V.Kilonewtons));
            torsor.VPos = UnitsNet.Force.FromKilonewtons(Interpolate(t => t.VPos.Kilonewtons));
            torsor.VNeg = UnitsNet.Force.FromKilonewtons(Interpolate(t => t.VNeg.Kilonewtons));
        }

        protected override void SetValues(ILoadsSection resLoad, ILoadsSection refLoad)
        {
            SetTorsorValues(load => load.Uls, resLoad, refLoad);
            SetTorsorValues(load => load.Sls, resLoad, refLoad);
        }

        protected void SetTorsorValues(Func<ILoadsSection, ITorsor> getTorsor, ILoadsSection resLoad, ILoadsSection load)
        {
            // UnitsNet quantities are structs, so each assignment copies the value and the two
            // sections share no component afterwards.
            var torsor = getTorsor(resLoad);
            var from = getTorsor(load);
            torsor.N = from.N;
            torsor.NPos = from.NPos;
            torsor.NNeg = from.NNeg;
            torsor.MPos = from.MPos;
            torsor.MNeg = from.MNeg;
            torsor.V = from.V;
            torsor.VPos = from.VPos;
            torsor.VNeg = from.VNeg;
        }

        protected override ILoadsSection CreateLine(UnitsNet.Length level)
        {
            // A new section starts with both torsors passed through FillWith(0), so they hold
            // defined values before any values are written into them.
            var line = new LoadsSection() { Level = level };
            line.Uls.FillWith(0);
            line.Sls.FillWith(0);

            return line;
        }
    }
}
