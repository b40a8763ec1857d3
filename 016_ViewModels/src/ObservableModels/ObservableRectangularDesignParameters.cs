/*
 * Binds the inputs of one rectangular section calculation to observable properties, drawing them
 * from several parts of the calculation parameters model. The load level and the ULS and SLS
 * forces and moments come from LoadSection, and the steel distances from SteelPositionModule1. SLS
 * stresses, equivalent diameters and practical steel areas are bound as well. The fourteen
 * properties built in the constructor each get a getter and setter on the model, a change callback
 * and a selector for their entry in the validatable polygon design parameters. Moments are split
 * across MNeg and MPos by sign, and the two diameter callbacks broadcast a
 * ReorderCollectionMessage before validating.
 */
using ScageBusinessLibrary.Wall;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;
using ViewModels.Messages;

namespace ViewModels.ObservableModels;

public class ObservableRectangularDesignParameters
  : ObservableModel<ISectionCalculationParameters, IValidatablePolygonDesignParameters>,
    IObservableRectangularDesignParameters
{
  public IObservableProperty<Length> Level { get; }

  public IObservableProperty<Force> NUls { get; }

  public IObservableProperty<Torque> MUls { get; }

  public IObservableProperty<Force> VUls { get; }

  public IObservableProperty<Force> NSls { get; }

  public IObservableProperty<Torque> MSls { get; }

  public IObservableProperty<Length> Dbottom { get; }

  public IObservableProperty<Length> Dtop { get; }

  public IObservableProperty<Pressure> SlsSigmaLeft { get; }

  public IObservableProperty<Pressure> SlsSigmaRight { get; }

  public IObservableProperty<Length> PhiEqTop { get; }

  public IObservableProperty<Length> PhiEqBottom { get; }

  public ILockableObservableProperty<double> GammaM { get; }

  public IObservableProperty<Area> AsLeft { get; }

  public IObservableProperty<Area> AsRight { get; }

  public ObservableRectangularDesignParameters(
    ISectionCalculationParameters model,
    Action onChanged,
    IValidatablePolygonDesignParameters validatableModel)
    : base(model, onChanged, validatableModel)
  {
    Level = CreateObservableProperty(() => Model.LoadSection.Level,
      length => Model.LoadSection.Level = length,
      () => Validate(true),
      () => _validatableModel.Level);

    NUls = CreateObservableProperty(() => Model.LoadSection.Uls.N,
      length => Model.LoadSection.Uls.N = length,
      () => Validate(true),
      () => _validatableModel.NUls);

    VUls = CreateObservableProperty(() => Model.LoadSection.Uls.V,
      length => Model.LoadSection.Uls.V = length,
      () => Validate(true),
      () => _validatableModel.VUls);

    // The getter prefers MNeg whenever it is non-zero and otherwise falls back to MPos, so one
    // signed value is shown although the model stores two.
    MUls = CreateObservableProperty(
      () => Model.LoadSection.Uls.MNeg.Value != 0 ? Model.LoadSection.Uls.MNeg : Model.LoadSection.Uls.MPos,
      torque =>
      {
        // The setter keeps at most one of the pair non-zero. Entering -50 stores MNeg = -50 and
        // clears MPos, so the getter returns -50. Entering 30, or zero, stores it in MPos and
        // clears MNeg, and the getter then returns MPos because MNeg is zero.
        if (torque.Value < 0)
        {
          Model.LoadSection.Uls.MNeg = torque;
          Model.LoadSection.Uls.MPos = Torque.Zero;
        }
        else
        {
          Model.LoadSection.Uls.MPos = torque;
          Model.LoadSection.Uls.MNeg = Torque.Zero;
        }
      },
      () => Validate(true),
      () => _validatableModel.MUls);

    NSls = CreateObservableProperty(() => Model.LoadSection.Sls.N,
      length => Model.LoadSection.Sls.N = length,
      () => Validate(true),
      () => _validatableModel.NSls);

    // Same sign split as MUls, applied to the SLS moment pair.
    MSls = CreateObservableProperty(
      () => Model.LoadSection.Sls.MNeg.Value != 0 ? Model.LoadSection.Sls.MNeg : Model.LoadSection.Sls.MPos,
      torque =>
      {
        if (torque.Value < 0)
        {
          Model.LoadSection.Sls.MNeg = torque;
          Model.LoadSection.Sls.MPos = Torque.Zero;
        }
        else
        {
          Model.LoadSection.Sls.MPos = torque;
          Model.LoadSection.Sls.MNeg = Torque.Zero;
        }
      },
      () => Validate(true),
      () => _validatableModel.MSls);

    // Only SteelPositionModule1 is bound here; both steel distances are read from and written to
    // that module alone.
    Dbottom = CreateObservableProperty(() => Model.SteelPositionModule1.Dbottom,
      length => Model.SteelPositionModule1.Dbottom = length,
      () => Validate(true),
      () => _validatableModel.Dbottom);

    Dtop = CreateObservableProperty(() => Model.SteelPositionModule1.Dtop,
      length => Model.SteelPositionModule1.Dtop = length,
      () => Validate(true),
      () => _validatableModel.Dtop);

    SlsSigmaLeft = CreateObservableProperty(() => Model.SlsSigmaLeft,
      pressure =>
      {
        Model.SlsSigmaLeft = pressure;
      },
      () => Validate(true),
      () => _validatableModel.SlsSigmaLeft);

    SlsSigmaRight = CreateObservableProperty(() => Model.SlsSigmaRight,
      pressure =>
      {
        Model.SlsSigmaRight = pressure;
      },
      () => Validate(true),
      () => _validatableModel.SlsSigmaRight);

    // PhiEqTop is stored as the Right entry of the equivalent diameters set, and PhiEqBottom below
    // as the Left entry.
    PhiEqTop = CreateObservableProperty(() => Model.CrackOpeningInputParameters.EquivalentDiametersSet.Right,
      length =>
        Model.CrackOpeningInputParameters.EquivalentDiametersSet.Right = length, () =>
      {
        // The messenger is resolved from the service locator on every change. Send is synchronous,
        // so recipients of the ReorderCollectionMessage handle it before Validate(true) runs.
        var messenger = ServiceLocator.Current.GetInstance<IMessenger>();
        messenger.Send(new ReorderCollectionMessage());
        Validate(true);
      },
      () => _validatableModel.PhiEqTop);

    PhiEqBottom = CreateObservableProperty(() => Model.CrackOpeningInputParameters.EquivalentDiametersSet.Left,
      length =>
        Model.CrackOpeningInputParameters.EquivalentDiametersSet.Left = length, () =>
      {
        var messenger = ServiceLocator.Current.GetInstance<IMessenger>();
        messenger.Send(new ReorderCollectionMessage());
        Validate(true);
      },
      () => _validatableModel.PhiEqBottom);

    // The steel areas write to the Section of the left and right entries of
    // PracticalSteelSectionsSet.
    AsLeft = CreateObservableProperty(() => Model.PracticalSteelSectionsSet.AsLeft.Section,
      area =>
      {
        Model.PracticalSteelSectionsSet.AsLeft.Section = area;
      },
      () => Validate(true),
      () => _validatableModel.AsLeft);

    AsRight = CreateObservableProperty(() => Model.PracticalSteelSectionsSet.AsRight.Section,
      area =>
      {
        Model.PracticalSteelSectionsSet.AsRight.Section = area;
      },
      () => Validate(true),
      () => _validatableModel.AsRight);
  }
}
