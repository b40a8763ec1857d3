/*
 * Turns a tab-separated result file into circular load sections that carry only an axial force per
 * level. ReadFile scans every line and keeps those matching a 13-field pattern. It hands each kept
 * line to GetAxialBehaviorSideLoadingResultLine along with the last section added. That method
 * reads the level from field 1 and the force from field 8. It drops a line that repeats the
 * previous section's level and axial force. The caller supplies GetAxial and SetAxial, which
 * decide where in a section the axial force is stored.
 */
using Providers.Foxta.OutputResult;
using ScageBusinessLibrary.Loads;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnitsNet;

namespace Providers.Foxta.FoxtaResult
{
    public class Res02OutputFile : ExchangeFile
    {
        public Res02OutputFile() : base(extension: "b06") { }

        public Action<ICircularLoadsSection, Force> SetAxial { get; set; }
        public Func<ICircularLoadsSection, Force> GetAxial { get; set; }

        /// <summary>
        /// Parse b06 file in order to collect global structure results (Axial)
        /// </summary>
        public List<ICircularLoadsSection> ReadFile(StreamReader sr)
        {
            string lineContent;
            List<ICircularLoadsSection> Loads = new();

            // The pattern has no ^ or $ anchors, so it only needs to match somewhere within the
            // line.
            string columnFormatPattern = OPTIONAL_TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + TAB + MIXED + OPTIONAL_TAB;

            int lineIndex = 0;

            while (!sr.EndOfStream)
            {
                lineContent = sr.ReadLine();

                if (Regex.IsMatch(lineContent, columnFormatPattern))
                {
                    string[] splittedLine = Regex.Split(lineContent.Trim(), TAB);

                    ICircularLoadsSection prevLoad = Loads.Count > 0 ? Loads[^1] : null;

                    var load = GetAxialBehaviorSideLoadingResultLine(splittedLine, lineIndex, prevLoad);

                    if (load != null)
                    {
                        Loads.Add(load);
                    }
                    // lineIndex also counts dropped duplicates, so Numbers can have gaps. For
                    // example, levels 0, 0 (same force) and 1 give Numbers 1 and 3.
                    lineIndex++;
                }
            }
            return Loads;
        }

        private ICircularLoadsSection GetAxialBehaviorSideLoadingResultLine(string[] content, int lineIndex, ICircularLoadsSection prevLoad)
        {
            Length level = content[1].ParseMeterLength();
            Force axial = content[8].ParseKilonewtonForce();

            // GetAxial is only called when a previous section exists, so it must be set whenever
            // the file has two or more matching lines.
            if (prevLoad != null)
            {
                if (prevLoad.Level.Equals(level))
                {
                    if (GetAxial(prevLoad).Equals(axial))
                    {
                        return null;
                    }
                }
            }

            CircularLoadsSection load = new()
            {
                Level = level,
                Number = lineIndex + 1,
            };

            // Both torsors are filled with 0 first, so every component except the axial force set
            // next stays zero.
            load.SlsTorsor.FillWith(0);
            load.UlsTorsor.FillWith(0);

            // If SetAxial is not set, the section keeps an axial force of zero.
            SetAxial?.Invoke(load, axial);

            return load;
        }
    }
}
