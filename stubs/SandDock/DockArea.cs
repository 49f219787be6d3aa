// Stand-in for the commercial TD.SandDock docking library: one area of the dock layout (a side
// panel with its splitter, or the document area), a TabControl of DockControls. Plain WinForms.
using System.Windows.Forms;

namespace TD.SandDock
{
    internal class DockArea
    {
        private static readonly DockStyle[] DockStyles = {
            DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom, DockStyle.Fill };

        private readonly SandDockManager memberManager;
        private readonly bool memberDocuments;
        private readonly Panel memberPanel = new Panel();
        private readonly Splitter memberSplitter;
        private readonly TabControl memberTabs = new TabControl();
        private readonly ImageList memberImages = new ImageList();
        private readonly ContextMenuStrip memberMenu = new ContextMenuStrip();
        private DockControl memberMenuTarget;

        public DockArea(SandDockManager manager, ContainerDockLocation location)
        {
            memberManager = manager;
            memberDocuments = location == ContainerDockLocation.Center;
            Control container = manager.DockSystemContainer;

            memberImages.ColorDepth = ColorDepth.Depth32Bit;
            memberTabs.ImageList = memberImages;
            memberTabs.Dock = DockStyle.Fill;
            memberTabs.SelectedIndexChanged += delegate { if (memberDocuments) memberManager.UpdateActiveTabbedDocument(); };
            memberTabs.MouseUp += Tabs_MouseUp;
            memberPanel.Dock = DockStyles[(int)location];
            memberPanel.Visible = false;
            memberPanel.Controls.Add(memberTabs);
            container.Controls.Add(memberPanel);
            container.Controls.SetChildIndex(memberPanel, 0);

            if (!memberDocuments)
            {
                memberTabs.Alignment = TabAlignment.Bottom;
                if (location == ContainerDockLocation.Left || location == ContainerDockLocation.Right)
                    memberPanel.Width = 200;
                else
                    memberPanel.Height = 150;
                memberSplitter = new Splitter { Dock = memberPanel.Dock, Visible = false };
                container.Controls.Add(memberSplitter);
                container.Controls.SetChildIndex(memberSplitter, 0);
                memberMenu.Items.Add("Float", null, delegate { memberMenuTarget.OpenFloating(); });
            }
            memberMenu.Items.Add("Close", null, delegate { memberMenuTarget.Close(); });
        }

        public DockControl SelectedControl
        {
            get { return memberTabs.SelectedTab == null ? null : (DockControl)memberTabs.SelectedTab.Tag; }
        }

        /// <summary>
        /// The panel's width in a left or right area, its height in a top or bottom one.
        /// </summary>
        public int Size
        {
            get { return Vertical ? memberPanel.Width : memberPanel.Height; }
            set
            {
                if (Vertical)
                    memberPanel.Width = value;
                else
                    memberPanel.Height = value;
            }
        }

        private bool Vertical
        {
            get { return memberPanel.Dock == DockStyle.Left || memberPanel.Dock == DockStyle.Right; }
        }

        public void Add(DockControl control)
        {
            TabPage page = new TabPage { Tag = control };
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            memberTabs.TabPages.Add(page);
            Refresh(control);
            ShowArea(true);
        }

        public void Select(DockControl control)
        {
            memberTabs.SelectedTab = (TabPage)control.Parent;
            if (memberDocuments)
                memberManager.UpdateActiveTabbedDocument();
        }

        public void Remove(DockControl control)
        {
            TabPage page = (TabPage)control.Parent;
            memberTabs.TabPages.Remove(page);
            // Mono keeps the selected index but leaves the page that moves into it hidden.
            if (memberTabs.SelectedTab != null)
                memberTabs.SelectedTab.Show();
            page.Controls.Remove(control);
            page.Dispose();
            ShowArea(memberTabs.TabCount > 0);
            if (memberDocuments)
                memberManager.UpdateActiveTabbedDocument();
        }

        /// <summary>
        /// Puts the control's Text and TabImage on its tab. An image keeps its slot in the list, so
        /// the indices of the other tabs never move.
        /// </summary>
        public void Refresh(DockControl control)
        {
            TabPage page = (TabPage)control.Parent;
            page.Text = control.Text;
            if (control.TabImage == null)
            {
                page.ImageIndex = -1;
                return;
            }
            string key = control.GetHashCode().ToString();
            int index = memberImages.Images.IndexOfKey(key);
            if (index < 0)
            {
                memberImages.Images.Add(key, control.TabImage);
                index = memberImages.Images.Count - 1;
            }
            else
            {
                memberImages.Images[index] = control.TabImage;
            }
            page.ImageIndex = index;
        }

        private void ShowArea(bool visible)
        {
            memberPanel.Visible = visible;
            if (memberSplitter != null)
                memberSplitter.Visible = visible;
        }

        // A middle click closes the tab; a right click offers Float (side areas) and Close.
        private void Tabs_MouseUp(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < memberTabs.TabCount; i++)
            {
                if (!memberTabs.GetTabRect(i).Contains(e.Location))
                    continue;
                memberMenuTarget = (DockControl)memberTabs.TabPages[i].Tag;
                if (e.Button == MouseButtons.Middle)
                    memberMenuTarget.Close();
                else if (e.Button == MouseButtons.Right)
                    memberMenu.Show(memberTabs, e.Location);
                return;
            }
        }
    }
}
