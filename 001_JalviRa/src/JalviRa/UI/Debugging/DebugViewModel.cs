/*
 * Lets debug settings switch renderer overlays on and off. Each of the four overlay flags stores
 * its value with change notification. It then sets or clears only its own flag in
 * RendererDiagnostics.DebugOverlays on every window from EnumerateMainTopLevels, leaving the other
 * flags as they are. Windows come from Apis.Esb.App.Windows, keeping only those wider and taller
 * than 100. AttachDevTools can only go from false to true. The default font family name is read
 * once and cached.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Rendering;
using static JalviRa.Apis.Esb;
using ReactiveUI;

namespace JalviRa.UI.Debugging;

public class DebugViewModel : ReactiveObject
{
    private string? _currentDefaultFontFamily;

    /// <summary>
    /// Read on first access and cached, so later font changes are not reflected.
    /// </summary>
    public string CurrentDefaultFontFamily => _currentDefaultFontFamily ??= FontManager.Current.DefaultFontFamily.ToString();

    private bool _fps;

    public bool Fps
    {
        get => _fps;
        set
        {
            this.RaiseAndSetIfChanged(ref _fps, value);

            // Only windows open at the moment of the toggle are changed. Windows opened later keep
            // their own overlays.
            foreach (var topLevel in EnumerateMainTopLevels())
            {
                // Example: with Fps|DirtyRects set, assigning false gives (Fps|DirtyRects) & ~Fps,
                // which is DirtyRects, so other overlays survive.
                topLevel.RendererDiagnostics.DebugOverlays = value
                    ? topLevel.RendererDiagnostics.DebugOverlays | RendererDebugOverlays.Fps
                    : topLevel.RendererDiagnostics.DebugOverlays & ~RendererDebugOverlays.Fps;
            }
        }
    }
    
    private bool _dirtyRects;

    public bool DirtyRects
    {
        get => _dirtyRects;
        set
        {
            this.RaiseAndSetIfChanged(ref _dirtyRects, value);
            
            foreach (var topLevel in EnumerateMainTopLevels())
            {
                topLevel.RendererDiagnostics.DebugOverlays = value
                    ? topLevel.RendererDiagnostics.DebugOverlays | RendererDebugOverlays.DirtyRects
                    : topLevel.RendererDiagnostics.DebugOverlays & ~RendererDebugOverlays.DirtyRects;
            }
        }
    }
    
    private bool _layoutTimeGraph;

    public bool LayoutTimeGraph
    {
        get => _layoutTimeGraph;
        set
        {
            this.RaiseAndSetIfChanged(ref _layoutTimeGraph, value);
            
            foreach (var topLevel in EnumerateMainTopLevels())
            {
                topLevel.RendererDiagnostics.DebugOverlays = value
                    ? topLevel.RendererDiagnostics.DebugOverlays | RendererDebugOverlays.LayoutTimeGraph
                    : topLevel.RendererDiagnostics.DebugOverlays & ~RendererDebugOverlays.LayoutTimeGraph;
            }
        }
    }
    
    private bool _renderTimeGraph;

    public bool RenderTimeGraph
    {
        get => _renderTimeGraph;
        set
        {
            this.RaiseAndSetIfChanged(ref _renderTimeGraph, value);
            
            foreach (var topLevel in EnumerateMainTopLevels())
            {
                topLevel.RendererDiagnostics.DebugOverlays = value
                    ? topLevel.RendererDiagnostics.DebugOverlays | RendererDebugOverlays.RenderTimeGraph
                    : topLevel.RendererDiagnostics.DebugOverlays & ~RendererDebugOverlays.RenderTimeGraph;
            }
        }
    }
    
    private bool _attachDevTools;

    public bool AttachDevTools
    {
        get => _attachDevTools;
        set
        {
            // Once true, every later assignment is ignored, and false is never stored, so this is
            // a one-way switch.
            if (_attachDevTools) return;
            if (value is false) return;
            
            this.RaiseAndSetIfChanged(ref _attachDevTools, value);
        }
    }

    private IEnumerable<TopLevel> EnumerateMainTopLevels()
    {
        // ReSharper disable once LoopCanBeConvertedToQuery
        foreach (var window in Apis.Esb.App.Windows)
        {
            // Width and Height must both exceed 100. A window with an unset (NaN) size fails the
            // comparison and is skipped.
            if (window is
                {
                    Width: > 100,
                    Height: > 100
                })
            {
                yield return window;
            }
        }
    }
}
