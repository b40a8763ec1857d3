/*
 * Reads moment and shear per level for one load case from a tab-separated res02 file. The header
 * line gives the number of transversal lines and the number of multiple load cases, and the load
 * case to read is chosen from these. After that, only lines of at least eight fields whose field 0
 * equals the chosen case are converted, and reading stops after three lines per transversal line.
 * ReadFile returns null for a bad header or an out-of-range case. It returns an empty list when
 * the expected count of lines is not reached.
 */
using Providers.Foxta.OutputResult;
using ScageBusinessLibrary.Loads;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnitsNet;

namespace Providers.Foxta.FoxtaResult
{
    public class Res02PiecoefOutputFile : ExchangeFile
    {
        public Res02PiecoefOutputFile() : base(extension: "res02") { }

        public Action<ICircularLoadsSection, Torque> SetMoment { get; set; }
        public Func<ICircularLoadsSection, Torque> GetMoment { get; set; }
        public Action<ICircularLoadsSection, Force> SetShear { get; set; }
        public Func<ICircularLoadsSection, Force> GetShear { get; set; }

        /// <summary>
        /// Parse res02 file in order to collect global structure results (Shear, Moment)
        /// </summary>
        public List<ICircularLoadsSection> ReadFile(StreamReader sr)
        {
            List<ICircularLoadsSection> loadSections = new();

            // Read header line to get NumberOfTransversalLines
            string headline = sr.ReadLine();
            string headlinePattern = OPTIONAL_TAB + MIXED + TAB + MIXED + OPTIONAL_TAB;

            // The pattern is anchored, so the header must hold exactly two fields.
            if (headline == null || !Regex.IsMatch(headline, "^" + headlinePattern + "$"))
            {
                return null;
            }

            string[] headlineSplitted = Regex.Split(headline.Trim(), TAB);
            int numberOfTransversalLines = int.Parse(headlineSplitted[0], CultureInfo.InvariantCulture);
            int numberOfMultipleLoadCases = int.Parse(headlineSplitted[1], CultureInfo.InvariantCulture);

            // If current calculation is part of multiple load cases then one of these cases must be selected
            int effectiveLoadCaseIndex = numberOfMultipleLoadCases == 0 ? 0 : LoadCaseIndex > 0 ? LoadCaseIndex : 1;

            // With 0 load cases the index is 0, so lines tagged 0 are read. With 3 cases and
            // LoadCaseIndex -1 it becomes 1. With LoadCaseIndex 5 and 3 cases it is 5, and null is
            // returned.
            if (effectiveLoadCaseIndex > numberOfMultipleLoadCases)
            {
                return null;
            }

            // The pattern is anchored and needs at least eight fields, while any extra trailing
            // fields are accepted.
            string linePattern = "^" + OPTIONAL_TAB + string.Join(TAB, Enumerable.Repeat(MIXED, 8)) + ("(?:" + TAB + MIXED + ")*") + OPTIONAL_TAB + "$";

            // Each transversal line gives three result lines, so 4 transversal lines call for 12
            // lines of the chosen case.
            int resultLinesCount = numberOfTransversalLines * 3;
            int index = 0;
            string lineContent;

            // ReadLine runs before the index check, so once the last needed line is read, one more
            // line is taken from the stream before the loop ends.
            while ((lineContent = sr.ReadLine()) != null && index < resultLinesCount)
            {
                if (Regex.IsMatch(lineContent, linePattern))
                {
                    string[] lineSplitted = Regex.Split(lineContent.Trim(), TAB);

                    // Read only line corresponding to effective load case index
                    if (int.Parse(lineSplitted[0], CultureInfo.InvariantCulture) == effectiveLoadCaseIndex)
                    {
                        ICircularLoadsSection prevLoad = loadSections.Count > 0 ? loadSections[^1] : null;

                        var loadSection = GetLoadFromLine(lineSplitted, index, prevLoad);

                        if (loadSection != null)
                        {
                            loadSections.Add(loadSection);
                        }
                        // index counts every line of the chosen case, including dropped
                        // duplicates, so it is compared with resultLinesCount on raw lines.
                        index++;
                    }
                }
            }

            // Ensure that all lines were read once
            if (index != resultLinesCount)
            {
                // An incomplete case gives an empty list, not null, so callers can tell it apart
                // from a bad header.
                loadSections.Clear();
            }

            return loadSections;
        }

        /// <summary>
        /// Field 0 holds the load case number, while level, moment and shear are in fields 2, 6 and
        /// 7.
        /// </summary>
        private const int LevelColumn = 2;
        private const int MomentColumn = LevelColumn + 4;
        private const int ShearColumn = MomentColumn + 1;

        /// <summary>
        /// A value of 0 or less means no case was chosen, and the first case is used when the file
        /// has several. Cases are numbered from 1.
        /// </summary>
        public int LoadCaseIndex { get; set; } = -1;

        private ICircularLoadsSection GetLoadFromLine(string[] content, int lineIndex, ICircularLoadsSection prevLoad)
        {
            Length level = content[LevelColumn].ParseMeterLength();
            Torque moment = content[MomentColumn].ParseKilonewtonMetersTorque();
            Force shear = content[ShearColumn].ParseKilonewtonForce();

            // A line is dropped only when level, moment and shear all equal the previous section's
            // values. GetMoment and GetShear must be set once a previous section exists.
            if (prevLoad != null)
            {
                if (prevLoad.Level.Equals(level))
                {
                    if (GetMoment(prevLoad).Equals(moment))
                    {
                        if (GetShear(prevLoad).Equals(shear))
                        {
                            return null;
                        }
                    }
                }
            }

            CircularLoadsSection load = new()
            {
                Level = level,
                Number = lineIndex + 1
            };

            // Both torsors start at 0, so only the moment and shear set below are non-zero.
            load.SlsTorsor.FillWith(0);
            load.UlsTorsor.FillWith(0);

            SetMoment?.Invoke(load, moment);
            SetShear?.Invoke(load, shear);

            return load;
        }
    }
}
