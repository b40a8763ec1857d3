namespace QuaviFen.Assistants
{
    /// <summary>
    /// Base des assistants de calcul d'un paramètre
    /// </summary>
    public abstract class Assistant
    {
    }

    public class AssistantBalay
    {
    }

    public class AssistantSchmitt
    {
    }

    public class AssistantChadeisson
    {
    }

    public abstract class AssistantCoefficientPousseeButee : Assistant
    {
    }

    public class AssistantCoefficientPousseeTerresRepos : Assistant
    {
    }

    public class AssistantKayKpy
    {
    }

    public class AssistantTirant3d
    {
    }

    /// <summary>
    /// Lecture des tables de Kerisel et Absi
    /// </summary>
    public interface IKeriselAbsiReader
    {
    }
}

namespace QuaviFen.Assistants.Paroi
{
    public class AssistantParoi
    {
    }
}

namespace QuaviFen.DonneesInitiales
{
    /// <summary>
    /// Comportement d'un sol
    /// </summary>
    public enum EnumSoilBehavior
    {
        Drained,
        Undrained
    }
}
