/*
 * Wraps one sealed 3D anchor tie as a row of a multi-line entry. Short named Data properties read
 * straight through to the tie's node coordinates and mechanical values. A row number is kept in
 * step with the tie's action number.
 */
namespace QuaviFen.Actions.Actions3D
{
    using QuaviFen.Actions;
    using QuaviFen.ConvertibleData;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Properties from Z onwards read TirantAction directly, so a row built with the parameterless
    /// constructor needs TirantAction assigned before they are used.
    /// </summary>
    public class ActionTirantScelle3DMultipleLine
    {
        public ActionTirantScelle3D TirantAction { get; set; }
        internal Data _number;

        public ActionTirantScelle3DMultipleLine()
        {
            _number = DataHelper.GetInitializedData(_number, "Number", EnumDataType.Entier);
        }
        /// <summary>
        /// Rows created for a phase start with the prestress change and elasto-plastic behaviour
        /// both enabled.
        /// </summary>
        public ActionTirantScelle3DMultipleLine(Phase parentPhase)
            : this()
        {
            TirantAction = new ActionTirantScelle3D(parentPhase);
            TirantAction.ChangePrecontrainte = true;
            TirantAction.OptionElastoplastique = true;
        }

        public EnumCoteParoi CoteAncrage { get; set; }
        
        public Data Number => _number;

        /// <summary>
        /// Not serialised; without a tie, reading gives an empty name and writing does nothing.
        /// </summary>
        [XmlIgnore]
        public string Nom { get => TirantAction?.DisplayName ?? string.Empty; set => TirantAction?.SaveUserDefinedName(value); }

        public Data Z => TirantAction.Noeud.LevelPoint;

        public Data X => TirantAction.Noeud.GlobalX;

        public Data Y => TirantAction.Noeud.GlobalY;

        public Data K => TirantAction.Raideur;

        public Data P => TirantAction.Precontrainte;

        public Data Alpha => TirantAction.Angle;

        public Data Beta => TirantAction.InclinaisonTirantPlanVertical;

        public Data Fmax => TirantAction.EffortMaximal;

        public bool CheckIntegrity()
        {
            if (TirantAction == null)
                return false;

            // The row number is refreshed from the tie's action number before the tie is checked.
            _number.Value = TirantAction.NumeroAction;
            if (!TirantAction.CheckIntegrity())
                return false;

            try
            {
                // After a successful check, a maximum force within 1e-12 of zero turns the
                // elasto-plastic option off, so Fmax is then left out of the printout.
                if (TirantAction.EffortMaximal != null && IsZero(TirantAction.EffortMaximal.Value))
                    TirantAction.OptionElastoplastique = false;
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        private static bool IsZero(double v) => System.Math.Abs(v) < 1e-12;


        /// <summary>
        /// Labels here are fixed text rather than localized; Fmax appears only if the option is
        /// still on after CheckIntegrity.
        /// </summary>
        public List<string> GetStringToPrint()
        {
            if (TirantAction == null)
                return [];

            List<string> list = [];
            list.Add($"\tTirant scellé n°{TirantAction.NumeroAction} :");
            list.Add("\t\tz = " + (Z?.DisplayValueAndUnit ?? TirantAction.Noeud.LevelPoint.DisplayValueAndUnit));
            list.Add("\t\tX = " + TirantAction.Noeud.GlobalX.DisplayValueAndUnit);
            list.Add("\t\tY = " + TirantAction.Noeud.GlobalY.DisplayValueAndUnit);
            list.Add("\t\tK = " + TirantAction.Raideur.DisplayValueAndUnit);
            list.Add("\t\tP = " + TirantAction.Precontrainte.DisplayValueAndUnit);
            list.Add("\t\tα = " + TirantAction.Angle.DisplayValueAndUnit);
            list.Add("\t\tβ = " + TirantAction.InclinaisonTirantPlanVertical.DisplayValueAndUnit);
            if (TirantAction.OptionElastoplastique)
                list.Add("\t\tFmax = " + TirantAction.EffortMaximal.DisplayValueAndUnit);
            return list;
        }
    }
}
