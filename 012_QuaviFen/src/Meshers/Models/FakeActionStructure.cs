/*
 * Action model holding Height, an optional Section, Temperature, Anisitropie and LiaisonEcran; the
 * constructor sets TypeAction to Structure3d, so each new instance starts as that action type.
 */
using QuaviFen.Actions;
using QuaviFen.DonneesInitiales;

namespace QuaviFen.Meshers.Models;

public class FakeActionStructure : FakeGarterixAction
{
    public double Height
    {
        get; set;
    }

    public Section3D? Section
    {
        get; set;
    }

    public double Temperature
    {
        get; set;
    }

    public bool Anisitropie
    {
        get; set;
    }

    public EnumLiaisonEcran LiaisonEcran
    {
        get; set;
    }

    // Pour l'ouvrir dans les combobox
    public FakeActionStructure()
    {
        TypeAction = EnumActions.Structure3d;
    }
}
