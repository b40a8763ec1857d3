/*
 * Stands in as a case view model with no behaviour of its own. The constructor only hands the file
 * context to the base class, Clone throws NotSupportedException and SetDatas does nothing. Every
 * getter-only property has no initializer, so it keeps its default: null for references and
 * default values for Length, WorkWidth and SectionType. IsCurrent is always false and
 * IsRectangular is always true.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Common;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using MonitoredUndo;
using Providers;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.Messages;
using ViewModels.ObservableModels;

#endregion

namespace ViewModels.ViewModel.Project

{
    public class AddCase : UndoableDataVm<IScageFile>, IScageCaseViewModel
    {
        public AddCase(IScageFile context) : base(context)
        {
        }

        /// <summary>
        /// Throws on every call, so any code that clones case view models must not be given this
        /// type.
        /// </summary>
        public IScageCase Clone()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Leaves the instance unchanged and does not call the base implementation.
        /// </summary>
        public override void SetDatas(IScageFile context)
        {

        }

        public String Name
        {
            get;
            set;
        }
        public String Description
        {
            get;
            set;
        }
        public Boolean IsFavorite
        {
            get;
            set;
        }
        public IScageProject ScageProject
        {
            set;
            get;
        }
        /// <summary>
        /// These getter-only properties are never assigned, so reads return null or the type's
        /// default value.
        /// </summary>
        public IScageCase Case { get; }
        public String LengthUnit { get; }
        public Length Width { get; }
        public Length Thickness { get; }
        public IObservableRectangularSectionGeometry RectangularGeometry { get; }
        public IObservableCircularSectionGeometry CircularGeometry { get; }
        public ObservableCollection<EnumWorkWidth> WorkWidths { get; }
        public EnumWorkWidth WorkWidth { get; set; }
        public Boolean IsCurrent { get { return false; } }
        public WallSectionType SectionType { get; }
        public Boolean IsRectangular { get { return true; } }
        public ICommand ChangeToCircularCommand { get; }
        public ICommand ChangeToRectangularCommand { get; }
    }
}
