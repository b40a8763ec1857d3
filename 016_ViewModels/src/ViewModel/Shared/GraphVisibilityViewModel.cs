/*
 * Binds the visibility of one graph type to the displayed-graph list of the current case. Reading
 * checks whether the type is in that list. Writing adds or removes the type, broadcasts a
 * RefreshMessage and refreshes. With showAlways set, reading always returns true and writing does
 * nothing.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using ViewModels.Messages;
using SydeNo.ViewModels;
using Unity;

namespace ViewModels.ViewModel.Shared;

public class GraphVisibilityViewModel:UndoableDataVm<IScageFile>, IGraphVisibilityViewModel

{
    private readonly bool _showAlways;
    
    public GraphVisibilityViewModel(IScageFile context, EnumGraph graphType, bool showAlways = false) : base(context)
    {
        GraphType = graphType;
        _showAlways = showAlways;
    }

    /// <summary>
    /// Resolved on every access, so it follows whichever case is current.
    /// </summary>
    private IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;
    
    public EnumGraph GraphType { get; set; }
    public string Label { get; set; }

    public bool IsVisible
    {
        get => _showAlways || Project.Phasage.DisplayedGraphs.Exists(x => x == GraphType);
        set
        {
            if (_showAlways)
            {
                return;
            }
            if (value)
            {
                // The membership check keeps this setter from adding the same graph type twice.
                if (!Project.Phasage.DisplayedGraphs.Exists(x => x == GraphType))
                {
                    Project.Phasage.DisplayedGraphs.Add(GraphType);
                }
            }
            else
            {
                if (Project.Phasage.DisplayedGraphs.Exists(x => x == GraphType))
                {
                    Project.Phasage.DisplayedGraphs.Remove(GraphType);
                }
            }

            // Other views are told to refresh only after the list has been updated.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            OnPropertyChanged(nameof(IsVisible));
            Refresh();
        }
    }
}
