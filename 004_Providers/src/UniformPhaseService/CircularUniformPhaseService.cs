/*
 * Supplies the circular-section behaviour for the generic diagram service it derives from. It
 * decides which sections of a list are kept as extremum points, fills a section by linear
 * interpolation between two others, copies one section's values into another, and creates a blank
 * section at a level. Each of these handles both the UlsTorsor and the SlsTorsor of a section by
 * passing a selector lambda to one shared helper, so one body of code serves both torsors. The
 * helpers read and write torsor components through that selector, so the torsor objects on a
 * result section must already exist.
 */
using ScageBusinessLibrary.Loads;
using System;
using DalveNo.DiagramManager;
using System.Collections.Generic;

namespace Providers.UniformPhaseService
{
    public class CircularUniformPhaseService : UniformDiagramService<ICircularLoadsSection>
    {
        /// <summary>
        /// Returns false for an index outside the list and true for the first and last index, so
        /// end sections are kept. For a list of 5, indexes 0 and 4 give true, -1 and 5 give false,
        /// and 1 to 3 go to the neighbour test. An empty list gives false for every index. Checking
        /// the range first means loadList[index - 1] and loadList[index + 1] are only read for
        /// interior indexes.
        /// </summary>
        protected override bool IsExtremum(List<ICircularLoadsSection> loadList, int index)
        {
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
                // An interior section counts as an extremum if a checked component of either
                // torsor changes direction there; the UlsTorsor test runs first and the SlsTorsor
                // test is skipped once it returns true.
                return (IsLoadExtremum(load => load.UlsTorsor, loadList[index], loadList[index - 1], loadList[index + 1]) ||
                    IsLoadExtremum(load => load.SlsTorsor, loadList[index], loadList[index - 1], loadList[index + 1]));
            }
        }

        /// <summary>
        /// Goes through N, MxPos, MxNeg, Vx, MyPos, MyNeg and Vy in turn. For each, it compares the
        /// sign of the change from prevLoad to currentLoad with the sign of the change from
        /// currentLoad to nextLoad, and returns true at the first mismatch. VxPos, VxNeg, VyPos and
        /// VyNeg are not compared, and a null neighbour gives false.
        /// </summary>
        protected bool IsLoadExtremum(Func<ICircularLoadsSection, ICircularTorsor> getTorsor, ICircularLoadsSection currentLoad, ICircularLoadsSection prevLoad, ICircularLoadsSection nextLoad)
        {
            if (prevLoad == null || nextLoad == null)
            {
                return false;
            }
            else if (Math.Sign(getTorsor.Invoke(currentLoad).N.Kilonewtons - getTorsor.Invoke(prevLoad).N.Kilonewtons) != Math.Sign(getTorsor.Invoke(nextLoad).N.Kilonewtons - getTorsor.Invoke(currentLoad).N.Kilonewtons))
            {
                return true;
            }
            else if (Math.Sign(getTorsor.Invoke(currentLoad).MxPos.KilonewtonMeters - getTorsor.Invoke(prevLoad).MxPos.KilonewtonMeters) != Math.Sign(getTorsor.Invoke(nextLoad).MxPos.KilonewtonMeters - getTorsor.Invoke(currentLoad).MxPos.KilonewtonMeters))
            {
                return true;
            }
            else if (Math.Sign(getTorsor.Invoke(currentLoad).MxNeg.KilonewtonMeters - getTorsor.Invoke(prevLoad).MxNeg.KilonewtonMeters) != Math.Sign(getTorsor.Invoke(nextLoad).MxNeg.KilonewtonMeters - getTorsor.Invoke(currentLoad).MxNeg.KilonewtonMeters))
            {
                return true;
            }
            else if (Math.Sign(getTorsor.Invoke(currentLoad).Vx.Kilonewtons - getTorsor.Invoke(prevLoad).Vx.Kilonewtons) != Math.Sign(getTorsor.Invoke(nextLoad).Vx.Kilonewtons - getTorsor.Invoke(currentLoad).Vx.Kilonewtons))
            {
                return true;
            }
            else if (Math.Sign(getTorsor.Invoke(currentLoad).MyPos.KilonewtonMeters - getTorsor.Invoke(prevLoad).MyPos.KilonewtonMeters) != Math.Sign(getTorsor.Invoke(nextLoad).MyPos.KilonewtonMeters - getTorsor.Invoke(currentLoad).MyPos.KilonewtonMeters))
            {
                return true;
            }
            else if (Math.Sign(getTorsor.Invoke(currentLoad).MyNeg.KilonewtonMeters - getTorsor.Invoke(prevLoad).MyNeg.KilonewtonMeters) != Math.Sign(getTorsor.Invoke(nextLoad).MyNeg.KilonewtonMeters - getTorsor.Invoke(currentLoad).MyNeg.KilonewtonMeters))
            {
                return true;
            }
            else if (Math.Sign(getTorsor.Invoke(currentLoad).Vy.Kilonewtons - getTorsor.Invoke(prevLoad).Vy.Kilonewtons) != Math.Sign(getTorsor.Invoke(nextLoad).Vy.Kilonewtons - getTorsor.Invoke(currentLoad).Vy.Kilonewtons))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Overwrites the components of both torsors of resLoad from load1 and load2; resLoad.Level
        /// must already hold the target level because it is read here, not written.
        /// </summary>
        protected override void SetInterpolatedValues(ICircularLoadsSection load1, ICircularLoadsSection load2, ICircularLoadsSection resLoad)
        {
            SetTorsorInterpolatedValues(load => load.UlsTorsor, load1, load2, resLoad);
            SetTorsorInterpolatedValues(load => load.SlsTorsor, load1, load2, resLoad);
        }

        /// <summary>
        /// Each component is passed as value at load1, value at load2, load1 level, load2 level and
        /// resLoad level, with levels in metres. Forces go through kilonewtons and moments through
        /// kilogram-force metres. The same 11 components that SetTorsorValues copies are written,
        /// each through the selector, so getTorsor(resLoad) must return a non-null object whose
        /// properties can be set.
        /// </summary>
        protected void SetTorsorInterpolatedValues(Func<ICircularLoadsSection, ICircularTorsor> getTorsor, ICircularLoadsSection load1, ICircularLoadsSection load2, ICircularLoadsSection resLoad)
        {
            getTorsor.Invoke(resLoad).N = UnitsNet.Force.FromKilonewtons(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).N.Kilonewtons, getTorsor.Invoke(load2).N.Kilonewtons, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).MxNeg = UnitsNet.Torque.FromKilogramForceMeters(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).MxNeg.KilogramForceMeters, getTorsor.Invoke(load2).MxNeg.KilogramForceMeters, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).MxPos = UnitsNet.Torque.FromKilogramForceMeters(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).MxPos.KilogramForceMeters, getTorsor.Invoke(load2).MxPos.KilogramForceMeters, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).Vx = UnitsNet.Force.FromKilonewtons(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).Vx.Kilonewtons, getTorsor.Invoke(load2).Vx.Kilonewtons, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).VxPos = UnitsNet.Force.FromKilonewtons(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).VxPos.Kilonewtons, getTorsor.Invoke(load2).VxPos.Kilonewtons, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).VxNeg = UnitsNet.Force.FromKilonewtons(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).VxNeg.Kilonewtons, getTorsor.Invoke(load2).VxNeg.Kilonewtons, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).MyNeg = UnitsNet.Torque.FromKilogramForceMeters(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).MyNeg.KilogramForceMeters, getTorsor.Invoke(load2).MyNeg.KilogramForceMeters, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).MyPos = UnitsNet.Torque.FromKilogramForceMeters(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).MyPos.KilogramForceMeters, getTorsor.Invoke(load2).MyPos.KilogramForceMeters, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).Vy = UnitsNet.Force.FromKilonewtons(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).Vy.Kilonewtons, getTorsor.Invoke(load2).Vy.Kilonewtons, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).VyPos = UnitsNet.Force.FromKilonewtons(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).VyPos.Kilonewtons, getTorsor.Invoke(load2).VyPos.Kilonewtons, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
            getTorsor.Invoke(resLoad).VyNeg = UnitsNet.Force.FromKilonewtons(Common.Utils.LinearInterpolation(getTorsor.Invoke(load1).VyNeg.Kilonewtons, getTorsor.Invoke(load2).VyNeg.Kilonewtons, load1.Level.Meters, load2.Level.Meters, resLoad.Level.Meters));
        }

        /// <summary>
        /// Copies the reference section's torsor values into resLoad for both torsors. The
        /// destination comes first here, whereas SetInterpolatedValues takes the result last.
        /// resLoad keeps its own Level.
        /// </summary>
        protected override void SetValues(ICircularLoadsSection resLoad, ICircularLoadsSection refLoad)
        {
            SetTorsorValues(load => load.UlsTorsor, resLoad, refLoad);
            SetTorsorValues(load => load.SlsTorsor, resLoad, refLoad);
        }

        /// <summary>
        /// Assigns 11 components one by one from load's torsor to resLoad's torsor instead of
        /// replacing the torsor object, so resLoad keeps its own torsor instances.
        /// </summary>
        protected void SetTorsorValues(Func<ICircularLoadsSection, ICircularTorsor> getTorsor, ICircularLoadsSection resLoad, ICircularLoadsSection load)
        {
            getTorsor.Invoke(resLoad).N = getTorsor.Invoke(load).N;
            getTorsor.Invoke(resLoad).MxNeg = getTorsor.Invoke(load).MxNeg;
            getTorsor.Invoke(resLoad).MxPos = getTorsor.Invoke(load).MxPos;
            getTorsor.Invoke(resLoad).Vx = getTorsor.Invoke(load).Vx;
            getTorsor.Invoke(resLoad).VxPos = getTorsor.Invoke(load).VxPos;
            getTorsor.Invoke(resLoad).VxNeg = getTorsor.Invoke(load).VxNeg;
            getTorsor.Invoke(resLoad).MyNeg = getTorsor.Invoke(load).MyNeg;
            getTorsor.Invoke(resLoad).MyPos = getTorsor.Invoke(load).MyPos;
            getTorsor.Invoke(resLoad).Vy = getTorsor.Invoke(load).Vy;
            getTorsor.Invoke(resLoad).VyPos = getTorsor.Invoke(load).VyPos;
            getTorsor.Invoke(resLoad).VyNeg = getTorsor.Invoke(load).VyNeg;
        }

        /// <summary>
        /// Builds a new section at the given level and calls FillWith(0) on both torsors before
        /// returning it, so later copies or interpolations write into torsors that have gone
        /// through that reset.
        /// </summary>
        protected override ICircularLoadsSection CreateLine(UnitsNet.Length level)
        {
            var line = new CircularLoadsSection() { Level = level };
            line.UlsTorsor.FillWith(0);
            line.SlsTorsor.FillWith(0);

            return line;
        }
    }
}
