/*
 * Declares one read-only line of an element listing. Every field is text except Dimensions, an
 * observable collection of strings, so a line can carry any number of dimensions.
 */
using System;
using System.Collections.ObjectModel;

namespace ViewModels.ViewModel.Listing
{
    public interface IElementListingLine
    {
        string Number { get; }
        string Name { get; }
        string Type { get; }
        string ElementType { get; }
        string Diameter { get; }
        string Amount { get; }
        string Length { get; }
        ObservableCollection<string> Dimensions { get; }
        string Mandrel { get; }
        string TotalLength { get; }
        string TotalMass { get; }
    }
}
