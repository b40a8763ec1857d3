/*
 * Classifies a footnote as warning, description or behavior text.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum FootNoteType { Warning, Description, Behavior }
