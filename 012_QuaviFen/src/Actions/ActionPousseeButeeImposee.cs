/*
 * Imposes pressure diagrams on one side of the wall. The diagram is a list of points, each holding
 * a level and up to three pressure values: the p0 at-rest pressure, the pa limit thrust and the pb
 * limit resistance. Three flags choose which of these columns are imposed. The list getter
 * re-sorts and renumbers the points on every read. The constructor copies the points of the latest
 * earlier action on the same side. CheckIntegrity needs at least two points when any flag is set
 * and rejects a second action on the same side in the phase. ImportDiagramFromString merges
 * tab-separated text into the list.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.Helpers;
using QuaviFen.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.Actions
{
    public class ActionPousseeButeeImposee : KReaAction
    {
        [Obsolete]
        [System.Xml.Serialization.XmlIgnore]
        public object AssistantSpiru;

        /// <summary>
        /// Backing field: held unsorted, with the order and numbers imposed only when read through
        /// PointsPressionImposees.
        /// </summary>
        private List<PointPressionsImposees> _pointsPressionsImposees;
        /// <summary>
        /// Every read sorts the stored list in place by level and rewrites Numero as 1..n. Indices
        /// taken from one read therefore refer to the sorted order. When ParentPhase is null, the
        /// list is returned as stored.
        /// </summary>
        public List<PointPressionsImposees> PointsPressionImposees
        {
            get
            {
                // "Force" numbering, and sorting
                if (_pointsPressionsImposees != null && ParentPhase != null)
                {
                    // List.Sort is not stable, so two points that compare equal may swap places
                    // between reads.
                    _pointsPressionsImposees.Sort(delegate (PointPressionsImposees a, PointPressionsImposees b)
                    { return PointPressionsImposees.ComparePointsByCote(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, a, b); });
                    int i = 1;
                    foreach (PointPressionsImposees point in _pointsPressionsImposees)
                    {
                        point.Numero = i;
                        i++;
                    }
                }
                return _pointsPressionsImposees;
            }

            set
            {
                _pointsPressionsImposees = value;
            }
        }
        /// <summary>
        /// The three flags decide which pressure columns are checked, printed and voided on import;
        /// when all three are false the points are ignored by CheckIntegrity.
        /// </summary>
        public bool IsPressionsReposImposees { get; set; }
        public bool IsPousseeLimiteImposee { get; set; }
        public bool IsButeeLimiteImposee { get; set; }

        public ActionPousseeButeeImposee()
        {
        }

        public ActionPousseeButeeImposee(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.PousseeButeeImposee;
            // The side is set before InitValues, because the lookup there matches earlier actions
            // on CoteApplication.
            CoteApplication = EnumCoteParoi.Gauche;
            // Starts with an empty list so the getter never returns null before InitValues runs.
            PointsPressionImposees = [];
            InitValues();
        }

        /// <summary>
        /// Each point shifts its own level by refValue.
        /// </summary>
        public override void Transpose(double refValue)
        {
            foreach (PointPressionsImposees p in PointsPressionImposees)
            {
                p.Transpose(refValue);
            }
        }

        /// <summary>
        /// Resets all three flags to false, then copies the diagram of the latest matching earlier
        /// action. The flags themselves are not copied, so the copied points stay unused until a
        /// flag is set.
        /// </summary>
        public void InitValues()
        {
            IsPressionsReposImposees = false;
            IsButeeLimiteImposee = false;
            IsPousseeLimiteImposee = false;

            var listPhaseUsed = ActionHelper.GetActionsFromInitialPhaseToPhase(
                                            EnumActions.PousseeButeeImposee,
                                            ParentPhase, true, false, true);
            if (listPhaseUsed.Count > 0)
            {
                // Walks backwards so the last matching action in the returned list wins; the loop
                // stops at the first match.
                int indexAction = listPhaseUsed.Count - 1;
                bool actionFound = false;
                while (indexAction >= 0 && !actionFound)
                {
                    ActionPousseeButeeImposee imposedAction = (ActionPousseeButeeImposee)listPhaseUsed[indexAction];
                    // The action itself is skipped through the Identifiant comparison, since it
                    // may appear in the returned list.
                    if (imposedAction.CoteApplication == this.CoteApplication && imposedAction.Identifiant != this.Identifiant)
                    {
                        actionFound = true;
                        PointsPressionImposees = new List<PointPressionsImposees>();
                        foreach (PointPressionsImposees p in imposedAction.PointsPressionImposees)
                        {
                            // Builds new point objects from the earlier values, so later edits
                            // here do not alter the earlier action's points.
                            PointsPressionImposees.Add(new PointPressionsImposees(p.Niveau.Value, p.PousseeLimiteImposee.Value, p.ButeeLimiteImposee.Value, p.PressionReposImposee.Value));
                        }
                    }
                    indexAction--;
                }
            }
        }

        /// <summary>
        /// The return value is the local result: the point count and each point's own check. The
        /// two-point and duplicate-side messages are recorded in ErrorMessages through AddError.
        /// </summary>
        public override bool CheckIntegrity()
        {
            bool result = true;
            ErrorMessages.Clear();
            if (IsPousseeLimiteImposee || IsPressionsReposImposees || IsButeeLimiteImposee)
            {
                // With &&, once result is false the remaining point.CheckIntegrity calls are
                // skipped, so those points add no messages of their own.
                result = result && PointsPressionImposees.Count > 0;

                // Numbers follow the iteration order, which the getter has just sorted.
                int numero = 0;
                foreach (PointPressionsImposees point in PointsPressionImposees)
                {
                    numero++;
                    point.Numero = numero;
                    result = result && point.CheckIntegrity(this);
                }

                // A diagram needs at least two points; with zero points both this message and the
                // false result apply.
                if (PointsPressionImposees.Count < 2)
                    AddError(null, "CommonErrors.DeuxPointsMini");
            }

            // On compte le nbre d'action pour cette phase, si il y a plus d'1 action, on ajoute une erreur
            if (ActionHelper.ExisteAction(ParentPhase, EnumActions.PousseeButeeImposee, CoteApplication, this))
            {
                // ExisteAction is given this action, so another PousseeButeeImposee action on the
                // same side in this phase is reported.
                AddError(null, "CommonErrors.CoteApplicationNonDisponible");
            }

            return result;
        }

        /// <summary>
        /// The unit label is taken from a fresh point's p0 data and shown for all three columns, so
        /// the three columns are assumed to share one unit.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> StringToPrint = new List<string>();

            PointPressionsImposees ptRef = new PointPressionsImposees();
            string unit = string.Format("[{0}]", ProgramDataTypes.Instance.GetUnitLabel(ptRef.PressionReposImposee.DataTypeName, UnitConverter.ActiveUnitSystem, ptRef.PressionReposImposee.IsPerLinearUnitData));

            StringToPrint.Add(string.Format("{0} {1}"
                   , Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}", GetType().Name.ToString())]
                   , Project.Localizer[string.Format(@"KreaPrintSynthPhas.Action.{0}", CoteApplication)]
                   ));

            // Each pressure kind prints one line. The unit appears only when that kind is imposed,
            // and the value is the localized "Imposee" or "Automatique" word.
            StringToPrint.Add(string.Format("\t{0} {1} {2} = {3}",
                Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.PressionRepos", GetType().Name.ToString())],
                Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.p0", GetType().Name.ToString())],
                (IsPressionsReposImposees? unit : ""),
                Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), IsPressionsReposImposees ? "Imposee" : "Automatique")]));
            StringToPrint.Add(string.Format("\t{0} {1} {2} = {3}",
               Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.ButeeLimite", GetType().Name.ToString())],
               Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.pb", GetType().Name.ToString())],
               (IsButeeLimiteImposee ? unit : ""),
               Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), IsButeeLimiteImposee ? "Imposee" : "Automatique")]));
            // Ends with a newline to separate the summary from the point rows.
            StringToPrint.Add(string.Format("\t{0} {1} {2} = {3}\n",
               Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.PousseeLimite", GetType().Name.ToString())],
               Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.pa", GetType().Name.ToString())],
               (IsPousseeLimiteImposee ? unit : ""),
               Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), IsPousseeLimiteImposee ? "Imposee" : "Automatique")]));

            // Point rows are printed only if at least one kind is imposed; each row shows the
            // level and then only the imposed columns.
            if (IsPressionsReposImposees || IsButeeLimiteImposee || IsPousseeLimiteImposee)
            {
                foreach (PointPressionsImposees point in PointsPressionImposees)
                {
                    StringToPrint.Add(string.Format("{0}{1}{2}{3}{4}{5}{6}{7}",
                        Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.z", GetType().Name.ToString())],
                        point.Niveau.DisplayUnitAndValue,
                        (IsPressionsReposImposees? "\t" + Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.p0", GetType().Name.ToString())] : ""),
                        (IsPressionsReposImposees ? " = " + point.PressionReposImposee.DisplayValue : ""),
                        (IsButeeLimiteImposee? "\t" + Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.pb", GetType().Name.ToString())] : ""),
                        (IsButeeLimiteImposee? " = " + point.ButeeLimiteImposee.DisplayValue : ""),
                        (IsPousseeLimiteImposee? "\t" + Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.pa", GetType().Name.ToString())] : ""),
                        (IsPousseeLimiteImposee ? " = " + point.PousseeLimiteImposee.DisplayValue : "")
                        ));
                }
            }
            return StringToPrint;
        }

        /// <summary>
        /// Nothing is read from the data line; the diagram is filled through the constructor,
        /// InitValues or ImportDiagramFromString.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        { }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Each non-blank line must be "Z&lt;TAB&gt;value" in invariant culture, for example
        /// "3.5\t12" gives level 3.5 and 12 in the toImport column. Returns the number of points
        /// dropped because their level is off the wall. A parse failure throws a FormatException
        /// without the original exception.
        /// </summary>
        public int ImportDiagramFromString(List<string> listData, PointPressionsImposees.EnumDataPBImposee toImport)
        {
            int ignoredPoint = 0;
            List<Tuple<double, double>> listTupples;

            try
            {
                // ToList forces the lazy Select to run inside the try, so parse errors and a
                // missing tab, which raises an index error, are caught and turned into
                // FormatException.
                listTupples = listData
                    .Select(s =>
                    {
                        if (String.IsNullOrEmpty(s.Trim()))
                            return null;
                        var pointInfo = s.Split('\t').ToList();
                        double Y = Double.Parse(pointInfo[0], System.Globalization.CultureInfo.InvariantCulture);
                        double X = Double.Parse(pointInfo[1], System.Globalization.CultureInfo.InvariantCulture);
                        return new Tuple<double, double>(Y, X); // Y = Z, X = contrainte pB ou pa
                    })
                    .ToList();
            }
            catch
            {
                throw new FormatException();
            }
            listTupples.RemoveAll(n => n == null);

            // Si la liste est vide ou ne contient qu'un seul point Z null on ajoute sans faire de verification d'insertion
            if (PointsPressionImposees.Count == 0 || (PointsPressionImposees.Count == 1 && PointsPressionImposees[0].Niveau.IsVoid))
            {
                // Clear removes a lone placeholder point with no level, so that the imported
                // points replace it.
                PointsPressionImposees.Clear();
                listTupples.ForEach(tupple =>
                {

                    var pointToImport = GetPointFromTupple(tupple, toImport);
                    // Si le point est à l'écran, on l'insert
                    if (ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(pointToImport.Niveau, ParentPhase.IndexInOrderedPhaseList))
                    {
                        // This number is provisional; the next read of the list re-sorts it and
                        // renumbers it.
                        pointToImport.Numero = PointsPressionImposees.Count + 1;
                        PointsPressionImposees.Add(pointToImport);
                    }
                    else
                        ignoredPoint++;

                });
            }
            else
            {

                // The cursor only moves forward across all imported lines, so each line is
                // compared from where the previous one stopped.
                int indicePointExistant = 0;
                foreach (Tuple<double, double> tupple in listTupples)
                {
                    PointPressionsImposees pointToImport = GetPointFromTupple(tupple, toImport);
                    // Si le point est à l'écran, on l'insert
                    if (ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(pointToImport.Niveau, ParentPhase.IndexInOrderedPhaseList))
                    {
                        // Passes over existing points that the new point lies below, and stops at
                        // the first point it is not below.
                        while (indicePointExistant < PointsPressionImposees.Count && SoilHelper.Point1EstEnDessousDePoint2(pointToImport.Niveau, PointsPressionImposees[indicePointExistant].Niveau, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                            indicePointExistant++;

                        // When the cursor is past the end, the point goes at the end of the list.
                        if (indicePointExistant < PointsPressionImposees.Count)
                        { // Le point de niveau inférieur existe, on insert le point au milieu de liste
                            // A point at the same level as an existing one is merged into it
                            // rather than added.
                            if (pointToImport.Niveau.IsSameValue(PointsPressionImposees[indicePointExistant].Niveau))
                            {// le point existe mais on doit insérer la pression, MAJ du point existant hors propagation à l'indice point existant
                                // Only the imported column is overwritten, so the point's other
                                // pressures are kept; the cursor then moves past that point.
                                PointsPressionImposees[indicePointExistant].GetData(toImport).Value = pointToImport.GetData(toImport).Value;
                                indicePointExistant++;
                            }
                            else // On insert le point à l'indice pointExistant (avant l'element de la liste à cet indice)
                                PointsPressionImposees.Insert(indicePointExistant, pointToImport);
                        }
                        else // sinon on ajoute le point
                            PointsPressionImposees.Add(pointToImport);
                    }   // Si il est en dehors de l'écran, on le supprime (on ne le répercute pas à l'étape)
                    else
                        ignoredPoint++;
                }

            }
            return ignoredPoint;
        }
        /// <summary>
        /// Builds a point at level Item1, voids every imposed column, then writes Item2 into the
        /// chosen column. For example, with pa and pb imposed, importing "2\t30" into pb gives
        /// level 2, pb 30 and pa void.
        /// </summary>
        private PointPressionsImposees GetPointFromTupple(Tuple<double, double> tupple, PointPressionsImposees.EnumDataPBImposee imposedDataColumn)
        {
            PointPressionsImposees pointToImport = new PointPressionsImposees();
            pointToImport.Niveau.Value = tupple.Item1;
            if (IsButeeLimiteImposee)
                pointToImport.ButeeLimiteImposee.IsVoid = true;
            if (IsPousseeLimiteImposee)
                pointToImport.PousseeLimiteImposee.IsVoid = true;
            if (IsPressionsReposImposees)
                pointToImport.PressionReposImposee.IsVoid = true;
            pointToImport.GetData(imposedDataColumn).Value = tupple.Item2; // Y = Z, X = pressions selon column imposee
            return pointToImport;
        }
    }
}
