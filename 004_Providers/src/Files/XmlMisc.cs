/*
 * Provides attribute readers for XElement that fall back to a default when an attribute is absent,
 * plus a loader for the partial-factor table. The loader first refreshes a static table of default
 * factors and then reads each known situation. Every per-situation read depends on that table
 * having been set by the enclosing call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;
using static System.FormattableString;
using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.CalcParameters;
using UnitsNet;

namespace Providers.Files
{
    public static class XElementExtension
    {
        public static bool BoolAttributeValue(this XElement elem, string attribute, bool defaultValue = default)
        {
            var attr = elem.Attribute(attribute);
            if (attr != null)
            {
                // Convert.ToBoolean accepts "True" or "false" in any case; text such as "1" throws
                // FormatException.
                return (Convert.ToBoolean(attr.Value, CultureInfo.InvariantCulture));
            }

            return (defaultValue);
        }

        public static double DoubleAttributeValue(this XElement elem, string attribute, double defaultValue = double.NaN)
        {
            var attr = elem.Attribute(attribute);
            if (attr != null)
            {
                // An attribute that is present but empty or malformed throws instead of falling
                // back to the default.
                return (double.Parse(attr.Value, CultureInfo.InvariantCulture));
            }

            return (defaultValue);
        }

        public static int IntAttributeValue(this XElement elem, string attribute, int defaultValue = default)
        {
            var attr = elem.Attribute(attribute);
            if (attr != null)
            {
                return (int.Parse(attr.Value, CultureInfo.InvariantCulture));
            }

            return (defaultValue);
        }

        public static string StringAttributeValue(this XElement elem, string attribute, string defaultValue = "")
        {
            return (elem.Attribute(attribute)?.Value ?? defaultValue);
        }

        public static T EnumAttributeValue<T>(this XElement elem, string attribute, T defaultValue) where T : struct, IConvertible
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }

            var attrValue = elem.Attribute(attribute)?.Value;
            // A missing attribute gives null, TryParse fails and the default is returned. Matching
            // is case-sensitive, and a numeric string such as "3" is accepted even if no member
            // has that value.
            return (Enum.TryParse<T>(attrValue, out var result) ? result : defaultValue);
        }
    }

    internal static class XmlHelpers
    {
        /// <summary>
        /// Holds shared static state: the fallback factors for the read in progress, replaced on
        /// every ReadPartialFactors call.
        /// </summary>
        private static Dictionary<Enum, IPartialFactorSet>? _factorsDefaultValues;

        internal static void ReadPartialFactors(IDictionary<Enum, IPartialFactorSet> partialFactors, XElement fromItem)
        {
            // A fresh defaults dictionary is loaded on each call, before any pair is read, because
            // ReadPartialFactorsPair dereferences it.
            _factorsDefaultValues = PartialFactorsDefaultValuesProvider.GetNewDefaultValuesDictionnary();

            ReadPartialFactorsPair(partialFactors, EnumSlsSituation.Frequent, fromItem);
            ReadPartialFactorsPair(partialFactors, EnumSlsSituation.Permanent, fromItem);

            ReadPartialFactorsPair(partialFactors, EnumUlsSituation.Transient, fromItem);
            ReadPartialFactorsPair(partialFactors, EnumUlsSituation.Seismic, fromItem);
            ReadPartialFactorsPair(partialFactors, EnumUlsSituation.Accidental, fromItem);
        }

        private static void ReadPartialFactorsPair(IDictionary<Enum, IPartialFactorSet> partialFactors, Enum forEnum, XElement fromItem)
        {
            // The element is looked up by the enum member's name, matching what
            // WallMaterialSerializer writes.
            var xElements = fromItem.XPathSelectElement(forEnum.ToString());
            if (xElements == null)
            {
                return;
            }

            // An element that is present in the XML but has no matching key in the dictionary is
            // an error, not something to skip.
            if (!partialFactors.Keys.Contains(forEnum))
            {
                throw (new KeyNotFoundException(forEnum.ToString()));
            }

            // Missing attributes fall back to provider defaults, not to the current values. For
            // example, <Transient GammaC="1.5"/> sets GammaC to 1.5 and resets GammaS and AlphaE
            // to their defaults.
            partialFactors[forEnum].GammaC = xElements.DoubleAttributeValue("GammaC", _factorsDefaultValues![forEnum].GammaC);
            partialFactors[forEnum].GammaS = xElements.DoubleAttributeValue("GammaS", _factorsDefaultValues![forEnum].GammaS);
            partialFactors[forEnum].AlphaE = xElements.DoubleAttributeValue("AlphaE", _factorsDefaultValues![forEnum].AlphaE);
        }
    }
}
