using QuaviFen.ConvertibleData;
using QuaviFen.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Action composite permettant de définir plusieurs poutres dans un seul bloc XML.
    /// Les phases Kspal généreront une action poutre 3D par ligne.
    /// </summary>
    public class Poutre3DMultiple : KReaAction, IKReaActionMultiple
    {
        /// <summary>
        /// Type d'action Kspal à utiliser pour chaque ligne du bloc.
        /// </summary>
        public EnumActions TypeActions => EnumActions.Poutre3D;

        /// <summary>
        /// Liste des poutres définies dans le bloc.
        /// </summary>
        public List<ActionPoutre3DMultipleLine> Lines { get; set; } = new List<ActionPoutre3DMultipleLine>();

        /// <summary>
        /// Constructeur sans paramètre
        /// </summary>
        public Poutre3DMultiple()
        {
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parentPhase">Phase parente</param>
        public Poutre3DMultiple(Phase parentPhase)
        {
            // The per-phase constructor sets the composite type; each line becomes one 3D beam
            // action.
            TypeAction = EnumActions.Poutre3DMultiple;
            ParentPhase = parentPhase;
            // A new block always starts with one empty line.
            if (Lines.Count == 0)
            {
                Lines.Add(new ActionPoutre3DMultipleLine(parentPhase));
            }
            ErrorMessages = new ErrorMessages();
            // Lines are numbered from the start so the first row shows 1.
            UpdateLineNumbers();
        }

        /// <summary>
        /// Retourne la liste des actions 3D attendues par les moteurs Kspal.
        /// </summary>
        /// <returns>Liste des actions poutres 3D</returns>
        public List<ActionDesactivable> GetActions()
        {
            // Lines with no beam action are skipped, keeping the remaining lines in order.
            return Lines.Where(line => line?.PoutreAction != null)
                        .Select(line => (ActionDesactivable)line.PoutreAction)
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
                Lines = new List<ActionPoutre3DMultipleLine> { new ActionPoutre3DMultipleLine(ParentPhase) };
            }

            // Renumbering happens before the checks, so after removals or reordering the numbers
            // stay 1..n by position.
            UpdateLineNumbers();

            foreach (ActionPoutre3DMultipleLine line in Lines)
            {
                // A missing beam action fails the block without a message.
                if (line?.PoutreAction == null)
                {
                    result = false;
                    continue;
                }

                if (!line.CheckIntegrity())
                {
                    result = false;
                    ErrorMessages.AddRange(line.PoutreAction.ErrorMessages);
                }
            }

            return result;
        }


        /// <summary>
        /// Numbers follow list position, for example the third line gets 3; lines with no number
        /// field are skipped but still count.
        /// </summary>
        private void UpdateLineNumbers()
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                if (Lines[i]?._number != null)
                {
                    Lines[i]._number.Value = i + 1;
                }
            }
        }
        

        /// <summary>
        /// Permet de transposer les valeurs dans les différentes unités d'affichage
        /// </summary>
        /// <param name="refValue">La valeur de référence sur laquelle se baser pour le choix des unités</param>
        public override void Transpose(double refValue)
        {
            // Null lines or actions are skipped during unit transposition.
            foreach (ActionPoutre3DMultipleLine line in Lines)
            {
                ActionPoutre3D action = line?.PoutreAction;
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

            foreach (ActionPoutre3DMultipleLine line in Lines)
            {
                if (line?.PoutreAction != null)
                {
                    stringToPrint.AddRange(line.GetStringToPrint());
                }
            }

            return stringToPrint;
        }


        /// <summary>
        /// Retourne les poutres temporaires à dessiner dans la fenêtre Structure 3D.
        /// </summary>
        /// <returns>Liste des poutres de phase actives et cohérentes</returns>
        public List<ActionPoutre3D> GetDrawablePoutre()
        {
            // Only active, error-free lines that pass their own check are drawn.
            return Lines.Where(line =>
                            line?.PoutreAction != null &&
                            line.PoutreAction.TypeActivation == EnumActiverDesactiver.Activer &&
                            !line.PoutreAction.HasError &&
                            line.PoutreAction.CheckIntegrity())
                        .Select(line => line.PoutreAction)
                        .ToList();
        }

        /// <summary>
        /// En fonction du type d'action, Initialise les champs de l'action avec les string
        /// Utilisée notamment pour les actions groupées
        /// </summary>
        /// <param name="oLine">le descripteur de ligne</param>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }
    }
}
