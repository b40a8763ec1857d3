namespace ViewModels.Shared;

using System;
using System.Windows;
using System.Windows.Input;

/// <summary>
/// Interface du handle window.
/// </summary>
public interface IHandleWindow
{
    /// <summary>
    /// Title.
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// OkText.
    /// </summary>
    public string OkText { get; }

    /// <summary>
    /// OkEnabled.
    /// </summary>
    public bool OkEnabled { get; }

    /// <summary>
    /// YesText.
    /// </summary>
    public string YesText { get; }

    /// <summary>
    /// NoText.
    /// </summary>
    public string NoText { get; }

    /// <summary>
    /// CancelText.
    /// </summary>
    public string CancelText { get; }

    /// <summary>
    /// Width.
    /// </summary>
    public double Width { get; }

    /// <summary>
    /// MinWidth.
    /// </summary>
    public double MinWidth { get; }

    /// <summary>
    /// Height.
    /// </summary>
    public double Height { get; }

    /// <summary>
    /// MinHeight.
    /// </summary>
    public double MinHeight { get; }

    /// <summary>
    /// Is opened.
    /// </summary>
    bool IsOpened { get; set; }

    /// <summary>
    /// Load the window.
    /// </summary>
    /// <param name="window">Window.</param>
    void Load(Window window);

    /// <summary>
    /// Close command.
    /// </summary>
    ICommand CloseCommand { get; set; }

    /// <summary>
    /// Buttons type.
    /// </summary>
    MessageBoxButton? MessageBoxButton { get; }

    /// <summary>
    /// Gets or sets the close action callback.
    /// </summary>
    /// <value>
    /// The close action callback.
    /// </value>
    Action<MessageBoxResult>? CloseActionCallback { get; set; }
}
