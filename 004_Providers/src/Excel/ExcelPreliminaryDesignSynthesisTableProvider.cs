/*
 * Writes pile preliminary-design results as semicolon-separated text. The first row holds
 * localized column titles, the second holds units for the chosen unit system, and then there is
 * one row per pile. Each value goes through DataFormatter or a formater unit helper for the same
 * unit system, so the units row and the values agree. Piles without a solution still get a row,
 * with "-" in every value column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Providers.DataFormater;
using SydeNo.Localisation;
using ScageBusinessLibrary.Results.Circular;
using UnitsNet;
using UnitsNet.Units;
using SydeNo.ModelUtils;

namespace Providers.Excel;

public class ExcelPreliminaryDesignSynthesisTableProvider : IExcelPreliminaryDesignSynthesisTableProvider
{
    public void Export(string fileName, List<ICircularPreliminaryDesignPileAnalysisResults> results,
        EnumUnitSystem unitSystem)
    {
        // new StreamWriter(fileName) creates the file or overwrites an existing one, and the using
        // block flushes and closes it even if a write throws.
        using (var writer = new StreamWriter(fileName))
        {
            writer.Write($"{LocalizationProvider.Get("Pile")};" +
                         $"{LocalizationProvider.Get("DiameterNoAccent")};" +
                         $"{LocalizationProvider.Get("LongitudinalSteelSection_")};" +
                         $"{LocalizationProvider.Get("LongitudinalSteelRatio")};");
            writer.WriteLine($"{LocalizationProvider.Get("TransversalSteelSectionText")}");
            // The leading semicolon leaves the Pile column's unit cell empty, so each unit sits
            // under its title. The last unit is area per length, such as cm² over m.
            var unitsline =
                $";{MeterLengthDataFormater.GetUnit(unitSystem)};{SquareCentimeterAreaDataFormater.GetUnit(unitSystem)};" +
                $"{PercentDataFormater.GetUnit()};" +
                $"{SquareCentimeterAreaDataFormater.GetUnit(unitSystem) + "/" + MeterLengthDataFormater.GetUnit(unitSystem)}";
            // Superscript two is written as "^2", so "cm²" comes out as "cm^2".
            writer.WriteLine(unitsline.Replace("²", "^2"));

            foreach (var pile in results)
                if (pile != null)
                {
                    writer.Write(pile.PileName);
                    writer.Write(";");
                    writer.Write(pile.IsThereASolution
                        ? DataFormatter.Formater(pile.MinimumDiameter, EnumDataFormat.MeterLength).Get(unitSystem, "")
                        : "-");
                    writer.Write(";");
                    writer.Write(pile.IsThereASolution
                        ? DataFormatter.Formater(pile.LongitudinalMinimumSteelSection, EnumDataFormat.SquareCentimeterArea)
                            .Get(unitSystem, "{0:0.0}")
                        : "-");
                    writer.Write(";");
                    // The ratio is held as a fraction and printed as a percent to match the units
                    // row, so 0.0125 becomes "1.25".
                    writer.Write(pile.IsThereASolution
                        ? (pile.LongitudinalMinimumSteelRatio * 100d).ToString("0.00")
                        : "-");
                    writer.Write(";");
                    writer.Write(pile.IsThereASolution
                        ? DataFormatter.Formater(pile.TransversalSteelSection, EnumDataFormat.SquareCentimeterArea)
                            .Get(unitSystem, "")
                        : "-");
                    writer.WriteLine();
                }
        }
    }
}
