/*
 * Contract for one source of phases. Krea inputs, Excel inputs (separate Uls and Sls files plus a
 * nullable reference level), Foxta inputs (separate Uls and Sls configs) and generic Sls and Uls
 * file paths sit side by side. PhaseSourceType selects among them, and PhasesRef lists the linked
 * phases.
 */
using ScageBusinessLibrary.Shared;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.Phasage
{
    public interface IPhaseSource
    {
        int Number { get; set; }

        string KreaPhaseSourceFile { get; set; }

        EnumWallChoice KreaWallChoice { get; set; }


        Length PileSpacing { get; set; }


        string ExcelUlsPhaseSourceFile { get; set; }

        string ExcelSlsPhaseSourceFile { get; set; }

        /// <summary>
        /// Reference level for the levels read from Excel files; null while not set.
        /// </summary>
        Length? ExcelRefLevel { get; set; }


        EnumLimitState LimitState { get; set; }

        bool ImportEnvelopesFromKrea { get; set; }

        IUlsFoxtaPhaseSourceConfig FoxtaUlsConfig { get; set; }

        ISlsFoxtaPhaseSourceConfig FoxtaSlsConfig { get; set; }


        EnumPhaseSourceType PhaseSourceType { get; set; }

        string SlsSourceFile { get; set; }

        string UlsSourceFile { get; set; }

        List<IPhase> PhasesRef { get; set; }

        /// <summary>
        /// There are two copy routes: CopyInto takes an existing IPhaseSource, and GetCopy returns
        /// one.
        /// </summary>
        void CopyInto(IPhaseSource toCopy);

        IPhaseSource GetCopy();
    }
}
