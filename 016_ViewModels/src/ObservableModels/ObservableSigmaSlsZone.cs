/*
 * Binds one SLS stress zone to observable properties: its level, three WkMax lengths (overall,
 * left, right) and three matching SigmaSls pressures. Each WkMax callback derives its matching
 * SigmaSls from the project's WkMaxCoefficient and writes it through that pressure property, whose
 * own callback calls Validate(true). A level change broadcasts a ReorderCollectionMessage before
 * validating.
 */
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using UnitsNet;
using SydeNo.Validation;
using ViewModels.Messages;

namespace ViewModels.ObservableModels;

public class ObservableSigmaSlsZone
  : ObservableModel<ISigmaSlsZone, IValidatableSigmaSlsZone>,
    IObservableSigmaSlsZone
{
  /// <summary>
  /// Project info whose coefficient is read inside each WkMax callback, so the value current at
  /// that moment is used rather than one captured at construction.
  /// </summary>
  private readonly IProjectInfos _projectInfos;

  public IObservableProperty<Length> Level { get; }

  public IObservableProperty<Length> WkMax { get; }

  public IObservableProperty<Length> WkMaxLeft { get; }

  public IObservableProperty<Length> WkMaxRight { get; }

  public IObservableProperty<Pressure> SigmaSls { get; }

  public IObservableProperty<Pressure> SigmaSlsLeft { get; }

  public IObservableProperty<Pressure> SigmaSlsRight { get; }

  public ObservableSigmaSlsZone(
    ISigmaSlsZone model,
    Action onChanged,
    IValidatableSigmaSlsZone validatableModel,
    IProjectInfos projectInfos)
    : base(model, onChanged, validatableModel)
  {
    _projectInfos = projectInfos;

    // The SigmaSls properties are created first because the WkMax callbacks below reach them
    // through this at call time, so they must exist before any such callback runs.
    SigmaSls = CreateObservableProperty(() => Model.SigmaSls,
      pressure =>
      {
        Model.SigmaSls = pressure;
      },
      () => Validate(true),
      () => _validatableModel.SigmaSls);

    SigmaSlsLeft = CreateObservableProperty(() => Model.SigmaSlsLeft,
      pressure =>
      {
        Model.SigmaSlsLeft = pressure;
      },
      () => Validate(true),
      () => _validatableModel.SigmaSlsLeft);

    SigmaSlsRight = CreateObservableProperty(() => Model.SigmaSlsRight,
      pressure =>
      {
        Model.SigmaSlsRight = pressure;
      },
      () => Validate(true),
      () => _validatableModel.SigmaSlsRight);

    WkMax = CreateObservableProperty(() => Model.WkMax,
      length =>
      {
        Model.WkMax = length;
      }, () =>
      {
        // The conversion is a plain product: WkMax = 0.3 mm with a coefficient of 100 gives
        // SigmaSls = 30 MPa. This callback does not call Validate itself.
        SigmaSls.Value = Pressure.FromMegapascals(Model.WkMax.Millimeters * _projectInfos.WkMaxCoefficient);
      },
      () => _validatableModel.WkMax);

    WkMaxLeft = CreateObservableProperty(() => Model.WkMaxLeft,
      length =>
      {
        Model.WkMaxLeft = length;
      }, () =>
      {
        SigmaSlsLeft.Value = Pressure.FromMegapascals(Model.WkMaxLeft.Millimeters * _projectInfos.WkMaxCoefficient);
      },
      () => _validatableModel.WkMaxLeft);

    WkMaxRight = CreateObservableProperty(() => Model.WkMaxRight,
      length =>
      {
        Model.WkMaxRight = length;
      }, () =>
      {
        SigmaSlsRight.Value = Pressure.FromMegapascals(Model.WkMaxRight.Millimeters * _projectInfos.WkMaxCoefficient);
      },
      () => _validatableModel.WkMaxRight);

    Level = CreateObservableProperty(() => Model.Level,
      length => Model.Level = length, () =>
      {
        // The messenger is looked up from the service locator on each level change rather than
        // held as a field.
        var messenger = ServiceLocator.Current.GetInstance<IMessenger>();
        messenger.Send(new ReorderCollectionMessage());
        Validate(true);
      },
      () => _validatableModel.Level);
  }
}
