// Stand-in for the commercial TD.SandDock docking library, which cannot be had here: the manager
// that lays out the dock areas on a form. Plain WinForms, only the members Elvito.Plateau calls.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TD.SandDock
{
    /// <summary>
    /// Puts four side areas and one document area on the DockSystemContainer and tracks the
    /// active tabbed document.
    /// </summary>
    public class SandDockManager : Component
    {
        private DockArea[] memberAreas;
        private DockControl memberActiveTabbedDocument;

        public Control DockSystemContainer { get; set; }

        public Form OwnerForm { get; set; }

        public Rendering.RendererBase Renderer { get; set; }

        public bool SerializeTabbedDocuments { get; set; }

        public event EventHandler ActiveTabbedDocumentChanged;

        public event DockControlEventHandler DockControlRemoved;

        /// <summary>
        /// The selected tab of the document area, or null when no document is open.
        /// </summary>
        public DockControl ActiveTabbedDocument
        {
            get { return memberActiveTabbedDocument; }
        }

        /// <summary>
        /// The width of the left or right area, or the height of the top or bottom one: the size
        /// its splitter changes.
        /// </summary>
        public int GetDockSize(ContainerDockLocation location)
        {
            return GetArea(location).Size;
        }

        public void SetDockSize(ContainerDockLocation location, int size)
        {
            GetArea(location).Size = size;
        }

        internal DockArea GetArea(ContainerDockLocation location)
        {
            if (memberAreas == null)
            {
                // The areas are made on first use, after the form has its menu, toolbars and status
                // strip. Each goes to the front of the z-order, and WinForms docks from the back:
                // so the form's own bars stay outermost, then top, left, right, bottom, and the
                // document area fills what is left.
                memberAreas = new DockArea[5];
                foreach (ContainerDockLocation each in new ContainerDockLocation[] {
                    ContainerDockLocation.Top, ContainerDockLocation.Left, ContainerDockLocation.Right,
                    ContainerDockLocation.Bottom, ContainerDockLocation.Center })
                {
                    memberAreas[(int)each] = new DockArea(this, each);
                }
            }
            return memberAreas[(int)location];
        }

        /// <summary>
        /// Raises ActiveTabbedDocumentChanged when the selected document tab is another than
        /// before: on a new selection, on the first open and on the last close.
        /// </summary>
        internal void UpdateActiveTabbedDocument()
        {
            DockControl active = GetArea(ContainerDockLocation.Center).SelectedControl;
            if (active != memberActiveTabbedDocument)
            {
                memberActiveTabbedDocument = active;
                if (ActiveTabbedDocumentChanged != null)
                {
                    ActiveTabbedDocumentChanged(this, EventArgs.Empty);
                }
            }
        }

        internal void OnDockControlRemoved(DockControl control)
        {
            if (DockControlRemoved != null)
            {
                DockControlRemoved(this, new DockControlEventArgs(control));
            }
        }
    }
}
