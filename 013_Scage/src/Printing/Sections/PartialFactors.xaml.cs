/*
 * Builds pieces for printed report tables: a PartialFactors section whose constructor loads its
 * XAML, and a static Renderer that makes column headers and cell text runs. GetTitle looks up a
 * localised label and can add a second header line holding a unit string. GetFormattedCell
 * overloads turn a string, angle, integer or physical quantity into a 10-point, black,
 * normal-weight run. The quantity overloads format through DataFormatter from a fixed base format,
 * then render in the project's unit system, so they need a non-null IProjectInfos.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ScageBusinessLibrary.Options;
using Providers.DataFormater;
using SydeNo.Localisation;
using SydeNo.PrintingHelpers.FlowDocTable;
using UnitsNet;

namespace Scage.Printing.Sections;

public partial class PartialFactors
{
    public PartialFactors()
    {
        InitializeComponent();
    }



}

/// <summary>
/// Every run built here uses baseline alignment, 10-point size and a black foreground; headers are
/// bold and cells normal. Changing the table style means editing each method.
/// </summary>
internal static class Renderer
{
    /// <summary>
    /// Single-line header: the key is resolved through LocalizationProvider when this is called, so
    /// the text follows the language active at build time. The title is centred, but data in this
    /// column is right-aligned.
    /// </summary>
    internal static Column GetTitle(string keyLabel, double width)
    {
        return new Column()
        {
            DataHorizontalAlignment = TextAlignment.Right,
            TitleHorizontalAlignment = TextAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Width = width,
            TitleLines = new List<List<IRunFormattedText>>()
            {
                new List<IRunFormattedText>()
                {
                    new RunFormattedText()
                    {
                        BaseLineAlignment = BaselineAlignment.Baseline,
                        FontSize = 10,
                        FontWeight = FontWeights.Bold,
                        Foreground = Brushes.Black,
                        Text = LocalizationProvider.Get(keyLabel),
                    },
                },
            },
        };
    }

    /// <summary>
    /// Two-line header: each inner list in TitleLines is one header line. The first line is the
    /// localised label; the second is unitstring, printed as given. Data is centred here, unlike
    /// the right-aligned single-line overload.
    /// </summary>
    internal static Column GetTitle(string keyLabel, string unitstring, double width)
    {
        return new Column()
        {
            VerticalAlignment = VerticalAlignment.Center,
            DataHorizontalAlignment = TextAlignment.Center,
            TitleHorizontalAlignment = TextAlignment.Center,
            Width = width,
            TitleLines = new List<List<IRunFormattedText>>()
            {
                new List<IRunFormattedText>()
                {
                    new RunFormattedText()
                    {
                        BaseLineAlignment = BaselineAlignment.Baseline,
                        FontSize = 10,
                        FontWeight = FontWeights.Bold,
                        Foreground = Brushes.Black,
                        Text = LocalizationProvider.Get(keyLabel),
                    },
                },
                new List<IRunFormattedText>()
                {
                    new RunFormattedText()
                    {
                        BaseLineAlignment = BaselineAlignment.Baseline,
                        FontSize = 10,
                        FontWeight = FontWeights.Bold,
                        Foreground = Brushes.Black,
                        Text = unitstring,
                    },
                },
            },
        };
    }

    /// <summary>
    /// Object to print for cells with string.
    /// </summary>
    internal static IRunFormattedText GetFormattedCell(string text)
    {
        return new RunFormattedText()
        {
            BaseLineAlignment = BaselineAlignment.Baseline,
            FontSize = 10,
            FontWeight = FontWeights.Normal,
            Foreground = Brushes.Black,
            Text = text,
        };
    }

    /// <summary>
    /// Object to print for cells with angle.
    /// </summary>
    internal static IRunFormattedText GetFormattedCell(Angle angle)
    {
        // Prints the raw Degrees value with default ToString: no unit suffix and no rounding. For
        // example, a 45° angle prints as 45, and the current culture picks the decimal separator.
        return new RunFormattedText()
        {
            BaseLineAlignment = BaselineAlignment.Baseline,
            FontSize = 10,
            FontWeight = FontWeights.Normal,
            Foreground = Brushes.Black,
            Text = angle.Degrees.ToString(),
        };
    }

    /// <summary>
    /// Object to print for cells with int.
    /// </summary>
    internal static IRunFormattedText GetFormattedCell(int i)
    {
        // Integers print with default ToString and no grouping, so 1500 prints as 1500.
        return new RunFormattedText()
        {
            BaseLineAlignment = BaselineAlignment.Baseline,
            FontSize = 10,
            FontWeight = FontWeights.Normal,
            Foreground = Brushes.Black,
            Text = i.ToString(),
        };
    }

    /// <summary>
    /// Object to print for cells with length.
    /// </summary>
    internal static IRunFormattedText GetFormattedCell(Length l, IProjectInfos projectInfos, Func<Length, IDataFormater<Length>> formater = null)
    {
        // With no formatter given, lengths fall back to the meter-length format; a caller can pass
        // its own to give a column another base format.
        if (formater is null)
        {
            formater = x => DataFormatter.Formater<Length>(x, EnumDataFormat.MeterLength);
        }
                                                            
        // projectInfos must be non-null, because its UnitSystem is read here to choose the unit
        // the formatted text is written in.
        return new RunFormattedText()
        {
            BaseLineAlignment = BaselineAlignment.Baseline,
            FontSize = 10,
            FontWeight = FontWeights.Normal,
            Foreground = Brushes.Black,
            Text = formater(l).Get(projectInfos.UnitSystem),
        };
    }

    /// <summary>
    /// Object to print for cells with mass.
    /// </summary>
    internal static IRunFormattedText GetFormattedCell(Mass m, IProjectInfos projectInfos)
    {
        // Mass uses the kilogram format as its base before output in the project's unit system.
        return new RunFormattedText()
        {
            BaseLineAlignment = BaselineAlignment.Baseline,
            FontSize = 10,
            FontWeight = FontWeights.Normal,
            Foreground = Brushes.Black,
            Text = DataFormatter.Formater<Mass>(m, EnumDataFormat.KilogramMass).Get(projectInfos.UnitSystem),
        };
    }

    /// <summary>
    /// Object to print for cells with torque.
    /// </summary>
    internal static IRunFormattedText GetFormattedCell(Torque t, IProjectInfos projectInfos)
    {
        // Torque uses the kilonewton-metre format as its base; unlike length, callers cannot
        // override it.
        return new RunFormattedText()
        {
            BaseLineAlignment = BaselineAlignment.Baseline,
            FontSize = 10,
            FontWeight = FontWeights.Normal,
            Foreground = Brushes.Black,
            Text = DataFormatter.Formater<Torque>(t, EnumDataFormat.KiloNewtonMeterTorque).Get(projectInfos.UnitSystem),
        };
    }

    /// <summary>
    /// Object to print for cells with force.
    /// </summary>
    internal static IRunFormattedText GetFormattedCell(Force f, IProjectInfos projectInfos)
    {
        // Force uses the kilonewton format as its base, rendered in the project's unit system.
        return new RunFormattedText()
        {
            BaseLineAlignment = BaselineAlignment.Baseline,
            FontSize = 10,
            FontWeight = FontWeights.Normal,
            Foreground = Brushes.Black,
            Text = DataFormatter.Formater<Force>(f, EnumDataFormat.KiloNewtonForce).Get(projectInfos.UnitSystem),
        };
    }
}
