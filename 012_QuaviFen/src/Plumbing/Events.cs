using System;

namespace QuaviFen
{
    /// <summary>
    /// Récepteur des évènements d'une entité du modèle (vue / vue-modèle)
    /// </summary>
    public interface IEventSinkBase
    {
    }

    /// <summary>
    /// Entité du modèle qui prévient ses récepteurs
    /// </summary>
    public interface IEventSource<T>
    {
        event Action<T> Updated;
        event Action<T> SaveTo;
        event Action<T> ShallUnsubscribe;

        void OnNeedSaveTo(IEventSinkBase mySinkObject);

        void OnDies(IEventSinkBase mySinkObject, Type mySourceType);
    }

    /// <summary>
    /// Entité dont les cotes passent de cotes en profondeurs (et inversement)
    /// </summary>
    public interface ITransposable
    {
        void Transpose(double refValue);
    }

}

namespace QuaviFen.Actions
{
    /// <summary>
    /// Entité validée avant calcul
    /// </summary>
    public interface IValidatableModel
    {
        bool CheckIntegrity();
    }
}

namespace QuaviFen.Actions
{
    /// <summary>
    /// Section d'écran active à une phase
    /// </summary>
    public interface ISectionEcran
    {
    }
}
