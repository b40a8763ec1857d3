using QuaviFen.Localization;
using QuaviFen.ConvertibleData;
using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Action composite permettant de définir plusieurs tirants dans un seul bloc XML.
    /// Les phases Kspal généreront une action tirant 3D scellé par ligne.
    /// </summary>
    public class TirantScelle3DMultiple : KReaAction, IKReaActionMultiple
    {
        /// <summary>
        /// Type d'action Kspal à utiliser pour chaque ligne du bloc.
        /// </summary>
        public EnumActions TypeActions => EnumActions.ActionTirantScelle3D;

        /// <summary>
        /// Côté d'ancrage commun des tirants présents dans le bloc.
        /// </summary>
        public EnumCoteParoi CoteAncrage { get; set; }

        /// <summary>
        /// Liste des tirants définis dans le bloc.
        /// </summary>
        public List<ActionTirantScelle3DMultipleLine> Lines { get; set; } = new List<ActionTirantScelle3DMultipleLine>();

        /// <summary>
        /// Constructeur sans paramètre
        /// </summary>
        public TirantScelle3DMultiple()
        {
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parentPhase">Phase parente</param>
        public TirantScelle3DMultiple(Phase parentPhase)
        {
            // The per-phase constructor sets the composite type; each line becomes one sealed 3D
            // tie-back action.
            TypeAction = EnumActions.TirantScelle3DMultiple;
            ParentPhase = parentPhase;
            // A new block always starts with one empty line.
            if (Lines.Count == 0)
            {
                Lines.Add(new ActionTirantScelle3DMultipleLine(parentPhase));
            }
            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Retourne la liste des actions 3D attendues par les moteurs Kspal.
        /// </summary>
        /// <returns>Liste des actions tirants 3D scellés</returns>
        public List<ActionDesactivable> GetActions()
        {
            // Lines with no tie-back action are skipped, keeping the remaining lines in order.
            return Lines.Where(line => line?.TirantAction != null)
                        .Select(line => (ActionDesactivable)line.TirantAction)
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
            // Messages are rebuilt on every check, so stale errors never remain.
            ErrorMessages.Clear();
            bool result = true;
            // An empty or null list is repaired with one blank line rather than rejected.
            if (Lines == null || Lines.Count == 0)
            {
                Lines = new List<ActionTirantScelle3DMultipleLine> { new ActionTirantScelle3DMultipleLine(ParentPhase) };
            }

            foreach (ActionTirantScelle3DMultipleLine line in Lines)
            {
                // A missing tie-back action fails the block without a message.
                if (line?.TirantAction == null)
                {
                    result = false;
                    continue;
                }

                // The block's anchoring side overrides each line's side before that line is
                // checked, so all tie-backs share one side.
                line.TirantAction.CoteApplication = CoteAncrage;

                if (!line.CheckIntegrity())
                {
                    result = false;
                    ErrorMessages.AddRange(line.TirantAction.ErrorMessages);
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
            foreach (ActionTirantScelle3DMultipleLine line in Lines)
            {
                ActionTirantScelle3D action = line?.TirantAction;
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

            foreach (ActionTirantScelle3DMultipleLine line in Lines)
            {
                if (line?.TirantAction != null)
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
        /// Retourne les tirants temporaires à dessiner dans la fenêtre Structure 3D.
        /// </summary>
        /// <returns>Liste des tirants de phase actifs et cohérents</returns>
        public List<ActionTirantScelle3D> GetDrawableTirants()
        {
            // Drawing checks each line alone, without first reapplying the block's anchoring side.
            return Lines.Where(line =>
                            line?.TirantAction != null &&
                            line.TirantAction.TypeActivation == EnumActiverDesactiver.Activer &&
                            !line.TirantAction.HasError &&
                            line.TirantAction.CheckIntegrity())
                        .Select(line => line.TirantAction)
                        .ToList();
        }

        /// <summary>
        /// Indique si au moins un tirant temporaire doit être dessiné dans la fenêtre Structure 3D.
        /// </summary>
        public bool HasDrawableTirants => GetDrawableTirants().Any();
    }
}
