/*
 * Reads moment and shear per depth from a tab-separated sci file, in one of two layouts chosen by
 * MultipleHeadLoadsIndex. When the index is above -1, the header gives the number of transversal
 * lines and of load cases. Then one block of result lines per case follows, and only the block at
 * position MultipleHeadLoadsIndex (counted from 1) is converted. Otherwise the header gives only
 * the line count, followed by two column-header lines and one block. Each converted line gives a
 * negated depth, a moment and a shear, and consecutive repeats are dropped. A header mismatch
 * returns null, and a short selected block leaves the list empty.
 */
using Providers.Foxta.OutputResult;
using ScageBusinessLibrary.Loads;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnitsNet;

namespace Providers.Foxta.FoxtaResult
{
    public class SciPiecoefOutputFile : ExchangeFile
    {
        public SciPiecoefOutputFile() : base(extension: "sci") { }

        public Action<ICircularLoadsSection, Torque> SetMoment { get; set; }
        public Func<ICircularLoadsSection, Torque> GetMoment { get; set; }
        public Action<ICircularLoadsSection, Force> SetShear { get; set; }
        public Func<ICircularLoadsSection, Force> GetShear { get; set; }

        /// <summary>
        /// In case of multiple head loads, MultipleHeadLoadsIndex gives the raw of results that must be collected (by head load number)
        /// </summary>
        public int MultipleHeadLoadsIndex { get; set; } = -1;

        /// <summary>
        /// Parse sci file in order to collect a pile section proprieties
        /// </summary>
        public List<ICircularLoadsSection> ReadFile(StreamReader sr)
        {
            string lineContent;
            List<ICircularLoadsSection> Loads = new();
            string columnFormatPattern;

            // File pattern in case of multiple head loads
            if (MultipleHeadLoadsIndex > -1)
            {
                // load case number 
                lineContent = sr.ReadLine();
                // This pattern and the ones below have no ^ or $ anchors, so a line only needs to
                // contain that many fields somewhere.
                columnFormatPattern = OPTIONAL_TAB + MIXED + TAB + MIXED + OPTIONAL_TAB;
                if (!Regex.IsMatch(lineContent, columnFormatPattern))
                {
                    return null;
                }

                string[] splittedLine = Regex.Split(lineContent.Trim(), TAB);

                int NbOfTransvLines = int.Parse(splittedLine[0], CultureInfo.InvariantCulture);
                int MultiloadCaseNb = int.Parse(splittedLine[1], CultureInfo.InvariantCulture);

                // Despite its name, this is the number of result lines per block. For example, 5
                // transversal lines give (5-1)*3 = 12.
                int LinesToBeSkipped = (NbOfTransvLines - 1) * 3; // Lignes de resultats valeurs trasversales

                columnFormatPattern = OPTIONAL_TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + OPTIONAL_TAB;

                for (int MultiloadCaseIndex = 0; MultiloadCaseIndex < MultiloadCaseNb; MultiloadCaseIndex++)
                {
                    int LineIndex = 0;
                    // Lines that do not match the seven-field pattern are read but not counted, so
                    // they are passed over without using up the block's line count.
                    while (LineIndex < LinesToBeSkipped && !sr.EndOfStream)
                    {
                        lineContent = sr.ReadLine();
                        if (Regex.IsMatch(lineContent, columnFormatPattern))
                        {
                            // ligne spatial coordinates + section forces 
                            if (MultiloadCaseIndex != (MultipleHeadLoadsIndex - 1))
                            {
                                // Lines of other cases are counted but not parsed, so the reader
                                // moves past that block by count and the next case starts at the
                                // right line.
                                LineIndex++;
                                continue;
                            }
                            else
                            {
                                splittedLine = Regex.Split(lineContent.Trim(), TAB);

                                ICircularLoadsSection prevLoad = Loads.Count > 0 ? Loads[^1] : null;

                                // lignes à lire
                                var load = GetTransversalBehaviorSideLoadingResultLine(splittedLine, LineIndex, prevLoad);

                                if (load != null)
                                {
                                    Loads.Add(load);
                                }
                                LineIndex++;
                            }
                        }
                    }

                    // Only a short selected block empties the list. A short block for another case
                    // does not, and the next case then starts early.
                    if (LineIndex != LinesToBeSkipped)
                    {
                        // With MultipleHeadLoadsIndex 2, the block at MultiloadCaseIndex 1 is the
                        // one that is checked and converted.
                        if (MultiloadCaseIndex == (MultipleHeadLoadsIndex - 1))
                        {
                            Loads.Clear();
                        }
                    }
                }
            }
            else //File Pattern for single head loads
            {
                // load case number only
                lineContent = sr.ReadLine();
                columnFormatPattern = OPTIONAL_TAB + MIXED + OPTIONAL_TAB;
                if (!Regex.IsMatch(lineContent, columnFormatPattern))
                {
                    return null;
                }

                string[] splittedLine = Regex.Split(lineContent.Trim(), TAB);

                int NumberOfTransversalLines = int.Parse(splittedLine[0], CultureInfo.InvariantCulture);

                // Entête - nom des colonnes
                columnFormatPattern = OPTIONAL_TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + OPTIONAL_TAB;
                // Two column-header lines must follow in order, with six and then four fields, or
                // null is returned.
                lineContent = sr.ReadLine();

                if (!Regex.IsMatch(lineContent, columnFormatPattern))
                {
                    return null;
                }

                // Entête - nom des colonnes
                // Z (m) + spatial coordinates + strains + stress
                columnFormatPattern = OPTIONAL_TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + OPTIONAL_TAB;
                lineContent = sr.ReadLine();

                if (!Regex.IsMatch(lineContent, columnFormatPattern))
                {
                    return null;
                }

                // ligne par ligne récupération efforts
                int LinesToBeSkipped = (NumberOfTransversalLines - 1) * 3; // Lignes de resultats valeurs trasversales
                // A result line in this layout matches six fields, one fewer than in the
                // multiple-load layout.
                columnFormatPattern = OPTIONAL_TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + OPTIONAL_TAB;
                int LineIndex = 0;
                // Reading stops when the expected number of matching lines is reached or the
                // stream ends, whichever comes first.
                while (LineIndex < LinesToBeSkipped && !sr.EndOfStream)
                {
                    lineContent = sr.ReadLine();
                    if (Regex.IsMatch(lineContent, columnFormatPattern))
                    {
                        // ligne spatial coordinates + section forces 
                        splittedLine = Regex.Split(lineContent.Trim(), TAB);

                        ICircularLoadsSection prevLoad = Loads.Count > 0 ? Loads[^1] : null;

                        // lignes à lire
                        var load = GetTransversalBehaviorSideLoadingResultLine(splittedLine, LineIndex, prevLoad);

                        if (load != null)
                        {
                            Loads.Add(load);
                        }
                        LineIndex++;
                    }
                }

                // If the stream ends before all result lines are found, the list is emptied rather
                // than left partly filled.
                if (LineIndex != LinesToBeSkipped)
                {
                    Loads.Clear();
                }
            }

            return Loads;
        }

        private ICircularLoadsSection GetTransversalBehaviorSideLoadingResultLine(string[] content, int lineIndex, ICircularLoadsSection prevLoad)
        {
            // The depth in field 0 is negated, so a field reading 3.5 gives a level of -3.5.
            // Moment and shear come from fields 2 and 3.
            Length level = -content[0].ParseMeterLength();
            Torque moment = content[2].ParseKilonewtonMetersTorque();
            Force shear = content[3].ParseKilonewtonForce();

            // A line is dropped only when level, moment and shear all equal the previous section's
            // values. This relies on GetMoment and GetShear being set.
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

            // lineIndex counts from 0 within the block, so Number starts at 1 for each block's
            // first line.
            CircularLoadsSection load = new()
            {
                Level = level,
                Number = lineIndex + 1
            };

            load.SlsTorsor.FillWith(0);
            load.UlsTorsor.FillWith(0);

            // If either setter is not set, that value stays at the 0 filled in above.
            SetMoment?.Invoke(load, moment);
            SetShear?.Invoke(load, shear);

            return load;
        }
    }
}
