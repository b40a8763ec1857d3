/*
 * Settings contract for one Foxta source: a source file path, a model type with a separate
 * CanChangePhaseSourceModelType flag, three candidate variant lists, and the variants picked from
 * them for the Groupie case and the X, Y and Z directions.
 */
using ScageBusinessLibrary.Shared;
using System.Collections.Generic;

namespace ScageBusinessLibrary.Phasage
{
    public interface IFoxtaPhaseSourceConfig
    {
        string PhaseSourceFile { get; set; }

        EnumFoxtaPhaseSourceModelType FoxtaPhaseSourceModelType { get; set; }

        bool CanChangePhaseSourceModelType { get; set; }

        List<IFoxtaVariant> PiecoefVariants { get; set; }

        List<IFoxtaVariant> TaspieVariants { get; set; }

        List<IFoxtaVariant> GroupieVariants { get; set; }

        IFoxtaVariant GroupieVariant { get; set; }

        IFoxtaVariant DirectionXPiecoefVariant { get; set; }

        /// <summary>
        /// A plain int kept apart from the variant, so the X variant and its load case are set
        /// through separate setters.
        /// </summary>
        int SelectedDirectionXPiecoefLoadCase { get; set; }


        IFoxtaVariant DirectionYPiecoefVariant { get; set; }

        int SelectedDirectionYPiecoefLoadCase { get; set; }


        IFoxtaVariant DirectionZTaspieVariant { get; set; }

        void ResetLists();

        void ResetConfig();
    }
}
