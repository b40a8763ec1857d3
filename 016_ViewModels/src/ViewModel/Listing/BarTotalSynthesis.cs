/*
 * Adds up steel bar length and mass per bar type name across a whole cage. The constructor walks
 * every cage element through the subclass's HandleElement. That method passes each bar object,
 * with a repetition multiplier, to HandleSteelBarObject, which accumulates into a dictionary keyed
 * by bar type name. BarSynthesis then exposes the accumulated entries.
 */
using Providers.DataFormater;
using ScageBusinessLibrary.SharedCage;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing;

public abstract class BarTotalSynthesis<TCage, TElement, TLong, TTrans> 
    : IBarTotalSynthesis
    where TCage : ICage<TElement, TTrans, TLong>
    where TElement : ICageElement<TTrans, TLong>
    where TLong : ILongitudinalBar
    where TTrans : class, ITransversalZone
{
    private readonly Dictionary<string, IBarSynthesis> _barsynthesis = new();
    private readonly EnumUnitSystem _unitSystem;

    protected abstract void HandleElement(TElement obj);

    public BarTotalSynthesis(TCage cage, EnumUnitSystem unitSystem)
    {
        // Assigned before the element walk because the entries created during that walk capture
        // it.
        _unitSystem = unitSystem;
        // HandleElement is dispatched to the subclass from the base constructor, so it runs before
        // the subclass constructor body.
        cage.CageElementItems.ForEach(HandleElement);
    }

    protected void HandleSteelBarObject(ISteelBarObject obj, int multiplier)
    {
        // The first object with a name creates the entry and fixes its LinearMass; later ones only
        // add to the totals. Example: masses of 3 kg and 2 kg, each with multiplier 4, give 20 kg.
        if (_barsynthesis.ContainsKey(obj.BarType.Name))
        {
            _barsynthesis[obj.BarType.Name].TotalLength += obj.GetTotalNeededBarLength()*multiplier;
            _barsynthesis[obj.BarType.Name].TotalMass += obj.GetMass()*multiplier;
        }
        else
        {
            _barsynthesis.Add(obj.BarType.Name, new BarSynthesis(_unitSystem)
            {
                Name = obj.BarType.Name,
                LinearMass = obj.BarType.LinearMass,
                TotalMass = obj.GetMass()*multiplier,
                TotalLength = obj.GetTotalNeededBarLength()*multiplier
            });
        }
    }

    /// <summary>
    /// Builds a new collection on every read, in dictionary enumeration order; the entries inside
    /// are the same objects the dictionary holds.
    /// </summary>
    public ObservableCollection<IBarSynthesis> BarSynthesis => 
        new(_barsynthesis.Values.ToList());
}
