using Aladdin.HASP;

namespace Hasp4KRea.Connectors
{
    /// <summary>
    /// Builds the connector of a connection mode. The vendor code and the feature ids of each mode
    /// are not part of this source tree, so every connector carries an empty vendor code and the
    /// default feature: no login made with it can succeed.
    /// </summary>
    internal static class ConnectorFactory
    {
        public static IHasp4KreaConnector GetNewConnector(ModeConnexion modeConnexion, bool isEvaluation)
        {
            return new HaspConnector(HaspFeature.Default, HaspFeature.Default, string.Empty);
        }

        private class HaspConnector : IHasp4KreaConnector
        {
            public HaspConnector(HaspFeature mainProgramFeature, HaspFeature doubleRideauFeature, string vendorCode)
            {
                MainProgramFeature = mainProgramFeature;
                DoubleRideauFeature = doubleRideauFeature;
                MainProgramHaspObject = new Hasp(mainProgramFeature);
                DoubleRideauHaspObject = new Hasp(doubleRideauFeature);
                VendorCode = vendorCode;
            }

            public HaspFeature MainProgramFeature { get; }
            public HaspFeature DoubleRideauFeature { get; }
            public Hasp MainProgramHaspObject { get; }
            public Hasp DoubleRideauHaspObject { get; }
            public string VendorCode { get; }

            public string ReadMemory() => MainProgramHaspObject.ReadMemory(HaspFileId.ReadOnly);
        }
    }
}
