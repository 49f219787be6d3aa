/*
 * Fetches a server list through a ServerBrowserService, filters it by game type and lock state,
 * and lets the user pick one server, which it hands back in ServerItem with DialogResult OK. Load
 * and the Refresh button both run RefreshList, which disables the controls and calls service.List.
 * ListDownloaded stores the list in AllServers and ListFailed sets it to null, and both then call
 * PopulateList to rebuild the rows. Filter and checkbox changes rerun PopulateList on the stored
 * AllServers without fetching again. Picking a row shows Connect, and Connect or a double-click
 * runs OKDialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Onyx;

namespace WellaTo.Support
{
    internal class FormServerBrowser : Form
    {
        /// <summary>
        /// Holds designer-created components such as imageList, so that Dispose can free them with
        /// the form.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Frees components only when disposing is true, then lets the base Form release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServerBrowser));
            imageList = new System.Windows.Forms.ImageList(components);
            footer = new Elvito.Onyx.Footer();
            header = new Elvito.Onyx.Header();
            servers = new Elvito.Onyx.ListViewEx();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            clientsHeader = new System.Windows.Forms.ColumnHeader();
            columnHeader3 = new System.Windows.Forms.ColumnHeader();
            filterMode = new System.Windows.Forms.ComboBox();
            filterLabel = new System.Windows.Forms.Label();
            showPassworded = new System.Windows.Forms.CheckBox();
            buttonRefresh = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // imageList
            // 
            imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream"));
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, "Server");
            imageList.Images.SetKeyName(1, "Lock");
            imageList.Images.SetKeyName(2, "NoServers");
            imageList.Images.SetKeyName(3, "Warning");
            // 
            // footer
            // 
            footer.Angle = 0f;
            footer.BackgroundImagePadding = new Point(6, 6);
            footer.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.BottomRight;
            footer.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.Pixel;
            footer.Dock = DockStyle.Bottom;
            footer.EndColor = SystemColors.Control;
            footer.Location = new Point(0, 405);
            footer.Name = "footer";
            footer.OKButtonText = "Connect";
            footer.PixelBorderColor = SystemColors.Control;
            footer.ShowOkButton = false;
            footer.Size = new Size(682, 34);
            footer.StartColor = SystemColors.Control;
            footer.TabIndex = 6;
            footer.Text = "footer1";
            footer.OkClicked += new System.EventHandler(footer_OkClicked);
            // 
            // header
            // 
            header.Description = resources.GetString("header.Description");
            header.DescriptionBusy = "Contacting server to refresh the {0} server list, please wait...";
            header.Dock = DockStyle.Top;
            header.Image = (Image)resources.GetObject("header.Image");
            header.Location = new Point(0, 0);
            header.Name = "header";
            header.Size = new Size(682, 66);
            header.TabIndex = 0;
            header.Title = "Browse for {0} Servers";
            // 
            // servers
            // 
            servers.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            servers.AutoSort = true;
            servers.ColumnDetails.AddRange(new ColumnHeaderDetails[] {
            ((Elvito.Onyx.ColumnHeaderDetails)(resources.GetObject("servers.ColumnDetails"))),
            ((Elvito.Onyx.ColumnHeaderDetails)(resources.GetObject("servers.ColumnDetails1"))),
            ((Elvito.Onyx.ColumnHeaderDetails)(resources.GetObject("servers.ColumnDetails2"))),
            ((Elvito.Onyx.ColumnHeaderDetails)(resources.GetObject("servers.ColumnDetails3")))});
            servers.Columns.AddRange(new ColumnHeader[] {
            columnHeader1,
            columnHeader2,
            clientsHeader,
            columnHeader3});
            servers.FullRowSelect = true;
            servers.HideSelection = false;
            servers.Location = new Point(12, 77);
            servers.MultiSelect = false;
            servers.Name = "servers";
            servers.Size = new Size(658, 289);
            servers.SmallImageList = imageList;
            servers.TabIndex = 1;
            servers.UseCompatibleStateImageBehavior = false;
            servers.View = View.Details;
            servers.SelectedIndexChanged += new System.EventHandler(servers_SelectedIndexChanged);
            servers.DoubleClick += new System.EventHandler(servers_DoubleClick);
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Server Name";
            columnHeader1.Width = 319;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Mode";
            columnHeader2.Width = 124;
            // 
            // clientsHeader
            // 
            clientsHeader.Text = "Clients";
            clientsHeader.Width = 92;
            // 
            // columnHeader3
            // 
            columnHeader3.Text = "Locked?";
            columnHeader3.Width = 64;
            // 
            // filterMode
            // 
            filterMode.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            filterMode.DropDownStyle = ComboBoxStyle.DropDownList;
            filterMode.FormattingEnabled = true;
            filterMode.Location = new Point(77, 374);
            filterMode.Name = "filterMode";
            filterMode.Size = new Size(178, 21);
            filterMode.TabIndex = 3;
            filterMode.SelectedIndexChanged += new System.EventHandler(filterMode_SelectedIndexChanged);
            // 
            // filterLabel
            // 
            filterLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            filterLabel.AutoSize = true;
            filterLabel.Location = new Point(9, 377);
            filterLabel.Name = "filterLabel";
            filterLabel.Size = new Size(62, 13);
            filterLabel.TabIndex = 2;
            filterLabel.Text = "Filter Mode:";
            // 
            // showPassworded
            // 
            showPassworded.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            showPassworded.AutoSize = true;
            showPassworded.Checked = true;
            showPassworded.CheckState = CheckState.Checked;
            showPassworded.Location = new Point(271, 376);
            showPassworded.Name = "showPassworded";
            showPassworded.Size = new Size(186, 17);
            showPassworded.TabIndex = 4;
            showPassworded.Text = "Show password protected servers";
            showPassworded.UseVisualStyleBackColor = true;
            showPassworded.CheckedChanged += new System.EventHandler(showPassworded_CheckedChanged);
            // 
            // buttonRefresh
            // 
            buttonRefresh.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            buttonRefresh.Location = new Point(576, 373);
            buttonRefresh.Name = "buttonRefresh";
            buttonRefresh.Size = new Size(94, 23);
            buttonRefresh.TabIndex = 5;
            buttonRefresh.Text = "Refresh List";
            buttonRefresh.UseVisualStyleBackColor = true;
            buttonRefresh.Click += new System.EventHandler(buttonRefresh_Click);
            // 
            // FormServerBrowser
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(682, 439);
            Controls.Add(buttonRefresh);
            Controls.Add(showPassworded);
            Controls.Add(filterLabel);
            Controls.Add(filterMode);
            Controls.Add(servers);
            Controls.Add(header);
            Controls.Add(footer);
            Icon = (Icon)(resources.GetObject("$this.Icon"));
            MinimumSize = new Size(609, 298);
            Name = "FormServerBrowser";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Server Browser";
            Load += new System.EventHandler(FormServerBrowser_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private ImageList imageList;
        private Footer footer;
        private Header header;
        /// <summary>
        /// Each server row keeps its ServerItem in Tag, and the ImageKey values used in
        /// PopulateList are names set on imageList.
        /// </summary>
        private ListViewEx servers;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader clientsHeader;
        private ColumnHeader columnHeader3;
        private ComboBox filterMode;
        private Label filterLabel;
        private CheckBox showPassworded;
        private Button buttonRefresh;

        private ServerBrowserService service;
        /// <summary>
        /// The last downloaded list, or null before the first success and after a failure, which
        /// PopulateList shows as the error row.
        /// </summary>
        private List<ServerItem> AllServers;

        /// <summary>
        /// Only OKDialog assigns this in this class, so read it only after ShowDialog returns
        /// DialogResult.OK.
        /// </summary>
        public ServerItem ServerItem;

        public FormServerBrowser(string protocolVersion, string[] gameTypes, ClientType clientType)
        {
            InitializeComponent();
            // Each designer string holds a {0} placeholder, and Modify is given the application's
            // friendly name for it.
            header.Title = header.Title.Modify(WellaToApplication.ApplicationFriendlyName);
            header.Description = header.Description.Modify(WellaToApplication.ApplicationFriendlyName);
            header.DescriptionBusy = header.DescriptionBusy.Modify(WellaToApplication.ApplicationFriendlyName);
            // The clients column header shows the clientType name.
            clientsHeader.Text = clientType.ToString();

            // Both handlers are attached here, before the first List call from Load, so no result
            // is missed.
            service = new ServerBrowserService(protocolVersion, this);
            service.ListDownloaded += new ListDownloadedEventHandler(service_ListDownloaded);
            service.ListFailed += new ListFailedEventHandler(service_ListFailed);

            // Any close other than through OKDialog reports Cancel.
            DialogResult = DialogResult.Cancel;

            // "[All]" must stay at index 0 and match the literal that PopulateList compares
            // against.
            filterMode.Items.Add("[All]");
            // Entries are added as given, so a duplicate game type appears twice in the drop-down.
            foreach (string s in gameTypes)
            {
                filterMode.Items.Add(s);
            }
            filterMode.SelectedIndex = 0;
        }

        /// <summary>
        /// Dropping the cached list means a later filter change cannot bring back older results
        /// until a Refresh succeeds.
        /// </summary>
        private void service_ListFailed(object sender, ServerBrowserServiceListFailedEventArgs e)
        {
            AllServers = null;
            PopulateList();
        }

        /// <summary>
        /// PopulateList copies this list before filtering, so the stored reference is never
        /// changed.
        /// </summary>
        private void service_ListDownloaded(object sender, ServerBrowserServiceListDownloadedEventArgs e)
        {
            AllServers = e.Servers;
            PopulateList();
        }

        private void footer_OkClicked(object sender, EventArgs e)
        {
            OKDialog();
        }

        private void filterMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateList();
        }

        private void showPassworded_CheckedChanged(object sender, EventArgs e)
        {
            PopulateList();
        }

        private void FormServerBrowser_Load(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void servers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Connect is visible only while a row is selected.
            footer.ShowOkButton = servers.HasSelection;
        }

        private void servers_DoubleClick(object sender, EventArgs e)
        {
            OKDialog();
        }

        public void OKDialog()
        {
            // A double-click or Connect with nothing selected does nothing.
            if (servers.HasSelection)
            {
                ServerItem = servers.SelectedTag<ServerItem>();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        public void PopulateList()
        {
            servers.Items.Clear();
            // Clearing the busy state here ends the wait that RefreshList started, whichever event
            // came back.
            header.IsBusy = false;

            List<ServerItem> list = this.AllServers;
            if (list != null)
            {
                // Work on a copy so the RemoveAll filters below never shrink AllServers, which
                // must stay whole for the next filter change.
                list = new List<ServerItem>(list);
            }

            // Refresh is enabled in every outcome, undoing RefreshList's disabling of it.
            this.buttonRefresh.Enabled = true;

            // A null list means the last fetch failed. Only Refresh stays enabled, so the user can
            // retry.
            if (list == null)
            {
                ListViewItem item = new ListViewItem();
                item.Text = "An error has occurred, please try again later.";
                item.ImageKey = "Warning";
                servers.Items.Add(item);
                footer.ShowOkButton = false;
                servers.Enabled = false;
                filterMode.Enabled = false;
                showPassworded.Enabled = false;
                return;
            }

            // Locked servers are removed first and the game type is applied second, both on the
            // copy. For example, 5 servers with 2 locked and the box unchecked leave 3, and
            // choosing a mode that only 1 of those has leaves 1 row.
            if (!showPassworded.Checked)
            {
                list.RemoveAll(delegate(ServerItem s)
                {
                    return s.Locked;
                });
            }

            // SelectedIndex is always valid here because the constructor sets it to 0 and the
            // DropDownList style allows no free text.
            string filterGameType = filterMode.Items[filterMode.SelectedIndex].ToString();
            if (filterGameType != "[All]")
            {
                list.RemoveAll(delegate(ServerItem s)
                {
                    // Exact, case-sensitive match against the gameTypes strings given to the
                    // constructor.
                    return s.Mode != filterGameType;
                });
            }

            // Filters and the checkbox stay enabled here, so the user can widen the filter again,
            // but the list stays disabled so the placeholder cannot be picked.
            if (list.Count == 0)
            {
                ListViewItem item = new ListViewItem();
                item.Text = "No servers available.";
                item.ImageKey = "NoServers";
                servers.Items.Add(item);
                footer.ShowOkButton = false;
                servers.Enabled = false;
                filterMode.Enabled = true;
                showPassworded.Enabled = true;
                return;
            }

            foreach (ServerItem server in list)
            {
                ListViewItem item = new ListViewItem();
                // Without this, the list view would ignore the red or green ForeColor set on the
                // lock column.
                item.UseItemStyleForSubItems = false;
                // OKDialog reads this Tag back. Placeholder rows have no Tag, but the list is
                // disabled whenever they show.
                item.Tag = server;
                item.Text = server.Name;
                item.ImageKey = "Server";
                item.SubItems.Add(server.Mode);
                // For example, 3 clients of 16 show as "3 / 16".
                item.SubItems.Add("{0} / {1}".Modify(server.Clients, server.MaxClients));
                // SubItems.Add returns the new subitem, so its colour can be set directly.
                var subItem = item.SubItems.Add(server.Locked ? "Locked" : "Open");
                subItem.ForeColor = server.Locked ? Color.Red : Color.Green;
                servers.Items.Add(item);
            }

            // Sorting happens once, after all rows are in place.
            servers.Sort();
            // Items.Clear dropped the selection, so Connect stays hidden until a row is picked.
            footer.ShowOkButton = false;
            servers.Enabled = true;
            filterMode.Enabled = true;
            showPassworded.Enabled = true;
        }

        /// <summary>
        /// Runs from Load and from the Refresh button, and it is public so outside code can trigger
        /// a fetch as well.
        /// </summary>
        public void RefreshList()
        {
            // Clearing first removes old rows and their Tags, so nothing stale can be chosen while
            // the fetch runs.
            servers.Items.Clear();
            header.IsBusy = true;
            footer.ShowOkButton = false;
            servers.Enabled = false;
            filterMode.Enabled = false;
            showPassworded.Enabled = false;
            buttonRefresh.Enabled = false;
            // The controls stay disabled until the ListDownloaded or ListFailed handler calls
            // PopulateList, which clears the busy state and re-enables them.
            service.List();
        }
    }

}
