using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Ligne du tableau des forces ponctuelles 3D, rattachée à sa force
    /// </summary>
    public class ActionForcePonctuelle3DMultipleLine
    {
        public ActionForcePonctuelle3DMultipleLine()
        {
        }

        public ActionForcePonctuelle3DMultipleLine(Phase parentPhase) : this()
        {
            ForceAction = new ActionForcePonctuelle3D { ParentPhase = parentPhase, TypeActivation = EnumActiverDesactiver.Activer };
        }

        public ActionForcePonctuelle3D ForceAction { get; set; }

        /// <summary>
        /// Faux sans message quand aucune force n'est rattachée
        /// </summary>
        public bool CheckIntegrity()
        {
            return ForceAction != null && ForceAction.CheckIntegrity();
        }

        public List<string> GetStringToPrint()
        {
            return ForceAction == null ? new List<string>() : ForceAction.GetStringToPrint(false);
        }
    }
}
