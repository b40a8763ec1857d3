using System;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviFen.Meshers;

/// <summary>
/// Paramètres anisotropes pour une plaque ou une structure.
/// Cette classe regroupe les propriétés nécessaires au calcul des matrices de rigidité
/// anisotropes, que ce soit pour une plaque ou une structure.
/// </summary>
public class AnisotropieParameters
{
    /// <summary>
    /// EA horizontal (plaque: Module d'Young horizontal ×épaisseur, structure: rigidité axiale horizontale).
    /// </summary>
    public double EA_h
    {
        get; set;
    }

    /// <summary>
    /// EA vertical (plaque: Module d'Young vertical ×épaisseur, structure: rigidité axiale verticale).
    /// </summary>
    public double EA_v
    {
        get; set;
    }

    /// <summary>
    /// Coefficient de Poisson v_vh.
    /// </summary>
    public double Nu_vh
    {
        get; set;
    }

    /// <summary>
    /// Module de cisaillement plan G_vh (plaque: module de cisaillement plan, structure: rigidité de cisaillement).
    /// </summary>
    public double GA_vh
    {
        get;
        set;
    }

    /// <summary>
    /// Rigidité à la flexion horizontale (EI_h).
    /// </summary>
    public double EI_h
    {
        get;
        set;
    }

    /// <summary>
    /// Rigidité à la flexion verticale (EI_v).
    /// </summary>
    public double EI_v
    {
        get;
        set;
    }

    /// <summary>
    /// Rigidité à la torsion (GI).
    /// </summary>
    public double GI_vh
    {
        get;
        set;
    }

    /// <summary>
    /// Si <c>true</c>, applique la dilatation thermique via le coefficient Alpha_h.
    /// </summary>
    public bool UseThermal
    {
        get; set;
    }

    /// <summary>
    /// Coefficient de dilatation thermique horizontal (α_h).
    /// </summary>
    public double? Alpha_h
    {
        get; set;
    }

    /// <summary>
    /// Coefficient de dilatation thermique vertical (α_v).
    /// </summary>
    public double? Alpha_v
    {
        get; set;
    }
}

/// <summary>
/// Classe contenant les résultats de calcul de matrice de rigidité anisotrope.
/// </summary>
public class StructureResults
{
    /// <summary>
    /// Rigidité axiale horizontale (Bx).
    /// </summary>
    public double Bx
    {
        get; set;
    }

    /// <summary>
    /// Rigidité axiale verticale (By).
    /// </summary>
    public double By
    {
        get; set;
    }

    /// <summary>
    /// Coefficient de couplage entre les rigidités axiales (B1).
    /// </summary>
    public double B1
    {
        get; set;
    }

    /// <summary>
    /// Rigidité de cisaillement plan (Bxy).
    /// </summary>
    public double Bxy
    {
        get; set;
    }

    /// <summary>
    /// Rigidité à la flexion horizontale (Dx).
    /// </summary>
    public double Dx
    {
        get; set;
    }

    /// <summary>
    /// Rigidité à la flexion verticale (Dy).
    /// </summary>
    public double Dy
    {
        get; set;
    }

    /// <summary>
    /// Coefficient de couplage entre les rigidités à la flexion (D1).
    /// </summary>
    public double D1
    {
        get; set;
    }

    /// <summary>
    /// Rigidité à la torsion (Dxy).
    /// </summary>
    public double Dxy
    {
        get; set;
    }

    /// <summary>
    /// Coefficient de dilatation thermique horizontal (α_h).
    /// </summary>
    public double AlphaX
    {
        get; set;
    }

    /// <summary>
    /// Coefficient de dilatation thermique vertical (α_v).
    /// </summary>
    public double AlphaY
    {
        get; set;
    }
}

/// <summary>
/// Helper unifié pour calculer les matrices de rigidité anisotropes
/// (Structure anisotrope, Plaque anisotrope, ou isotrope en fallback).
/// </summary>
public static class StructureAnisotropicHelper
{
    /// <summary>
    /// Seuil en dessous duquel une valeur/déterminant est considéré(e) comme nul pour éviter
    /// les divisions extrêmes ou instables.
    /// </summary>
    private const double EPS = 1e-12;

    /// <summary>
    /// Gestion du nombre de chiffres apres la virgule des doubles.
    /// </summary>
    public static int STRUCTURE_DIGIT = 10;

    /// <summary>
    /// NOTE: Méthode privée, en dehors de l'API publique.
    /// <para>
    /// Arrondit une valeur avec le nombre de chiffres après la virgule paramétré via
    /// <see cref="StructureAnisotropicHelper.STRUCTURE_DIGIT"/>.
    /// </para>
    /// <para>
    /// Utilisée uniquement pour harmoniser la sortie numérique des calculs de matrices de rigidité.
    /// </para>
    /// </summary>
    /// <param name="v">Valeur à arrondir.</param>
    /// <returns>Valeur arrondie.</returns>
    private static double R(double v) => Math.Round(v, STRUCTURE_DIGIT);

    /// <summary>
    /// Calcul principal unifié des matrices de rigidité anisotropes.
    /// Décide automatiquement du mode à utiliser en fonction des paramètres fournis :
    /// <list type="bullet">
    /// <item><description>UsePlateFormula = true : Formule plaque classique</description></item>
    /// <item><description>Anisotrope (si IsAnisotropic = true)</description></item>
    /// <item><description>Isotrope (EA, EI, CoefficientPoisson)</description></item>
    /// </list>
    /// </summary>
    /// <param name="p">Paramètres de calcul, non nuls.</param>
    /// <returns>Les matrices de rigidité calculées.</returns>
    public static AnisotropicResults ComputeAnisotropic(AnisotropicParameters p)
    {
        // Garde-fou : éviter les NullReferenceException dans l'appelant.
        if (p == null)
        {
            throw new ArgumentNullException(nameof(p));
        }

        // Priorité 1 : Formule plaque classique si demandée
        if (p.UsePlateFormula)
        {
            // UsePlateFormula is tested first, so it wins even when IsAnisotropic is true. In that
            // case the anisotropic fields are ignored.
            return ComputePlateInternal(p);
        }

        // Déterminer le mode de calcul selon les paramètres fournis
        if (!p.IsAnisotropic)
        {
            // Mode isotrope : utilisé si IsAnisotropic = false
            return ComputeIsotropicInternal(p);
        }

        // Mode anisotrope
        return ComputeAnisotropicInternal(p);
    }

    /// <summary>
    /// Construit un résultat nul en mode isotrope.
    /// </summary>
    /// <param name="p">Paramètres.</param>
    /// <returns>Structure remplie de zéros, avec coefficients thermiques éventuels.</returns>
    private static AnisotropicResults ZeroIso(AnisotropicParameters p) => new()
    {
        // Mirroring éléments principaux à zéro
        Bx = 0.0,
        By = 0.0,
        B1 = 0.0,
        Bxy = 0.0,
        Dx = 0.0,
        Dy = 0.0,
        D1 = 0.0,
        Dxy = 0.0,

        // Coefficients thermiques propagés si activés
        AlphaX = p.UseThermal && p.AlphaIso.HasValue ? p.AlphaIso.Value : 0.0,
        AlphaY = p.UseThermal && p.AlphaIso.HasValue ? p.AlphaIso.Value : 0.0,
    };

    /// <summary>
    /// Construit un résultat nul en mode anisotrope.
    /// </summary>
    /// <param name="p">Paramètres.</param>
    /// <returns>Structure remplie de zéros, avec coefficients thermiques éventuels.</returns>
    private static AnisotropicResults ZeroAniso(AnisotropicParameters p) => new()
    {
        // Mirroring éléments principaux à zéro
        Bx = 0.0,
        By = 0.0,
        B1 = 0.0,
        Bxy = 0.0,
        Dx = 0.0,
        Dy = 0.0,
        D1 = 0.0,
        Dxy = 0.0,

        // Coefficients thermiques propagés si activés
        AlphaX = p.UseThermal && p.Alpha_h.HasValue ? p.Alpha_h.Value : 0.0,
        AlphaY = p.UseThermal && p.Alpha_v.HasValue ? p.Alpha_v.Value : 0.0,
    };

    /// <summary>
    /// Calcule les rigidités isotropes de structure à partir de paramètres isotropes.
    /// <para>
    /// Si la saisie n'est pas valide, retourne un résultat avec tous les éléments mécaniques à zéro mais
    /// conserve les coefficients thermiques saisis s'ils sont activés.
    /// </para>
    /// </summary>
    /// <param name="p">Paramètres isotropes de calcul.</param>
    /// <returns>Les rigidités calculées ou un résultat avec des zéros.</returns>
    private static AnisotropicResults ComputeIsotropicInternal(AnisotropicParameters p)
    {
        // Worked example: EA = 1000, ν = 0.2 gives det = 0.96, Bx = By = 1041.6666666667, B1 =
        // 208.3333333333 and Bxy = 1000/2.4 = 416.6666666667.
        double EA = p.EA;      // Module d'Young ou rigidité
        double EI = p.EI;      // Rigidité à la flexion
        double nu = p.CoefficientPoisson;  // Coefficient de Poisson
        double nu2 = nu * nu;

        // Cas entrée nulle/invalide
        if (EA <= 0.0 || EI <= 0.0)
        {
            // Any non-positive EA or EI zeroes all eight stiffnesses. The thermal coefficients are
            // still returned.
            return ZeroIso(p);
        }

        // Déterminant pour mode isotrope : det = 1 - ν²
        double det = 1.0 - nu2;
        // ν = ±1 makes det zero, so this check also keeps ν = -1 away from the 2(1 + ν)
        // denominators of Bxy and Dxy. A NaN ν is caught here through det.
        if (Math.Abs(det) < EPS || double.IsNaN(det) || double.IsInfinity(det))
        {
            return ZeroIso(p);
        }

        // Calcul des rigidités isotropes
        double bx = EA / det;              // Bx = EA/(1-ν²)
        double by = EA / det;              // By = EA/(1-ν²)
        double b1 = nu * EA / det;        // B1 = v*EA/(1-v²)
        // Shear uses the isotropic relation G = E/(2(1 + ν)), applied to EA rather than to E.
        double bxy = EA / (2.0 * (1 + nu)); // Bxy = EA/(2(1+ν))

        double dx = EI / det;               // Idem pour flexion...
        double dy = EI / det;
        double d1 = nu * EI / det;
        double dxy = EI / (2.0 * (1 + nu)); // Dxy = EI/(2(1+ν))

        // Every stiffness goes through R, which rounds to STRUCTURE_DIGIT places with Math.Round's
        // default midpoint-to-even rule. STRUCTURE_DIGIT is a shared mutable static, and
        // Math.Round throws ArgumentOutOfRangeException for a digit count outside 0 to 15.
        AnisotropicResults r = new()
        {
            // Arrondi pour homogénéisation avec l'app C++
            Bx = R(bx),
            By = R(by),
            B1 = R(b1),
            Bxy = R(bxy),
            Dx = R(dx),
            Dy = R(dy),
            D1 = R(d1),
            Dxy = R(dxy),

            // Coefficients thermiques optionnels
            AlphaX = p.UseThermal && p.AlphaIso.HasValue ? p.AlphaIso.Value : 0.0,
            AlphaY = p.UseThermal && p.AlphaIso.HasValue ? p.AlphaIso.Value : 0.0,
        };

        return r;
    }

    /// <summary>
    /// Calcule les rigidités anisotropes de structure à partir de paramètres anisotropes.
    /// <para>
    /// Si la saisie n'est pas totalement disponible ou invalide, retourne un résultat avec tous les éléments mécaniques à zéro mais
    /// conserve les coefficients thermiques saisis s'ils sont activés.
    /// </para>
    /// </summary>
    /// <param name="p">Paramètres anisotropes de calcul.</param>
    /// <returns>Les rigidités calculées ou un résultat avec des zéros.</returns>
    private static AnisotropicResults ComputeAnisotropicInternal(AnisotropicParameters p)
    {
        // Validation des paramètres d'entrée plus précise en mode anisotrope
        if (p.EA_v <= 0.0 || p.EI_v <= 0.0 || p.EA_h <= 0.0 || p.EI_h <= 0.0)
        {
            // All four axial and bending stiffnesses must be positive. The checks on EA_v and EI_v
            // also keep the ratio divisions below finite.
            return ZeroAniso(p);
        }

        // Calcul de la rigidité axiale selon la direction X (équivalent EA horizontal)
        double det;              // déterminant
        double bx, by, b1, bxy;  // B X Y 1
        double dx, dy, d1, dxy;  // D X Y 1
        // Worked example: EA_h = 2000, EA_v = 1000, ν_vh = 0.5 gives det = 1 - 0.25 × 2 = 0.5, so
        // Bx = 4000, By = 2000 and B1 = 2000.
        det = 1 - (p.Nu_vh * p.Nu_vh * (p.EA_h / p.EA_v));
        if (Math.Abs(det) < EPS || double.IsNaN(det) || double.IsInfinity(det))
        {
            return ZeroAniso(p);
        }

        bx = p.EA_h / det;
        by = p.EA_v / det;
        b1 = p.Nu_vh * p.EA_h / det;
        // Shear and torsion stiffnesses pass through unchanged and are not validated, so a zero or
        // negative GA_vh or GI_vh reaches the result as is.
        bxy = p.GA_vh;

        // Calcul de la rigidité à la flexion selon la direction X (équivalent EI horizontal)
        det = 1 - (p.Nu_vh * p.Nu_vh * (p.EI_h / p.EI_v));
        if (Math.Abs(det) < EPS || double.IsNaN(det) || double.IsInfinity(det))
        {
            // A failure on the bending determinant also discards the membrane terms already
            // computed: the result is all or nothing.
            return ZeroAniso(p);
        }

        dx = p.EI_h / det;
        dy = p.EI_v / det;
        d1 = p.Nu_vh * p.EI_h / det;
        dxy = p.GI_vh;

        // Construction du résultat avec arrondi
        AnisotropicResults r = new()
        {
            Bx = R(bx),
            By = R(by),
            B1 = R(b1),
            Bxy = R(bxy),
            Dx = R(dx),
            Dy = R(dy),
            D1 = R(d1),
            Dxy = R(dxy),

            // Coefficients thermiques optionnels
            AlphaX = p.UseThermal && p.Alpha_h.HasValue ? p.Alpha_h.Value : 0.0,
            AlphaY = p.UseThermal && p.Alpha_v.HasValue ? p.Alpha_v.Value : 0.0,
        };
        return r;
    }

    /// <summary>
    /// Calcule les matrices d'une plaque avec la formule classique.
    /// <para>
    /// Cette méthode utilise la formule plaque classique qui calcule la rigidité en flexion
    /// en fonction de l'épaisseur : D = E*h³/(12(1-v²)).
    /// </para>
    /// </summary>
    /// <param name="p">Paramètres de calcul avec formule plaque active.</param>
    /// <returns>Matrices calculées selon la formule plaque classique.</returns>
    private static AnisotropicResults ComputePlateInternal(AnisotropicParameters p)
    {
        // Validation des paramètres d'entrée
        double youngModulus = p.ModuleYoung;   // Module d'Young
        double epaisseur = p.Epaisseur;        // Épaisseur de la plaque
        double nu = p.CoefficientPoisson;   // Coefficient de Poisson
        double nu2 = nu * nu;

        // Cas entrée nulle/invalide
        if (youngModulus <= 0.0 || epaisseur <= 0.0)
        {
            // This uses ZeroIso, so the plate path takes its thermal coefficient from AlphaIso,
            // never from Alpha_h or Alpha_v.
            return ZeroIso(p);
        }

        // Déterminant pour mode isotrope : det = 1 - ν²
        double det = 1.0 - nu2;
        if (Math.Abs(det) < EPS || double.IsNaN(det) || double.IsInfinity(det))
        {
            return ZeroIso(p);
        }

        // Step 1 : Calcul des rigidités selon formules plaque classique
        // Membrane : utilisation EA (axiale)
        double ea = youngModulus * epaisseur;      // EA  = E * h
        // Worked example: E = 30000, h = 0.5, ν = 0.2 gives ea = 15000, ei = 3750, Dx = 3750/(12 ×
        // 0.96) = 325.5208333333 and Dxy = 3750/(24 × 1.2) = 130.2083333333.
        double ei = youngModulus * epaisseur * epaisseur * epaisseur; // E * h³ (division par 12 appliquée ensuite)

        // Calcul des rigidités isotropes classiques
        double bx = ea / det;              // Bx = EA/(1-v²)
        double by = ea / det;              // By = EA/(1-v²)
        double b1 = nu * ea / det;        // B1 = v*EA/(1-v²)
        double bxy = ea / (2.0 * (1 + nu)); // Bxy = EA/(2(1+v))

        double dx = ei / (12.0 * det);               // Dx = Dy = Idem flexion...
        double dy = ei / (12.0 * det);
        double d1 = nu * ei / (12.0 * det);
        // E·h³/(24(1 + ν)) equals (1 - ν)/2 times Dx, because 1 - ν² = (1 - ν)(1 + ν).
        double dxy = ei / (24.0 * (1 + nu)); // Dxy = EI/(24(1+v))

        AnisotropicResults r = new()
        {
            // Arrondi pour homogénéisation avec l'app C++
            Bx = R(bx),
            By = R(by),
            B1 = R(b1),
            Bxy = R(bxy),
            Dx = R(dx),
            Dy = R(dy),
            D1 = R(d1),
            Dxy = R(dxy),

            // Coefficients thermiques optionnels
            AlphaX = p.UseThermal && p.AlphaIso.HasValue ? p.AlphaIso.Value : 0.0,
            AlphaY = p.UseThermal && p.AlphaIso.HasValue ? p.AlphaIso.Value : 0.0,
        };
        return r;
    }
}
