/*
 * A named, numbered variant holding Groupie piles with one picked pile, and load cases with one
 * picked case; Copy returns an IFoxtaVariant.
 */
using System.Collections.Generic;

namespace ScageBusinessLibrary.Phasage
{
    public interface IFoxtaVariant
    {
        string Name { get; set; }

        int Serial { get; set; }


        List<IFoxtaGroupiePile> GroupiePiles { get; set; }

        IFoxtaGroupiePile GroupiePile { get; set; }


        int LoadCase { get; set; }

        List<int> LoadCases { get; set; }

        bool IsDefaultVariant();

        IFoxtaVariant Copy();
    }
}
