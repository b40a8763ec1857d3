using QuaviFen.ConvertibleData;
using QuaviFen.Localization;
using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Action composite permettant de définir plusieurs forces ponctuelles dans un seul bloc XML.
    /// Les phases Kspal généreront une action forces ponctuelles 3D par ligne.
    /// </summary>
    public class ForcePonctuelle3DMultiple : KReaAction, IKReaActionMultiple
    {
        /// <summary>
        /// Type d'action Kspal à utiliser pour chaque ligne du bloc.
        /// </summary>
        public EnumActions TypeActions => EnumActions.ForcePonctuelle3D;

        /// <summary>
        /// Liste des forces ponctuelles définies dans le bloc.
        /// </summary>
        public List<ActionForcePonctuelle3DMultipleLine> Lines { get; set; } = new List<ActionForcePonctuelle3DMultipleLine>();

        /// <summary>
        /// Constructeur sans paramètre
        /// </summary>
        public ForcePonctuelle3DMultiple()
        {
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parentPhase">Phase parente</param>
        public ForcePonctuelle3DMultiple(Phase parentPhase)
        {
            // The per-phase constructor sets the composite type; each line becomes one 3D
            // point-force action.
            TypeAction = EnumActions.ForcePonctuelle3DMultiple;
            ParentPhase = parentPhase;
            // A new block always starts with one empty line, so the editor has a row to fill in.
            if (Lines.Count == 0)
            {
                Lines.Add(new ActionForcePonctuelle3DMultipleLine(parentPhase));
            }
            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Retourne la liste des actions 3D attendues par les moteurs Kspal.
        /// </summary>
        /// <returns>Liste des actions forces ponctuelles 3D</returns>
        public List<ActionDesactivable> GetActions()
        {
            // Lines with no force action are skipped, so the engine receives one action per usable
            // line, in order.
            return Lines.Where(line => line?.ForceAction != null)
                        .Select(line => (ActionDesactivable)line.ForceAction)
                        .ToList();
        }

        /// <summary>
        /// Retourne le nom de l'action 3D localisé
        /// </summary>
        /// <returns>Le nom localisé de l'action</returns>
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Effectue un check d'intégirté
        /// </summary>
        /// <returns>Vrai si c'est ok</returns>
        public override bool CheckIntegrity()
        {
            // Messages are rebuilt on every check, so errors from an earlier pass never remain.
            ErrorMessages.Clear();
            bool result = true;
            // An empty or null list is repaired with one blank line rather than rejected.
            if (Lines == null || Lines.Count == 0)
            {
                Lines = new List<ActionForcePonctuelle3DMultipleLine> { new ActionForcePonctuelle3DMultipleLine(ParentPhase) };
            }

            foreach (ActionForcePonctuelle3DMultipleLine line in Lines)
            {
                // A missing force action fails the block without adding any message.
                if (line?.ForceAction == null)
                {
                    result = false;
                    continue;
                }

                if (!line.CheckIntegrity())
                {
                    result = false;
                    // The block's messages are the collected messages of its failing lines.
                    ErrorMessages.AddRange(line.ForceAction.ErrorMessages);
                }
            }

            return result;
        }

        /// <summary>
        /// Permet de transposer les valeurs dans les différentes unités d'affichage
        /// </summary>
        /// <param name="refValue">La valeur de référence sur laquelle se baser pour le choix des unités</param>
        public override void Transpose(double refValue)
        {
            // Null lines or actions are skipped during unit transposition.
            foreach (ActionForcePonctuelle3DMultipleLine line in Lines)
            {
                ActionForcePonctuelle3D action = line?.ForceAction;
                action?.Transpose(refValue);
            }
        }

        /// <summary>
        /// Permet de récupérer du texte décrivant les données d'une action (utilisé notamment pour l'impression et la synthèse des données de phase)
        /// </summary>
        /// <returns>La liste de string contenant les infos à imprimer</returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            // The header holds the block number, followed by each valid line's rows.
            List<string> stringToPrint = new List<string>
            {
                $"{GetLocalizedActionName()} (n°{NumeroAction})"
            };

            foreach (ActionForcePonctuelle3DMultipleLine line in Lines)
            {
                if (line?.ForceAction != null)
                {
                    stringToPrint.AddRange(line.GetStringToPrint());
                }
            }

            return stringToPrint;
        }

        /// <summary>
        /// En fonction du type d'action, Initialise les champs de l'action avec les string
        /// Utilisée notamment pour les actions groupées
        /// </summary>
        /// <param name="oLine">le descripteur de ligne</param>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }

        /// <summary>
        /// Retourne les forces ponctuelles temporaires à dessiner dans la fenêtre Structure 3D.
        /// </summary>
        /// <returns>Liste des forces de phase actives et cohérentes</returns>
        public List<ActionForcePonctuelle3D> GetDrawableForces()
        {
            // Only active, error-free lines that pass their own check are drawn.
            return Lines.Where(line =>
                            line?.ForceAction != null &&
                            line.ForceAction.TypeActivation == EnumActiverDesactiver.Activer &&
                            !line.ForceAction.HasError &&
                            line.ForceAction.CheckIntegrity())
                        .Select(line => line.ForceAction)
                        .ToList();
        }

        /// <summary>
        /// Indique si au moins une force ponctuelle temporaire doit être dessinée dans la fenêtre Structure 3D.
        /// </summary>
        public bool HasDrawableForces => GetDrawableForces().Any();
    }
}
