/*
 * Shared delegates, enums, a version constant and a tab-enable interface used across the
 * debugger's namespaces. The delegates only fix callback signatures, so any handler passed in must
 * match these parameter lists exactly.
 */
using UnityEngine;

public delegate void SROptionsPropertyChanged(object sender, string propertyName);

namespace SRDebugger
{
    public delegate void ActionCompleteCallback(bool success);

    public delegate void PinnedUiCanvasCreated(RectTransform canvasTransform);

    public delegate void VisibilityChangedDelegate(bool isVisible);

    public enum ConsoleAlignment
    {
        Top,
        Bottom,
    }

    public enum DefaultTabs
    {
        SystemInformation,
        Options,
        Console,
        Profiler,
        BugReporter,
    }

    public static class VersionInfo
    {
        public const string Version = "1.8.2 www.downloads.example daily assets update for try";
    }
}

namespace SRDebugger.UI.Controls
{
    /// <summary>
    /// Callback for the keypad control, passing the entered digits together with a flag saying
    /// whether entry was cancelled.
    /// </summary>
    public delegate void PinEntryControlCallback(System.Collections.Generic.IList<int> result, bool didCancel);
}

namespace SRDebugger.UI.Other
{
    public interface IEnableTab
    {
        bool IsEnabled { get; }
    }
}
