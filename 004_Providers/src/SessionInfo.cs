/*
 * Parses HASP session XML into the key id, network key type, key kind and server location. The key
 * is a soft key when a haspsl element sits under keycaps, and USB otherwise. A port element with a
 * type child means local; a port without one gives a remote address; without a port, a
 * serveraddress element gives the remote address, and otherwise the key is local. Any parse or
 * lookup failure ends in the catch, which replaces HaspId with an error text.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using SydeNo.Licence;

namespace Providers
{
    public class SessionInfo : ISessionInfo
    {
        /// <summary>
        /// Id du hasp
        /// </summary>
        public string HaspId { get; private set; }

        /// <summary>
        /// Type du hasp
        /// </summary>
        public int NetHaspType { get; private set; }

        /// <summary>
        /// Local ou réseau
        /// </summary>
        public bool Local { get; private set; }

        /// <summary>
        /// Ip ou Host du serveur
        /// </summary>
        public string IpHost { get; private set; }

        /// <summary>
        /// Type de clef
        /// </summary>
        public EnumKeyType KeyType { get; private set; }

        public SessionInfo(string sessionInfo)
        {
            try
            {
                var xdoc = XDocument.Parse(sessionInfo);
                if (xdoc.Element("hasp_info").Element("keyspec").Element("keycaps").Descendants("haspsl").Any())
                    KeyType = EnumKeyType.SoftKey;
                else
                    KeyType = EnumKeyType.Usb;

                HaspId = xdoc.Element("hasp_info").Element("keyspec").Element("hasp").Element("haspid").Value;
                // Non-numeric text makes Convert.ToInt32 throw, which also lands in the catch.
                NetHaspType = Convert.ToInt32(xdoc.Element("hasp_info").Element("keyspec").Element("hasp").Element("nethasptype").Value);
                if (xdoc.Element("hasp_info").Element("keyspec").Descendants("port").Any())
                {
                    if (xdoc.Element("hasp_info").Element("keyspec").Element("port").Descendants("type").Any())
                    {
                        // A local key is reported with the loopback address.
                        IpHost = "127.0.0.1";
                        Local = true;
                    }
                    else
                    {
                        IpHost = xdoc.Element("hasp_info").Element("keyspec").Element("port").Element("address").Value;
                        Local = false;
                    }
                }
                else
                {
                    if (xdoc.Element("hasp_info").Element("keyspec").Descendants("serveraddress").Any())
                    {
                        IpHost = xdoc.Element("hasp_info").Element("keyspec").Element("serveraddress").Element("address").Value;
                        Local = false;
                    }
                    else
                    {
                        IpHost = "127.0.0.1";
                        Local = true;
                    }
                }
            }
            catch
            {
                // Properties assigned before the failure, such as KeyType or NetHaspType, keep
                // their values, and the others stay at their defaults.
                HaspId = "Session info error";
            }
        }
    }
}
