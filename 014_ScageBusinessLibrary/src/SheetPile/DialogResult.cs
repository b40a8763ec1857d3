/*
 * Answer to a yes, no or cancel prompt; Undefined is zero, the default.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum DialogResult { Undefined, Yes, No, Cancel }
