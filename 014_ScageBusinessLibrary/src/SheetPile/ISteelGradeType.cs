/*
 * Grade family with sort order, a SteelGradeTypeEnum value and a string-to-string Translations
 * map.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.SheetPile;

namespace ScageBusinessLibrary.SheetPile;
public interface ISteelGradeType
{
    ISteelGradeType CopyFrom();
    int Order { get; set; }
    SteelGradeTypeEnum Type { get; set; }
    IDictionary<string, string> Translations { get; set; }
}
