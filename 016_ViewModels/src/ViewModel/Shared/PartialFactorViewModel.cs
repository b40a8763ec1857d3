/*
 * Holds the rows of partial safety factors for a card. The constructor fills five rows from
 * default values, two SLS situations and three ULS situations. SetDatas and Update replace them
 * with rows built from the subclass's PartialFactorsDict. Collection changes are reported to the
 * undo change factory, but the handler is detached while rows are rebuilt, so a rebuild is not
 * recorded as a user change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using SydeNo.ViewModels;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;
using ViewModels.ViewModel.Cards;

namespace ViewModels.ViewModel.Shared;

public abstract class PartialFactorViewModel : CardViewModel, IPartialFactorViewModel
{
    /// <summary>
    /// True only when GammaC, GammaS and AlphaE are valid on every row; an empty collection counts
    /// as valid.
    /// </summary>
    public bool IsValid
    {
        get
        {
            var valid = true;
            foreach (var line in PartialFactors)
            {
                if (!line.GammaC.IsValid || !line.GammaS.IsValid || !line.AlphaE.IsValid)
                {
                    valid = false;
                }
            }

            return valid;
        }
    }

    public ObservableCollection<IPartialFactorLineViewModel> PartialFactors { get; }

    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        RefreshPartialFactors();
    }

    public override void Update()
    {
        base.Update();
        RefreshPartialFactors();
    }

    /// <summary>
    /// Old rows are disposed before the collection is cleared. The new rows follow the dictionary's
    /// enumeration order.
    /// </summary>
    private void RefreshPartialFactors()
    {
        PartialFactors.CollectionChanged -= OnPartialFactorsChanged;
        foreach (var partialFactorLineViewModel in PartialFactors)
        {
            partialFactorLineViewModel.Dispose();
        }
        PartialFactors.Clear();
        foreach (var kvp in PartialFactorsDict)
        {
            PartialFactors.Add(CreateLine(kvp.Key, kvp.Value));
        }
        PartialFactors.CollectionChanged += OnPartialFactorsChanged;
    }

    /// <summary>
    /// Uses the dictionary indexer, so an enum value without an entry throws KeyNotFoundException.
    /// </summary>
    public IPartialFactorSet GetFactors(Enum forEnum)
    {
        return PartialFactorsDict[forEnum];
    }

    protected abstract IDictionary<Enum, IPartialFactorSet> PartialFactorsDict { get;}
    
    /// <summary>
    /// CreateLine is abstract and runs here, inside the base constructor, so a subclass
    /// implementation cannot rely on fields set in its own constructor.
    /// </summary>
    public PartialFactorViewModel(IScageFile scageFile) : base(scageFile)
    {
        PartialFactors = new ObservableCollection<IPartialFactorLineViewModel>(); 
        AddPartialFactorFor(EnumSlsSituation.Frequent);
        AddPartialFactorFor(EnumSlsSituation.Permanent);
        AddPartialFactorFor(EnumUlsSituation.Transient);
        AddPartialFactorFor(EnumUlsSituation.Accidental);
        AddPartialFactorFor(EnumUlsSituation.Seismic);
        // Subscribed only after the initial rows are added, so the default rows are not recorded
        // as undoable changes.
        PartialFactors.CollectionChanged += OnPartialFactorsChanged;
    }

    protected abstract IPartialFactorLineViewModel CreateLine(Enum indentifier, IPartialFactorSet partialFactors);
    
    private void AddPartialFactorFor(Enum value)
    {
        PartialFactors.Add(CreateLine(value,PartialFactorsDefaultValuesProvider.GetPairFor(value)));
    }

    private void OnPartialFactorsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Forwards each collection change to MonitoredUndo so that it can be undone.
        MonitoredUndo.DefaultChangeFactory.Current.OnCollectionChanged(this, "PartialFactors", PartialFactors, e, "PartialFactors CHANGED");
    }
    
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        PartialFactors.CollectionChanged -= OnPartialFactorsChanged;
        foreach (var partialFactorLineViewModel in PartialFactors)
        {
            partialFactorLineViewModel.Dispose();
        }
    }
}
