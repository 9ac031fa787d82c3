/*
 * Service contracts for the debugger's features. Each interface exposes its state as properties
 * and events, and takes callbacks for results that arrive later, such as the completion and
 * progress delegates for bug reports. ProfilerFrame is a plain value type kept in the profiler's
 * buffer, holding a frame's total time beside its update, render and other times.
 */
using System;
using System.Collections.Generic;
using SRDebugger.Internal;
using UnityEngine;

namespace SRDebugger.Services
{
    public delegate void BugReportCompleteCallback(bool didSucceed, string errorMessage);

    public delegate void BugReportProgressCallback(float progress);

    public delegate void ConsoleUpdatedEventHandler(IConsoleService console);

    public delegate void PinEntryCompleteCallback(bool validPinEntered);

    public interface IBugReportService
    {
        /// <summary>
        /// progressCallback is optional and defaults to null, while completeHandler receives a
        /// success flag plus an error message string.
        /// </summary>
        void SendBugReport(BugReport report, BugReportCompleteCallback completeHandler,
            BugReportProgressCallback progressCallback = null);
    }

    public interface IDebugCameraService
    {
        Camera Camera { get; }
    }

    public interface IDebugPanelService
    {
        bool IsLoaded { get; }
        bool IsVisible { get; set; }
        /// <summary>
        /// Nullable, so callers must handle a null value when no tab is reported as active.
        /// </summary>
        DefaultTabs? ActiveTab { get; }
        /// <summary>
        /// Raised with the sending panel service and a bool visibility flag.
        /// </summary>
        event Action<IDebugPanelService, bool> VisibilityChanged;
        void Unload();
        void OpenTab(DefaultTabs tab);
    }

    public interface IDebugTriggerService
    {
        bool IsEnabled { get; set; }
        PinAlignment Position { get; set; }
    }

    public interface IDockConsoleService
    {
        bool IsVisible { get; set; }
        bool IsExpanded { get; set; }
        ConsoleAlignment Alignment { get; set; }
    }

    public interface IPinEntryService
    {
        bool IsShowingKeypad { get; }

        /// <summary>
        /// allowCancel defaults to true, and the callback is told only whether a valid PIN was
        /// entered.
        /// </summary>
        void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback,
            bool allowCancel = true);

        /// <summary>
        /// The blockInput argument is ignored, so calls should use the overload above.
        /// </summary>
        [Obsolete("blockInput param is deprecated (and ignored), please use overload without it.")]
        void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback,
            bool blockInput, bool allowCancel);
    }

    public interface IPinnedUIService
    {
        event Action<OptionDefinition, bool> OptionPinStateChanged;
        event Action<RectTransform> OptionsCanvasCreated;
        bool IsProfilerPinned { get; set; }
        /// <summary>
        /// order defaults to -1 when the caller gives no explicit position.
        /// </summary>
        void Pin(OptionDefinition option, int order = -1);
        void Unpin(OptionDefinition option);
        void UnpinAll();
        bool HasPinned(OptionDefinition option);
    }

    public interface IProfilerService
    {
        float AverageFrameTime { get; }
        float LastFrameTime { get; }
        /// <summary>
        /// Holds recent ProfilerFrame samples in a CircularBuffer.
        /// </summary>
        CircularBuffer<ProfilerFrame> FrameBuffer { get; }
    }

    public interface ISystemInformationService
    {
        IEnumerable<string> GetCategories();
        IList<InfoEntry> GetInfo(string category);
        /// <summary>
        /// category defaults to "Default" when it is omitted.
        /// </summary>
        void Add(InfoEntry info, string category = "Default");
        Dictionary<string, Dictionary<string, object>> CreateReport(bool includePrivate = false);
    }

    public struct ProfilerFrame
    {
        public double FrameTime;
        public double OtherTime;
        public double RenderTime;
        public double UpdateTime;
    }
}
