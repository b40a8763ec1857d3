/*
 * Base for per-element listing view models. It keeps the element, the unit system and an initially
 * empty Lines collection for subclasses to fill.
 */
using ScageBusinessLibrary.SharedCage;
using System.Collections.ObjectModel;
using UnitsNet;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing;

public abstract class ElementListingViewModel<TElement,TLong,TTrans>
    : IElementListingViewModel
    where TElement : ICageElement<TTrans,TLong>
    where TLong : ILongitudinalBar
    where TTrans : class,ITransversalZone
{
    protected readonly TElement _element;
    protected EnumUnitSystem _unitSystem;
    public abstract string ListingTitle { get; }
    /// <summary>
    /// Get-only and created once, so subclasses add to this same instance.
    /// </summary>
    public ObservableCollection<IElementListingLine> Lines { get; }

    /// <summary>
    /// Pairs an item with a mutable count that starts at 1.
    /// </summary>
    protected class Counter<T>(T item)
    {
        internal int Count { get; set; } = 1;
        internal T Item { get; } = item;
    }

    public ElementListingViewModel(TElement element, EnumUnitSystem unitSystem)
    {
        _element = element;
        _unitSystem = unitSystem;
        Lines = new ObservableCollection<IElementListingLine>();
    }
}
