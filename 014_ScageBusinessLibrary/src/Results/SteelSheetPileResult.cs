/*
 * Holds an initially empty list of section results that callers add to.
 */
using System.Collections.Generic;

namespace ScageBusinessLibrary.Results;

public class SteelSheetPileResult
{
    public List<SheetPileLoadsSectionResults> SheetPileLoadsSectionResults { get; } = [];
}
