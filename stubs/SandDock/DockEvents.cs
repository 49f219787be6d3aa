// Stand-in for the commercial TD.SandDock docking library, which cannot be had here: its event
// arguments, delegates and enums, only those Elvito.Plateau uses.
using System;
using System.ComponentModel;

namespace TD.SandDock
{
    public class DockControlEventArgs : EventArgs
    {
        public DockControlEventArgs(DockControl dockControl)
        {
            DockControl = dockControl;
        }

        public DockControl DockControl { get; private set; }
    }

    public delegate void DockControlEventHandler(object sender, DockControlEventArgs e);

    public class DockControlClosingEventArgs : CancelEventArgs
    {
    }

    public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);

    public enum ContainerDockLocation
    {
        Left,
        Right,
        Top,
        Bottom,
        Center
    }

    public enum WindowOpenMethod
    {
        OpenOrActivate,
        OpenOrActivateAndFocus
    }

    public enum DockControlCloseAction
    {
        HideOnly,
        Dispose
    }
}
