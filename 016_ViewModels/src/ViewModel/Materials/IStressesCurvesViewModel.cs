/*
 * Declares a card with concrete and steel stress curves. SetDatas takes the wall material and
 * project file, and InitMaterialsProperties takes nothing. Each annotation method takes double
 * values and a Uls situation; the steel one also takes a leading bool.
 */
namespace ViewModels.ViewModel.Materials
{
    using ScageBusinessLibrary;
    using ScageBusinessLibrary.Wall;
    using SydeNo.GraphWithTable.ViewModel;
    using ViewModels.ViewModel.Cards;

    public interface IStressesCurvesViewModel:ICard
    {
        IGraphWithTableViewModel ConcreteCurve { get; }
        IGraphWithTableViewModel SteelCurve { get; }
        void SetDatas(IWallMaterial wallMaterial, IScageFile scageFile);
        void AddConcreteAnnotation(double epsilon, EnumUlsSituation situation);
        void AddSteelAnnotation(bool showEspilonS2, double espilonS1, double espilonS2, EnumUlsSituation situation);
        void InitMaterialsProperties();
    }
}
