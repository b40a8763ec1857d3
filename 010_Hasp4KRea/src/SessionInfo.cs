using System.Linq;
using System.Xml.Linq;
using Hasp4KRea.Connectors;

namespace Hasp4Krea
{
    /// <summary>
    /// The key information of a logged-in session (the key-info XML of the dongle): key id and
    /// whether it is a software key.
    /// </summary>
    public class SessionInfo
    {
        public string HaspId { get; }
        public EnumKeyType KeyType { get; }

        public SessionInfo(string sessionInfo)
        {
            var keyspec = XDocument.Parse(sessionInfo).Element("hasp_info")?.Element("keyspec");
            KeyType = keyspec?.Element("keycaps")?.Descendants("haspsl").Any() == true ? EnumKeyType.SoftKey : EnumKeyType.Usb;
            HaspId = keyspec?.Element("hasp")?.Element("haspid")?.Value;
        }
    }
}
