using System;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using JalviRa.Utils;

namespace JalviRa.UI.Settings.Abroad.Activation;

/// <summary>
/// 激活窗口
/// </summary>
public class ActivationWindow : Window
{
    /// <summary>
    /// Set by InitializeComponent by looking up the XAML x:Name values. If a name is changed in the
    /// markup, the field stays null and no error is raised.
    /// </summary>
    internal Window ThisActivationWindow;
    internal Button FeedbackButton;

    public ActivationWindow()
    {
        InitializeComponent();
    }

    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Choosing "later" only closes the window. Nothing is recorded here.
        Close();
    }

    private void FeedbackButton_OnClick(object sender, RoutedEventArgs e)
    {
        Explorer.OpenLink("https://feedback.example/feedback?fbpid=YOUR_FEEDBACK_PRODUCT_ID");
        // Opening the feedback form also dismisses the dialog.
        Close();
    }
    /// <summary>
    /// Both lookups go through a null-conditional, so a missing name scope leaves both fields null.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    [SuppressMessage("ReSharper", "AccessToStaticMemberViaDerivedType")]
    [UnconditionalSuppressMessage("Trimming", "IL2026:Using member 'Avalonia.Markup.Xaml.XamlLoader.Load(Object)' which has 'RequiresUnreferencedCodeAttribute' can break functionality when trimming application code", Justification = "Avalonia Runtime XAML loader uses reflection and is not trimming safe. Consider using XAML source generation.")]
    [UnconditionalSuppressMessage("Trimming", "IL2026:Using member 'Avalonia.Markup.Xaml.XamlLoader.TryLoad(String, Uri, Object)' which has 'RequiresUnreferencedCodeAttribute' can break functionality when trimming application code", Justification = "Avalonia Runtime XAML loader uses reflection and is not trimming safe. Consider using XAML source generation.")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }

        var nameScope = this.FindNameScope();
        ThisActivationWindow = nameScope?.Find<global::Avalonia.Controls.Window>("ThisActivationWindow");
        FeedbackButton = nameScope?.Find<global::Avalonia.Controls.Button>("FeedbackButton");
    }
}
