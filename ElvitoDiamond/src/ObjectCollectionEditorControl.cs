using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elvito.Onyx;

namespace Elvito.Diamond
{
	/// <summary>
	/// Lists the items of a list, one column per CollectionColumn of the element type, and adds,
	/// edits and deletes them in the list itself; items are edited in an ObjectEditorDialog.
	/// </summary>
	public class ObjectCollectionEditorControl : UserControl
	{
		private readonly ListViewEx list = new ListViewEx();
		private readonly ImageList images = new ImageList();
		private readonly Button add = new Button();
		private readonly Button edit = new Button();
		private readonly Button delete = new Button();
		private IList memberSelectedCollection;
		private Image memberListItemImage;
		private PropertyInfo[] columns;

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectCollectionEditorControl"/> class.
		/// </summary>
		public ObjectCollectionEditorControl()
		{
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			foreach (Button button in new Button[] { this.add, this.edit, this.delete })
			{
				button.AutoSize = true;
				button.TextImageRelation = TextImageRelation.ImageBeforeText;
				buttons.Controls.Add(button);
			}
			this.add.Name = "add";
			this.edit.Name = "edit";
			this.delete.Name = "delete";
			this.add.Click += new EventHandler(add_Click);
			this.edit.Click += new EventHandler(edit_Click);
			this.delete.Click += new EventHandler(delete_Click);

			this.list.Name = "list";
			this.list.Dock = DockStyle.Fill;
			this.list.View = View.Details;
			this.list.FullRowSelect = true;
			this.list.MultiSelect = false;
			this.list.HideSelection = false;
			this.list.AutoSort = true;
			this.list.SmallImageList = this.images;
			this.list.DoubleClick += new EventHandler(edit_Click);
			this.list.ItemDeleted += new EventHandler(delete_Click);
			this.list.SelectedIndexChanged += delegate { UpdateButtons(); };

			this.Controls.Add(this.list);
			this.Controls.Add(buttons);
			UpdateButtons();
		}

		/// <summary>
		/// Gets or sets the image of the Add button.
		/// </summary>
		public Image ButtonAddImage
		{
			get { return this.add.Image; }
			set { this.add.Image = value; }
		}

		/// <summary>
		/// Gets or sets the text of the Add button.
		/// </summary>
		public string ButtonAddText
		{
			get { return this.add.Text; }
			set { this.add.Text = value; }
		}

		/// <summary>
		/// Gets or sets the image of the Delete button.
		/// </summary>
		public Image ButtonDeleteImage
		{
			get { return this.delete.Image; }
			set { this.delete.Image = value; }
		}

		/// <summary>
		/// Gets or sets the text of the Delete button.
		/// </summary>
		public string ButtonDeleteText
		{
			get { return this.delete.Text; }
			set { this.delete.Text = value; }
		}

		/// <summary>
		/// Gets or sets the text of the Edit button.
		/// </summary>
		public string ButtonEditText
		{
			get { return this.edit.Text; }
			set { this.edit.Text = value; }
		}

		/// <summary>
		/// Gets or sets the image shown on every row.
		/// </summary>
		public Image ListItemImage
		{
			get { return this.memberListItemImage; }
			set
			{
				this.memberListItemImage = value;
				this.images.Images.Clear();
				if (value != null)
					this.images.Images.Add(value);
			}
		}

		/// <summary>
		/// Gets or sets the edited list (a generic list: its type argument is the element type
		/// that Add creates). Changes are made in this list itself.
		/// </summary>
		public IList SelectedCollection
		{
			get { return this.memberSelectedCollection; }
			set
			{
				this.memberSelectedCollection = value;
				this.columns = ElementType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
					.Where(p => ObjectEditorDialog.Find<CollectionColumnAttribute>(p) != null)
					.OrderBy(p => ObjectEditorDialog.Find<CollectionColumnAttribute>(p).Order).ToArray();
				this.list.Columns.Clear();
				foreach (PropertyInfo column in this.columns)
				{
					CollectionColumnAttribute attribute = ObjectEditorDialog.Find<CollectionColumnAttribute>(column);
					this.list.Columns.Add(attribute.Header, attribute.Width);
				}
				Fill(null);
			}
		}

		private Type ElementType
		{
			get { return this.memberSelectedCollection.GetType().GetGenericArguments()[0]; }
		}

		/// <summary>
		/// Lists every item of the collection and selects <paramref name="selected"/>.
		/// </summary>
		private void Fill(object selected)
		{
			this.list.BeginUpdate();
			this.list.Items.Clear();
			foreach (object item in this.memberSelectedCollection)
			{
				ListViewItem row = new ListViewItem(this.columns.Select(c => Convert.ToString(c.GetValue(item, null))).ToArray(), 0);
				row.Tag = item;
				this.list.Items.Add(row);
				row.Selected = item == selected;
			}
			this.list.EndUpdate();
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			this.edit.Enabled = this.delete.Enabled = this.list.HasSelection;
		}

		private bool Edit(object item)
		{
			using (ObjectEditorDialog dialog = new ObjectEditorDialog())
			{
				dialog.SelectedObject = item;
				dialog.CollectionItems = this.memberSelectedCollection;
				return dialog.ShowDialog() == DialogResult.OK;
			}
		}

		private void add_Click(object sender, EventArgs e)
		{
			object item = Activator.CreateInstance(ElementType);
			if (Edit(item))
			{
				this.memberSelectedCollection.Add(item);
				Fill(item);
			}
		}

		private void edit_Click(object sender, EventArgs e)
		{
			object item = this.list.SelectedTag<object>();
			if (Edit(item))
				Fill(item);
		}

		private void delete_Click(object sender, EventArgs e)
		{
			this.memberSelectedCollection.Remove(this.list.SelectedTag<object>());
			Fill(null);
		}
	}
}
