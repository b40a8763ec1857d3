/*
 * Describes where a phase's load data is read from and the settings that go with it.
 * PhaseSourceType selects the field behind SlsSourceFile and UlsSourceFile, so each reads and
 * writes the Excel, Krea or Foxta value matching the current type, and changing the type redirects
 * them without moving any value. CopyInto and GetCopy copy the settings field by field.
 */
using System.Collections.Generic;
using UnitsNet;
using UnitsNet.Units;
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.Phasage;

public class PhaseSource : IPhaseSource
{
    public string KreaPhaseSourceFile { get; set; } = "";
    public int Number { get; set; }
    public EnumWallChoice KreaWallChoice { get; set; }
    public bool ImportEnvelopesFromKrea { get; set; }
    /// <summary>
    /// Zero until set: UnitsNet 5 takes no NaN, so an unset spacing cannot be told from 0.
    /// </summary>
    public Length PileSpacing { get; set; } = Length.Zero;
    public string ExcelUlsPhaseSourceFile { get; set; } = "";
    public string ExcelSlsPhaseSourceFile { get; set; } = "";
    public Length? ExcelRefLevel { get; set; }
    public EnumLimitState LimitState { get; set; }
    public EnumPhaseSourceType PhaseSourceType { get; set; }
    public System.Collections.Generic.List<IPhase> PhasesRef { get; set; } = new ();

    /// <summary>
    /// The Krea type uses its single KreaPhaseSourceFile here. For any other type the getter
    /// returns null and the setter discards the value.
    /// </summary>
    public string SlsSourceFile
    {
        get
        {
            switch (this.PhaseSourceType)
            {
                case EnumPhaseSourceType.Excel:
                    return this.ExcelSlsPhaseSourceFile;
                case EnumPhaseSourceType.Krea:
                    return this.KreaPhaseSourceFile;
                case EnumPhaseSourceType.Foxta:
                    return this.FoxtaSlsConfig.PhaseSourceFile;
            }
            return null;
        }
        set
        {
            switch (this.PhaseSourceType)
            {
                case EnumPhaseSourceType.Excel:
                    this.ExcelSlsPhaseSourceFile = value;
                    break;
                case EnumPhaseSourceType.Krea:
                    this.KreaPhaseSourceFile = value;
                    break;
                case EnumPhaseSourceType.Foxta:
                    this.FoxtaSlsConfig.PhaseSourceFile = value;
                    break;
            }
        }
    }

    /// <summary>
    /// Krea has no ULS file here: the getter returns null and the setter ignores the value, as for
    /// any unlisted type.
    /// </summary>
    public string UlsSourceFile
    {
        get
        {
            switch (this.PhaseSourceType)
            {
                case EnumPhaseSourceType.Excel:
                    return this.ExcelUlsPhaseSourceFile;
                case EnumPhaseSourceType.Krea:
                    break;
                case EnumPhaseSourceType.Foxta:
                    return this.FoxtaUlsConfig.PhaseSourceFile;
            }
            return null;
        }
        set
        {
            switch (this.PhaseSourceType)
            {
                case EnumPhaseSourceType.Excel:
                    this.ExcelUlsPhaseSourceFile = value;
                    break;
                case EnumPhaseSourceType.Krea:
                    break;
                case EnumPhaseSourceType.Foxta:
                    this.FoxtaUlsConfig.PhaseSourceFile = value;
                    break;
            }
        }
    }

    public IUlsFoxtaPhaseSourceConfig FoxtaUlsConfig { get; set; } = new UlsFoxtaPhaseSourceConfig();

    public ISlsFoxtaPhaseSourceConfig FoxtaSlsConfig { get; set; } = new SlsFoxtaPhaseSourceConfig();

    /// <summary>
    /// Number and PhasesRef are not copied, so the target keeps its own. The target's two Foxta
    /// configs must already exist, since values are copied into them rather than replacing them.
    /// </summary>
    public void CopyInto(IPhaseSource toCopy)
    {
        toCopy.KreaPhaseSourceFile = this.KreaPhaseSourceFile;
        toCopy.ImportEnvelopesFromKrea = this.ImportEnvelopesFromKrea;
        toCopy.KreaWallChoice = this.KreaWallChoice;
        toCopy.PileSpacing = this.PileSpacing;
        toCopy.ExcelUlsPhaseSourceFile = this.ExcelUlsPhaseSourceFile;
        toCopy.ExcelSlsPhaseSourceFile = this.ExcelSlsPhaseSourceFile;
        toCopy.ExcelRefLevel = this.ExcelRefLevel;
        toCopy.LimitState = this.LimitState;
        toCopy.PhaseSourceType = this.PhaseSourceType;
        this.FoxtaUlsConfig.CopyInto(toCopy.FoxtaUlsConfig);
        this.FoxtaSlsConfig.CopyInto(toCopy.FoxtaSlsConfig);
    }

    /// <summary>
    /// A new PhaseSource already has both Foxta configs from its initializers, so CopyInto can fill
    /// them.
    /// </summary>
    public IPhaseSource GetCopy()
    {
        PhaseSource copy = new PhaseSource();
        this.CopyInto(copy);
        return copy;
    }

    /// <summary>
    /// Returns a file dialog filter, description and patterns split by a bar, for the given type;
    /// unknown types get an empty string.
    /// </summary>
    public static string GetFilter(EnumPhaseSourceType source)
    {
        switch (source)
        {
            case EnumPhaseSourceType.Excel:
                return "(*.xls;*.xlsx)| *.xls;*.xlsx";
            case EnumPhaseSourceType.Krea:
                return "(*.k4p;*.k5p;*.k6p)|*.k4p;*.k5p;*.k6p";
            case EnumPhaseSourceType.Foxta:
                return "(*.f4p;*.f5p)|*.f4p;*.f5p";
            default:
                return "";
        }
    }
}
