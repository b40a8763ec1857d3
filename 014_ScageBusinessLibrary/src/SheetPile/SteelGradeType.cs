/*
 * Describes a steel grade type by its enum Type, an Order and a dictionary of Translations. The
 * equality comparer treats two types as equal when their Type matches, whatever their Order or
 * Translations.
 */
using System;
using System.Collections.Generic;

namespace ScageBusinessLibrary.SheetPile
{
    public class SteelGradeType : ISteelGradeType
    {
        public IDictionary<string, string> Translations { get; set; } = new Dictionary<string, string>();

        public SteelGradeType()
        {
        }

        /// <summary>
        /// The copy receives the same Translations dictionary object, so both share it.
        /// </summary>
        public ISteelGradeType CopyFrom()
        {
            return new SteelGradeType
            {
                Type = Type,
                Translations = Translations,
                Order = Order,
            };
        }


        public int Order { get; set; }
        public SteelGradeTypeEnum Type { get; set; }

        public override string ToString()
        {
            return Type.ToString();
        }
    }
    public class SteelGradeTypeEqualityComparer : IEqualityComparer<ISteelGradeType>
    {
        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise only Type is compared.
        /// </summary>
        public bool Equals(ISteelGradeType? x, ISteelGradeType? y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            if ((x == null) | (y == null))
            {
                return false;
            }
            if (x.Type == y.Type)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes on Type alone to agree with Equals; a null obj throws.
        /// </summary>
        public int GetHashCode(ISteelGradeType obj)
        {
            return obj.Type.GetHashCode();
        }
    }
}
