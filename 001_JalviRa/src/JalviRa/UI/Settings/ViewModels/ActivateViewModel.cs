/*
 * Builds the list of AI product activation items shown on the activation settings page. The
 * designer factory fills fixed sample data covering each of the three activation states, with
 * IsInit set to true. The runtime factory starts every item Unactivated and not initialized. It
 * gives each item a visibility predicate that reads the AI service's current state, so every
 * RefreshVisibility call re-checks it. Each item's image is loaded from an embedded avares asset
 * when the factory runs.
 */
using System;
using System.Collections.Generic;
using Avalonia.Media.Imaging;
using SeewoAiServiceClient.Models;
using ReactiveUI;
using JalviRa.Localizations;
using JalviRa.Apis.Services.SeewoAI;

namespace JalviRa.UI.Settings.ViewModels;

/// <summary>
/// AI 相关激活设置，包含 AI 授课工具包、课堂观察、AI 学生评价等。
/// </summary>
public class ActivateViewModel : ReactiveObject
{
    /// <summary>
    /// The order here is the display order; both factories add the three products in the same
    /// order.
    /// </summary>
    public List<ActivateItem> ActivateItems { get; set; } = [];

    /// <summary>
    /// Sample data for the XAML previewer: one item per status (Activated, Unactivated, Expired),
    /// and only the non-unactivated ones carry dates.
    /// </summary>
    public static ActivateViewModel GetDefaultForDesigner()
    {
        var viewModel = new ActivateViewModel
        {
            ActivateItems =
            {
                new ActivateItem
                {
                    Name = "AI 授课工具包",
                    ActivateStatus = ActivateStatus.Activated,
                    Image = new Bitmap(Avalonia.Platform.AssetLoader.Open(
                        new Uri("avares://JalviRa/Assets/UI/AIActivate/AITeaching.png"))),
                    StartDate = new DateOnly(2024, 9, 1),
                    EndDate = new DateOnly(2025, 9, 1),
                    Key = ActivateItem.AITeachingKey,
                    IsInit = true
                },

                new ActivateItem
                {
                    Name = Lang.Current.SideBarSettings.Activete.ClassObservation,
                    ActivateStatus = ActivateStatus.Unactivated,
                    Image = new Bitmap(Avalonia.Platform.AssetLoader.Open(
                        new Uri("avares://JalviRa/Assets/UI/AIActivate/ClassObservation.png"))),
                    Key = ActivateItem.ClassObservationKey,
                    IsInit = true
                },

                new ActivateItem
                {
                    Name = "AI 学生评价",
                    ActivateStatus = ActivateStatus.Expired,
                    Image = new Bitmap(Avalonia.Platform.AssetLoader.Open(
                        new Uri("avares://JalviRa/Assets/UI/AIActivate/AIEvaluation.png"))),
                    StartDate = new DateOnly(2023, 8, 30),
                    EndDate = new DateOnly(2024, 8, 30),
                    Key = ActivateItem.AIEvaluationKey,
                    IsInit = true
                }
            }
        };

        return viewModel;
    }

    public static ActivateViewModel GetDefault()
    {
        // The AI service is resolved once from the current container and captured by all three
        // predicates, so each later visibility refresh reads that instance's latest state rather
        // than a snapshot.
        var seewoAiService = Sytazo.AppHosting.Extensions.DependencyInjection.ServiceExtensions.EnsureGet<ISeewoAIService>(Sytazo.AppHosting.Extensions.DependencyInjection.Container.Current);
        var viewModel = new ActivateViewModel
        {
            ActivateItems =
            {
                new ActivateItem
                {
                    // IsInit is left false here, so runtime items report uninitialized until
                    // something sets it.
                    Name = "AI 授课工具包",
                    ActivateStatus = ActivateStatus.Unactivated,
                    Image = new Bitmap(Avalonia.Platform.AssetLoader.Open(
                        new Uri("avares://JalviRa/Assets/UI/AIActivate/AITeaching.png"))),
                    Key = ActivateItem.AITeachingKey,
                    IsVisibleFunc = () =>
                    {
                        // The teaching toolkit shows when CCSAgentInfo is present or
                        // GetHasKindLink returns true; either condition alone is enough.
                        return seewoAiService.CCSAgentInfo != null || seewoAiService.GetHasKindLink();
                    }
                },

                new ActivateItem
                {
                    Name = Lang.Current.SideBarSettings.Activete.ClassObservation,
                    ActivateStatus = ActivateStatus.Unactivated,
                    Image = new Bitmap(Avalonia.Platform.AssetLoader.Open(
                        new Uri("avares://JalviRa/Assets/UI/AIActivate/ClassObservation.png"))),
                    Key = ActivateItem.ClassObservationKey,
                    IsVisibleFunc = () =>
                    {
                        // Class observation requires CCSAgentInfo only.
                        return seewoAiService.CCSAgentInfo != null;
                    }
                },

                new ActivateItem
                {
                    Name = "AI 学生评价",
                    ActivateStatus = ActivateStatus.Unactivated,
                    Image = new Bitmap(Avalonia.Platform.AssetLoader.Open(
                        new Uri("avares://JalviRa/Assets/UI/AIActivate/AIEvaluation.png"))),
                    Key = ActivateItem.AIEvaluationKey,
                    IsVisibleFunc = () =>
                    {
                        // Student evaluation needs both CCSAgentInfo and a Windows host, so it
                        // stays hidden on other platforms even with agent info present.
                        return seewoAiService.CCSAgentInfo != null && OperatingSystem.IsWindows();
                    }
                }
            }
        };

        return viewModel;
    }
}
