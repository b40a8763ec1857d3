using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using QuaviFen;
using QuaviFen.Actions;
using QuaviFen.ConvertibleData;
using QuaviFen.Resultats;
using QuaviFen.Serialization;
using SydeNo.Compression;

namespace KreaV6Provider.Krea
{
    /// <summary>
    /// Lecture des enregistrements des résultats du moteur (archive de fichiers file.okNNN), en texte (code page 1252,
    /// nombres séparés par des blancs) ou en binaire (little-endian).
    ///
    /// Formes binaires lues ici (le moteur les écrit ainsi) :
    /// - ok011 : en-tête de 4 octets par écran, puis un bloc par phase et par écran :
    ///   int16 écran, int16 phase, int32 nombre de lignes, puis pour chaque ligne les 21 valeurs du constructeur de
    ///   LigneResultatsELS en double (les deux états de sol compris) ;
    /// - ok013 : un bloc par phase et par écran : int16 phase, int16 écran, int16 convergence (1 convergé),
    ///   int16 nombre d'itérations, puis les 6 valeurs de butée dans l'ordre du texte (colonnes 2 à 7) ;
    /// - ok015 / ok065 : un bloc par phase : int16 phase, int16 nombre d'ancrages, puis par ancrage int16 code du
    ///   type (1 tirant, 2 buton, 3 lierne, 4 liaison, 5 encastrement, 6 appui surfacique, 7 dalle), int16 rang
    ///   dans ce type (à partir de 1), double effort, double moment ;
    /// - ok061 / ok071 / ok081 : un bloc par phase et par écran : int16 phase, int16 écran, int16 n, n doubles ;
    /// - ok062 / ok072 / ok082 (tableaux ELU) : un bloc par phase et par écran : int16 phase, int16 écran,
    ///   int32 nombre de lignes, puis des lignes de 316 octets ;
    /// - ligne ELU de 316 octets (tableaux ELU et ok021) : int16 état du sol gauche, int16 état du sol droit,
    ///   39 doubles : les 20 valeurs ELS (ordre de ChampsELS), les 12 valeurs ELU (ordre de ChampsELU), le moment
    ///   MEL, 6 réservés ;
    /// - ligne de Kranz de 142 octets : int16 vérification satisfaite (1), 17 doubles, 4 octets réservés.
    /// Les colonnes texte sont celles du binaire précédées du numéro de phase et de l'écran.
    /// </summary>
    public static class K0Tools
    {
        private const int NbDoublesLigneELU = 39;

        /// <summary>
        /// Champs ELS d'une ligne, dans l'ordre des enregistrements
        /// </summary>
        private static readonly Func<LigneResultatsELS, Data>[] ChampsELS =
        {
            l => l.Niveau, l => l.Rotation, l => l.Deplacement, l => l.ValeurCaracteristiqueMomentFlechissant,
            l => l.ValeurCaracteristiqueEffortTranchant, l => l.ValeurCaracteristiquePressionHorizontaleGauche,
            l => l.ValeurCaracteristiquePressionHorizontaleDroite, l => l.ValeurCaracteristiquePressionEauGauche,
            l => l.ValeurCaracteristiquePressionEauDroite, l => l.ValeurCaracteristiquePressionVerticaleGauche,
            l => l.ValeurCaracteristiquePressionVerticaleDroite, l => l.ValeurCaracteristiquePousseeMobilisableGauche,
            l => l.ValeurCaracteristiquePousseeMobilisableDroite, l => l.ValeurCaracteristiqueButeeMobilisableGauche,
            l => l.ValeurCaracteristiqueButeeMobilisableDroite, l => l.ValeurCaracteristiquePressionDifferentielle,
            l => l.ValeurCaracteristiqueEffortDeVoute, l => l.ValeurCaracteristiqueEffortNormal,
            l => l.PressionInitialeTerresGauche, l => l.PressionInitialeTerresDroite
        };

        /// <summary>
        /// Champs ELU d'une ligne, dans l'ordre des enregistrements
        /// </summary>
        private static readonly Func<LigneResultatsELU, Data>[] ChampsELU =
        {
            l => l.ValeurCalculMomentFlechissant, l => l.ValeurCalculEffortTranchant, l => l.ValeurCalculPressionDifferentielle,
            l => l.ValeurCalculEffortDeVoute, l => l.ValeurCalculEffortNormal, l => l.PressionVerticaleTerresCotePoussee,
            l => l.PressionVerticaleTerresCoteButee, l => l.EffortVerticalTirants, l => l.EffortVerticalForcesLineaires,
            l => l.V_Miss, l => l.MMiss, l => l.N_Miss
        };

        private static readonly char[] Separateurs = { ' ', '\t', ';' };

        #region Texte

        /// <summary>
        /// Ligne suivante en nombres ; ligne vide ou fin du flux : tableau vide. Les nombres sont au format invariant
        /// (une virgule décimale est acceptée) ; un mot qui n'est pas un nombre est ignoré.
        /// </summary>
        public static double[] GetNextArrayFromStreamReader(StreamReader sr)
        {
            string line = sr.ReadLine();
            if (string.IsNullOrWhiteSpace(line)) return new double[0];
            List<double> values = new List<double>();
            foreach (string word in line.Split(Separateurs, StringSplitOptions.RemoveEmptyEntries))
            {
                double value;
                if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                    || double.TryParse(word.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    values.Add(value);
                }
            }
            return values.ToArray();
        }

        /// <summary>
        /// Passe n lignes
        /// </summary>
        public static void SkipLineOnStreamReader(StreamReader sr, int nbLignes)
        {
            for (int i = 0; i < nbLignes && !sr.EndOfStream; i++) sr.ReadLine();
        }

        /// <summary>
        /// Butées d'une ligne ok013 (colonnes 2 à 7), puis côté de la butée
        /// </summary>
        public static void Setok013LineToResultat(double[] tab, ResultatsELS resultats)
        {
            SetButees(resultats, tab, 2);
        }

        /// <summary>
        /// Butées ELU d'une ligne ok023 (colonnes 2 à 7, ordre de ok013), puis côté de la butée
        /// </summary>
        public static void Setok023LineToResultat(double[] tab, ResultatsELU resultats)
        {
            SetButees(resultats, tab, 2);
        }

        private static void SetButees(ResultatsELSBase resultats, double[] tab, int first)
        {
            resultats.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = tab[first];
            resultats.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = tab[first + 1];
            resultats.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = tab[first + 2];
            resultats.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = tab[first + 3];
            resultats.RapportButeesCaracteristiquesGauche.Value = tab[first + 4];
            resultats.RapportButeesCaracteristiquesDroite.Value = tab[first + 5];
            resultats.ActualiseCoteButee(null);
        }

        /// <summary>
        /// Effort d'ancrage d'une ligne ok015 / ok065 : colonne 0 phase, 1 code du type, 2 rang dans le type,
        /// 3 effort, 4 moment (s'il est écrit)
        /// </summary>
        public static Tuple<KReaAction, ResultatsEffortsAncrage> GetResultatAncrageFromok015Line(double[] ligne, ProjectAnchorData anchorData)
        {
            List<ActionDesactivable> liste = anchorData.GetListe(Convert.ToInt32(ligne[1]));
            int rang = Convert.ToInt32(ligne[2]);
            if (liste == null || rang < 1 || rang > liste.Count)
                throw new InvalidDataException($"Anchor {ligne[1]}/{rang} not found in the project");
            ResultatsEffortsAncrage efforts = new ResultatsEffortsAncrage();
            efforts.Effort.Value = ligne[3];
            if (ligne.Length > 4) efforts.Moment.Value = ligne[4];
            return new Tuple<KReaAction, ResultatsEffortsAncrage>(liste[rang - 1], efforts);
        }

        /// <summary>
        /// Ligne ok021 : colonnes 0 à 3 phase, écran, phase d'ancrage, hypothèse de poussée ; 4 et 5 états de sol ;
        /// puis les 39 valeurs d'une ligne ELU
        /// </summary>
        public static void Setok021LineToResultat(double[] tab, LigneResultatsELU ligne)
        {
            SetLigneELU(ligne, tab, 4);
        }

        /// <summary>
        /// Ligne d'un tableau ok062 : colonne 0 phase, 1 écran, puis états de sol et 39 valeurs
        /// </summary>
        public static LigneResultatsELU Getok062LineToResultat(double[] tab)
        {
            LigneResultatsELU ligne = new LigneResultatsELU();
            SetLigneELU(ligne, tab, 2);
            return ligne;
        }

        /// <summary>
        /// Ligne d'un tableau ok072 / ok082 (écran en console, méthode MEL), même forme que ok062
        /// </summary>
        public static LigneResultatsELU Getok0782LineToResultat(double[] tab)
        {
            LigneResultatsELU ligne = new LigneResultatsELUMEL();
            SetLigneELU(ligne, tab, 2);
            return ligne;
        }

        private static void SetLigneELU(LigneResultatsELU ligne, double[] tab, int first)
        {
            ligne.Phase = Convert.ToInt32(tab[0]);
            ligne.Ecran = Convert.ToInt32(tab[1]);
            if (first >= 4)
            {
                ligne.PhaseAncrage = Convert.ToInt32(tab[2]);
                ligne.HypothesePoussee = Convert.ToInt32(tab[3]);
            }
            ligne.EtatSolGauche = Convert.ToInt32(tab[first]);
            ligne.EtatSolDroite = Convert.ToInt32(tab[first + 1]);
            double[] valeurs = new double[NbDoublesLigneELU];
            Array.Copy(tab, first + 2, valeurs, 0, Math.Min(NbDoublesLigneELU, tab.Length - first - 2));
            SetValeursELU(ligne, valeurs);
        }

        private static void SetValeursELU(LigneResultatsELU ligne, double[] valeurs)
        {
            for (int i = 0; i < ChampsELS.Length; i++) ChampsELS[i](ligne).Value = valeurs[i];
            for (int i = 0; i < ChampsELU.Length; i++) ChampsELU[i](ligne).Value = valeurs[ChampsELS.Length + i];
            if (ligne is LigneResultatsELUMEL mel) mel.M_Miss.Value = valeurs[ChampsELS.Length + ChampsELU.Length];
        }

        /// <summary>
        /// Synthèse ELU MISS (ok061, deux lignes par phase et écran) : ligne 1 phase et écran, ligne 2 défense en butée
        /// justifiée (1) et résultante des efforts verticaux
        /// </summary>
        public static void Setok061LineToResultat(double[] infos, double[] result, ResultatsELUMISS resultats)
        {
            resultats.VerifDefButMISS.EstJustifie = result.Length > 0 && result[0] != 0;
            if (result.Length > 1) resultats.VerifBilanVertMISS.ResultanteEffortsVerticaux.Value = result[1];
        }

        /// <summary>
        /// Synthèse ELU MEL (ok071) : ligne 2 paramètres, ligne 3 défense en butée justifiée (1) et résultante des
        /// efforts verticaux, ligne 4 moments de la butée
        /// </summary>
        public static void Setok071LineToResultat(double[] inputs, double[] values, double[] moments, ResultatsELUMEL resultats)
        {
            resultats.VerifDefButMEL.EstJustifie = values.Length > 0 && values[0] != 0;
            if (values.Length > 1) resultats.VerifBilanVertMEL.ResultanteEffortsVerticaux.Value = values[1];
        }

        /// <summary>
        /// Méthode D de la méthode MEL (ok081) : ligne 3 méthode D réussie (1)
        /// </summary>
        public static void Setok081LineToResultat(double[] infos, double[] k0, double[] values, double[] infosFin, ResultatsELUMEL resultats)
        {
            resultats.VerifDefButMEL.MethodeDReussie = values.Length > 0 && values[0] != 0;
        }

        /// <summary>
        /// Ligne de Kranz (texte, au moins 22 colonnes) : 0 phase, 1 écran, 2 côté du massif (1 gauche),
        /// 3 vérification satisfaite (1), 4 à 20 valeurs
        /// </summary>
        public static void ChargeResultatsELUKRZ(LigneVerifBilanKranz ligne, double[] tab)
        {
            ligne.Phase = Convert.ToInt32(tab[0]);
            ligne.Ecran = Convert.ToInt32(tab[1]);
            ligne.Cote = tab[2] == 1 ? EnumCoteParoi.Gauche : EnumCoteParoi.Droite;
            ligne.IsOk = tab[3] != 0;
            ligne.Valeurs = tab.Skip(4).Take(17).ToArray();
        }

        #endregion

        #region Binaire

        /// <summary>
        /// Lignes ELS d'une phase et d'un écran (ok011). Les appelants laissent le lecteur au début du flux ou après
        /// leur sonde de l'en-tête et demandent des phases dans des ordres différents : le bloc est cherché depuis la fin
        /// de l'en-tête, et le lecteur reste après lui
        /// </summary>
        public static List<LigneResultatsELS> ReadBinaryPhaseok11(BinaryReader br, int phase, int ecran, bool isDouble)
        {
            br.BaseStream.Seek(isDouble ? 8 : 4, SeekOrigin.Begin);
            List<LigneResultatsELS> lignes = new List<LigneResultatsELS>();
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                int blocEcran = br.ReadInt16();
                int blocPhase = br.ReadInt16();
                int nbLignes = br.ReadInt32();
                if (blocEcran != ecran || blocPhase != phase)
                {
                    br.BaseStream.Seek((long)nbLignes * 21 * 8, SeekOrigin.Current);
                    continue;
                }
                for (int i = 0; i < nbLignes; i++)
                {
                    double[] v = new double[21];
                    for (int j = 0; j < 21; j++) v[j] = br.ReadDouble();
                    lignes.Add(new LigneResultatsELS(v[0], v[1], v[2], v[3], v[4], Convert.ToInt32(v[5]), Convert.ToInt32(v[6]),
                        v[7], v[8], v[9], v[10], v[11], v[12], v[13], v[14], v[15], v[16], v[17], v[18], v[19], v[20]));
                }
                return lignes;
            }
            return lignes;
        }

        /// <summary>
        /// Butées, convergence et itérations d'une phase et d'un écran (ok013), cherchées depuis le début du flux
        /// </summary>
        public static void ReadBinaryPhaseok13(BinaryReader br, ResultatsELS resultats, int phase, int ecran, bool isDouble)
        {
            br.BaseStream.Seek(0, SeekOrigin.Begin);
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                int blocPhase = br.ReadInt16();
                int blocEcran = br.ReadInt16();
                int converge = br.ReadInt16();
                int nbIterations = br.ReadInt16();
                double[] butees = new double[8];
                for (int i = 2; i < 8; i++) butees[i] = br.ReadDouble();
                if (blocPhase != phase || blocEcran != ecran) continue;
                resultats.AConverge = converge == 1;
                resultats.NbIterations = nbIterations;
                SetButees(resultats, butees, 2);
                return;
            }
        }

        /// <summary>
        /// Efforts d'ancrage d'une phase (ok015 en ELS, ok065 en ELU), cherchés depuis le début du flux et rangés dans
        /// l'écran de l'ancrage ; liaisons et dalles (codes 4 et 7) dans les deux écrans
        /// </summary>
        public static void ReadBinaryPhaseok1525(BinaryReader br, Project project, SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ecran1,
            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ecran2, int phase)
        {
            ProjectAnchorData anchorData = new ProjectAnchorData(project);
            br.BaseStream.Seek(0, SeekOrigin.Begin);
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                int blocPhase = br.ReadInt16();
                int nbAncrages = br.ReadInt16();
                List<double[]> lignes = new List<double[]>();
                for (int i = 0; i < nbAncrages; i++)
                {
                    double code = br.ReadInt16();
                    double rang = br.ReadInt16();
                    lignes.Add(new[] { blocPhase, code, rang, br.ReadDouble(), br.ReadDouble() });
                }
                if (blocPhase != phase) continue;
                foreach (double[] ligne in lignes)
                {
                    Tuple<KReaAction, ResultatsEffortsAncrage> result = GetResultatAncrageFromok015Line(ligne, anchorData);
                    int code = Convert.ToInt32(ligne[1]);
                    bool ecranDeux = result.Item1.ParentPhase?.ParentPhasage?.ParentDonneesProjet == project.DonneesProjet2 && project.DonneesProjet2 != null;
                    if (code == 4 || code == 7)
                    {
                        ecran1[result.Item1] = result.Item2;
                        if (ecran2 != null) ecran2[result.Item1] = result.Item2;
                    }
                    else if (ecranDeux && ecran2 != null)
                    {
                        ecran2[result.Item1] = result.Item2;
                    }
                    else
                    {
                        ecran1[result.Item1] = result.Item2;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Ligne ELU de 316 octets (ok021 et tableaux ELU) ; le numéro de ligne n'est pas utilisé
        /// </summary>
        public static void ReadBinaryLineToResultat(BinaryReader br, LigneResultatsELU ligne, int numeroLigne = -1)
        {
            ligne.EtatSolGauche = br.ReadInt16();
            ligne.EtatSolDroite = br.ReadInt16();
            double[] valeurs = new double[NbDoublesLigneELU];
            for (int i = 0; i < NbDoublesLigneELU; i++) valeurs[i] = br.ReadDouble();
            SetValeursELU(ligne, valeurs);
        }

        /// <summary>
        /// Ligne de Kranz de 142 octets ; le numéro de ligne n'est pas utilisé
        /// </summary>
        public static void ReadBinaryLineELUKRZ(BinaryReader br, LigneVerifBilanKranz ligne, int numeroLigne = -1)
        {
            ligne.IsOk = br.ReadInt16() != 0;
            ligne.Valeurs = new double[17];
            for (int i = 0; i < 17; i++) ligne.Valeurs[i] = br.ReadDouble();
            br.BaseStream.Seek(4, SeekOrigin.Current);
        }

        /// <summary>
        /// Bloc (int16 phase, int16 écran, int16 n, n doubles) de la phase et de l'écran demandés, cherché depuis le
        /// début du flux ; null si absent
        /// </summary>
        private static double[] ReadBloc(BinaryReader br, int ecran, int phase)
        {
            br.BaseStream.Seek(0, SeekOrigin.Begin);
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                int blocPhase = br.ReadInt16();
                int blocEcran = br.ReadInt16();
                int n = br.ReadInt16();
                double[] valeurs = new double[n];
                for (int i = 0; i < n; i++) valeurs[i] = br.ReadDouble();
                if (blocPhase == phase && blocEcran == ecran) return valeurs;
            }
            return null;
        }

        /// <summary>
        /// Synthèse ELU MISS d'une phase et d'un écran (ok061) ; rien pour un écran en console
        /// </summary>
        public static void ChargeResultatsELU_ChargeTableauxok061(BinaryReader br, Phase phase, ResultatsELU resultats, EnumCoteParoi coteButee, int ecran, int numPhase)
        {
            double[] valeurs = ReadBloc(br, ecran, numPhase);
            if (valeurs == null || phase.EcranConsole || !(resultats is ResultatsELUMISS miss)) return;
            miss.CoteButee = coteButee;
            Setok061LineToResultat(new double[] { numPhase, ecran }, valeurs, miss);
        }

        /// <summary>
        /// Synthèse ELU MEL d'une phase et d'un écran (ok071), pour un écran en console quand la méthode D n'a pas
        /// remplacé le calcul
        /// </summary>
        public static void ChargeResultatsELU_ChargeTableauxok071(BinaryReader br, Phase phase, ResultatsELU resultats, int ecran, int numPhase)
        {
            double[] valeurs = ReadBloc(br, ecran, numPhase);
            if (valeurs == null || !phase.EcranConsole || !(resultats is ResultatsELUMEL mel)) return;
            ActionCoefficientMEL amel = ActionHelper.GetActionMEL(phase);
            bool methodeD = amel != null && amel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD && mel.VerifDefButMEL.MethodeDReussie;
            if (methodeD) return;
            Setok071LineToResultat(new double[0], valeurs, new double[0], mel);
        }

        /// <summary>
        /// Méthode D d'une phase et d'un écran (ok081), pour un écran en console avec la méthode D
        /// </summary>
        public static void ChargeResultatsELU_ChargeTableauxok081(BinaryReader br, Phase phase, ResultatsELU resultats, int ecran, int numPhase)
        {
            double[] valeurs = ReadBloc(br, ecran, numPhase);
            if (valeurs == null || !phase.EcranConsole || !(resultats is ResultatsELUMEL mel)) return;
            ActionCoefficientMEL amel = ActionHelper.GetActionMEL(phase);
            if (amel == null || amel.CalculMEL != ActionCoefficientMEL.EnumCalculMEL.MethodeD) return;
            Setok081LineToResultat(new double[0], new double[0], valeurs, new double[0], mel);
        }

        /// <summary>
        /// Lignes ELU d'une phase et d'un écran, lues dans le tableau ELU de l'écran : ok062 hors console, ok072 en
        /// console, ok082 en console avec résultats SSIM ; quand la méthode D remplace le calcul, aucune ligne
        /// </summary>
        public static void ChargeBinaryResultatsELUPhase(ZipArchive zip, int numPhase, int numEcran, ResultatsELU resultats, bool ecranConsole, bool methodD, bool isDouble, bool melWithSsim)
        {
            resultats.LignesResultats.Clear();
            if (methodD) return;
            string entry = !ecranConsole ? "file.ok062" : (melWithSsim ? "file.ok082" : "file.ok072");
            ZipArchiveEntry zipEntry = zip.GetEntry(entry);
            if (zipEntry == null) throw new NoELUResultException();
            using (MemoryStream ms = zipEntry.OpenStream())
            using (BinaryReader br = new BinaryReader(ms))
            {
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    int blocPhase = br.ReadInt16();
                    int blocEcran = br.ReadInt16();
                    int nbLignes = br.ReadInt32();
                    if (blocPhase != numPhase || blocEcran != numEcran)
                    {
                        br.BaseStream.Seek((long)nbLignes * 316, SeekOrigin.Current);
                        continue;
                    }
                    for (int i = 0; i < nbLignes; i++)
                    {
                        LigneResultatsELU ligne = ecranConsole ? new LigneResultatsELUMEL() : new LigneResultatsELU();
                        ligne.Phase = numPhase;
                        ligne.Ecran = numEcran;
                        ReadBinaryLineToResultat(br, ligne, i);
                        resultats.LignesResultats.Add(ligne);
                    }
                    return;
                }
            }
        }

        #endregion
    }
}
