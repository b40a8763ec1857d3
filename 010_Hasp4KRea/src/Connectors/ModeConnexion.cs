/*
 * The five connection modes passed to ConnectorFactory.GetNewConnector to choose a connector.
 */
namespace Hasp4KRea.Connectors
{
    public enum ModeConnexion
    {
        Monoposte,
        Reseaux,
        AMRetain,
        KReaLDK,
        KReaStudent
    }
}
