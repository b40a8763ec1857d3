/*
 * Carries an error text, the message-box buttons to show with it, and an optional action for a Yes
 * answer. NoLicenceErrorMessage is a ready-made Yes/No message whose Yes action opens a web page
 * through ProcessHelper.OpenFileOrUrl.
 */
using System;
using System.Windows;
using SydeNo.Localisation;
using ViewModels.Helpers;

namespace ViewModels.Messages;

public class UserErrorMessage
{
    /// <summary>
    /// A new instance is built on every access to this property.
    /// </summary>
    public static UserErrorMessage NoLicenceErrorMessage => new(LocalizationProvider.Get("NoScageLicence"),
        MessageBoxButton.YesNo, () =>
        {
            ProcessHelper.OpenFileOrUrl("https://vendor.example/licence-evaluation/");
        });
    
    public string ErrorMessage { get; }

    public MessageBoxButton MessageBoxButton { get; }

    public Action? OnYes { get; }

    public UserErrorMessage(string errorMessage, MessageBoxButton messageBoxButton = MessageBoxButton.OK, Action? onYes = null)
    {
        MessageBoxButton = messageBoxButton;
        ErrorMessage = errorMessage;
        OnYes = onYes;
    }
}
