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
        /// Nom localisé d'un type d'action
        /// </summary>
        public static string LocalizedString(this EnumActions typeAction)
        {
            return Project.Localizer["EnumActions." + typeAction, LocalizedGroup.Enumerations];
        }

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
