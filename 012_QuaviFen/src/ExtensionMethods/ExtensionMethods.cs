using System;
using QuaviFen.Actions;
using QuaviFen.ConvertibleData;
using QuaviFen.Localization;
using QuaviFen.Resultats;

namespace QuaviFen.ExtensionMethods
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Valeur d'un champ de la ligne interpolée linéairement au niveau z entre deux lignes
        /// </summary>
        public static void InterpolateField(this LigneResultatsELU ligne, Func<LigneResultatsELU, Data> field, double z, LigneResultatsELU previous, LigneResultatsELU next)
        {
            double z1 = previous.Niveau.Value;
            double z2 = next.Niveau.Value;
            double v1 = field(previous).Value;
            double v2 = field(next).Value;
            field(ligne).Value = z2 == z1 ? v1 : v1 + (v2 - v1) * (z - z1) / (z2 - z1);
        }
    }
}

namespace QuaviFen
{
    /// <summary>
    /// Extensions des énumérations et chaînes du modèle
    /// </summary>
    public static class ModelExtensions
    {
        /// <summary>
        /// Nom localisé d'une valeur d'énumération
        /// </summary>
        public static string LocalizedString(this Enum value)
        {
            return Project.Localizer[value.GetType().Name + "." + value, LocalizedGroup.Enumerations];
        }

        /// <summary>
        /// Vrai pour les actions des projets 3D
        /// </summary>
        public static bool IsAction3D(this EnumActions typeAction)
        {
            switch (typeAction)
            {
                case EnumActions.Excavation3D:
                case EnumActions.Lierne3D:
                case EnumActions.Poutre3D:
                case EnumActions.ActionHydraulique3D:
                case EnumActions.ActionTirantScelle3D:
                case EnumActions.ActionTirantLiaison3D:
                case EnumActions.Remblaiement3D:
                case EnumActions.Dalle3D:
                case EnumActions.ActionSurchargeCaquot3D:
                case EnumActions.ActionSurchargeBoussinesq3D:
                case EnumActions.ActionModificationEcran3D:
                case EnumActions.ActionRadier3D:
                case EnumActions.ActionButon3D:
                case EnumActions.RedefinitionCouchesSols3D:
                case EnumActions.ForcePonctuelle3D:
                case EnumActions.PousseeButeeImposee3D:
                case EnumActions.ChargeSurfacique3D:
                case EnumActions.Buton3DMultiple:
                case EnumActions.TirantScelle3DMultiple:
                case EnumActions.Poutre3DMultiple:
                case EnumActions.ForcePonctuelle3DMultiple:
                case EnumActions.Bracon:
                case EnumActions.Structure3d:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Vrai si le calcul thermique 3D est activé pour le projet de l'action
        /// </summary>
        public static bool IsThermalEnabled(this KReaAction action)
        {
            return ActionHelper.IsThermalEnabled(action);
        }

        /// <summary>
        /// Ajoute une tabulation devant le texte
        /// </summary>
        public static string AddTab(this string text, int count)
        {
            return new string('\t', count) + text;
        }

    }
}
