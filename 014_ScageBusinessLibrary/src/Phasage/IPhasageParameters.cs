using UnitsNet;

namespace ScageBusinessLibrary.Phasage
{
    /// <summary>
    /// Graph legends, calculation step and level bounds shared by all phases.
    /// </summary>
    public interface IPhasageParameters
    {
        string LeftLegendOfGraph { get; set; }

        string RightLegendOfGraph { get; set; }

        /// <summary>
        /// Largest level step used when the phases are computed.
        /// </summary>
        Length MaxCalculationStep { get; set; }

        bool ShowPhasesGraph { get; set; }

        bool ShowInitialMoment { get; set; }

        Length Dbottom { get; set; }

        Length Dtop { get; set; }

        Length Offset { get; set; }


        /// <summary>
        /// Upper and lower levels kept when importing from a Krea file; null while not set.
        /// </summary>
        Length? KreaImportZTop { get; set; }

        Length? KreaImportZBottom { get; set; }
    }
}
