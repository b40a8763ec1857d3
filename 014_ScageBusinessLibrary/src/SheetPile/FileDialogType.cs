/*
 * Tells a file dialog whether to open or to save.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum FileDialogType { Open, Save }
