using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elvito.Jade;
using Elvito.Onyx;

namespace Elvito.Diamond
{
	/// <summary>
	/// Edits the public read/write properties of an object, one row each, laid out and checked as
	/// the object's attributes say. The values are written back into the object only on OK.
	/// </summary>
	public class ObjectEditorDialog : Form
	{
		private const int Gap = 12;

		private readonly List<Row> rows = new List<Row>();

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectEditorDialog"/> class.
		/// </summary>
		public ObjectEditorDialog()
		{
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Gets or sets the object whose properties are edited.
		/// </summary>
		public object SelectedObject { get; set; }

		/// <summary>
		/// Gets or sets the text of the OK button; when null, the class's EditorDialogFooter text or "OK".
		/// </summary>
		public string OKButtonText { get; set; }

		/// <summary>
		/// The list SelectedObject belongs to, passed to the FieldValidators; null outside a collection editor.
		/// </summary>
		internal IList CollectionItems { get; set; }

		/// <summary>
		/// Builds the header, the rows and the footer from SelectedObject and its attributes.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			Type type = this.SelectedObject.GetType();
			EditorDialogWindowAttribute window = Find<EditorDialogWindowAttribute>(type);
			EditorDialogIconAttribute icon = Find<EditorDialogIconAttribute>(type);
			EditorDialogWidthAttribute width = Find<EditorDialogWidthAttribute>(type);
			EditorDialogHeaderAttribute header = Find<EditorDialogHeaderAttribute>(type);
			EditorDialogFooterAttribute footerText = Find<EditorDialogFooterAttribute>(type);

			if (window != null)
				this.Text = window.Title;
			if (width != null)
				this.Width = width.Width;
			// Icon and header image are resources of the object's assembly; a missing one is left out.
			Stream stream = icon != null ? type.Assembly.GetManifestResourceStream(icon.ResourcePath) : null;
			if (stream != null)
				this.Icon = new Icon(stream);

			int y = Gap;
			if (header != null && header.ShowHeader)
			{
				Header band = new Header();
				band.Dock = DockStyle.Top;
				band.Height = 66;
				band.Title = header.HeaderTitle;
				band.Description = header.HeaderDescription;
				stream = type.Assembly.GetManifestResourceStream(header.HeaderImageNamespacePath);
				if (stream != null)
					band.Image = Image.FromStream(stream);
				this.Controls.Add(band);
				y += band.Height;
			}

			Footer footer = new Footer();
			footer.Dock = DockStyle.Bottom;
			footer.Height = 34;
			if (this.OKButtonText != null)
				footer.OKButtonText = this.OKButtonText;
			else if (footerText != null)
				footer.OKButtonText = footerText.OKButtonText;
			footer.OkClicked += new EventHandler(footer_OkClicked);
			this.Controls.Add(footer);
			this.AcceptButton = footer.OKButton;

			IEnumerable<PropertyInfo> properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
				.OrderBy(p => Find<SortOrderAttribute>(p) != null ? Find<SortOrderAttribute>(p).Order : 0);
			foreach (PropertyInfo property in properties)
			{
				DisplayTextAttribute display = Find<DisplayTextAttribute>(property);
				this.rows.Add(new Row(property, display != null ? display.Text : property.Name));
			}
			int labelWidth = this.rows.Count == 0 ? 0 : this.rows.Max(r => TextRenderer.MeasureText(r.Text, this.Font).Width);
			int x = Gap + labelWidth + 8;
			int tabIndex = 0;
			Control focus = null;

			foreach (Row row in this.rows.ToArray())
			{
				PropertyInfo property = row.Property;
				object value = property.GetValue(this.SelectedObject, null);
				EditorWidthAttribute editorWidth = Find<EditorWidthAttribute>(property);
				int available = editorWidth != null ? editorWidth.Width : this.ClientSize.Width - x - Gap;

				Control editor;
				if (property.PropertyType == typeof(string))
				{
					TextBox box = new TextBox();
					MultilineAttribute multiline = Find<MultilineAttribute>(property);
					if (multiline != null)
					{
						box.Multiline = true;
						box.Height = multiline.Height;
						box.AcceptsTab = multiline.AcceptsTab;
						box.AcceptsReturn = multiline.AcceptsReturn;
						box.WordWrap = multiline.WordWrap;
						box.ScrollBars = multiline.ScrollBars;
						box.ReadOnly = multiline.ReadOnly;
					}
					box.UseSystemPasswordChar = Find<PasswordAttribute>(property) != null;
					box.Text = (string)value;
					editor = box;
				}
				else if (property.PropertyType == typeof(bool))
				{
					CheckBox check = new CheckBox();
					check.Checked = (bool)value;
					available = 20;
					editor = check;
				}
				else if (property.PropertyType == typeof(byte) || property.PropertyType == typeof(short) || property.PropertyType == typeof(int))
				{
					NumericRangeAttribute range = Find<NumericRangeAttribute>(property);
					NumericUpDown number = range != null
						? CreateNumber((decimal)range.Min, (decimal)range.Max, value)
						: CreateNumber(Convert.ToDecimal(property.PropertyType.GetField("MinValue").GetValue(null)), Convert.ToDecimal(property.PropertyType.GetField("MaxValue").GetValue(null)), value);
					if (range != null)
					{
						number.DecimalPlaces = range.Decimals;
						number.Increment = (decimal)range.Increment;
					}
					editor = number;
				}
				else if (property.PropertyType == typeof(Size))
				{
					// The server accepts art of 1 to 2048 pixels a side.
					Size size = (Size)value;
					editor = CreateNumber(1, 2048, size.Width);
					row.Second = CreateNumber(1, 2048, size.Height);
					available = 70;
				}
				else
				{
					this.rows.Remove(row);
					continue;
				}

				AcceleratorAttribute accelerator = Find<AcceleratorAttribute>(property);
				int key = accelerator != null ? row.Text.IndexOf(accelerator.Key.ToString(), StringComparison.OrdinalIgnoreCase) : -1;
				Label label = AddLabel(key >= 0 ? row.Text.Insert(key, "&") : row.Text, Gap, y + 3, labelWidth, this.ForeColor);
				label.TabIndex = tabIndex++;

				editor.Name = property.Name;
				editor.Location = new Point(x, y);
				editor.Width = available;
				editor.TabIndex = tabIndex++;
				this.Controls.Add(editor);
				row.Editor = editor;
				int right = editor.Right;
				int bottom = Math.Max(label.Bottom, editor.Bottom);
				if (row.Second != null)
				{
					Label times = AddLabel("x", right + 4, y + 3, 12, this.ForeColor);
					row.Second.Name = property.Name + "Height";
					row.Second.Location = new Point(times.Right + 4, y);
					row.Second.Width = available;
					row.Second.TabIndex = tabIndex++;
					this.Controls.Add(row.Second);
					right = row.Second.Right;
				}

				EditorEnabledAttribute enabled = Find<EditorEnabledAttribute>(property);
				if (enabled != null)
					editor.Enabled = enabled.MethodName != null ? (bool)type.GetMethod(enabled.MethodName).Invoke(this.SelectedObject, null) : enabled.Enabled;
				if (Find<FocusAttribute>(property) != null)
					focus = editor;

				AdditionalInformationAttribute information = Find<AdditionalInformationAttribute>(property);
				if (information != null)
				{
					Color color = information.Color == AdditionalInformationColor.Blue ? Color.Blue : Color.Gray;
					Label note = information.Location == AdditionalInformationLocation.Right
						? AddLabel(information.Text, right + 6, y + 3, this.ClientSize.Width - right - 6 - Gap, color)
						: AddLabel(information.Text, x, bottom + 2, this.ClientSize.Width - x - Gap, color);
					bottom = Math.Max(bottom, note.Bottom);
				}
				y = bottom + 6;
			}

			footer.TabIndex = tabIndex;
			this.ClientSize = new Size(this.ClientSize.Width, y + Gap + footer.Height);
			if (focus != null)
				this.ActiveControl = focus;
			base.OnLoad(e);
		}

		/// <summary>
		/// Checks every row; on the first failure shows the message and focuses that editor,
		/// otherwise writes every value back and ends the (modal) dialog with DialogResult.OK.
		/// </summary>
		private void footer_OkClicked(object sender, EventArgs e)
		{
			object[] values = new object[this.rows.Count];
			for (int i = 0; i < this.rows.Count; i++)
			{
				string error = Check(this.rows[i], out values[i]);
				if (error != null)
				{
					MessageBoxes.AlertExclamation(this.Text, error);
					this.rows[i].Editor.Focus();
					return;
				}
			}
			for (int i = 0; i < this.rows.Count; i++)
				this.rows[i].Property.SetValue(this.SelectedObject, values[i], null);
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Reads the row's entered value; returns the error text, or null when the value is valid.
		/// </summary>
		private string Check(Row row, out object value)
		{
			PropertyInfo property = row.Property;
			NumericUpDown number = row.Editor as NumericUpDown;
			if (number != null)
			{
				// The typed text is checked before the control corrects it, so an entry out of
				// range is refused instead of silently changed.
				if (!InRange(number) || (row.Second != null && !InRange(row.Second)))
				{
					value = null;
					return string.Format("{0} must be a number from {1} to {2}.", row.Text, number.Minimum, number.Maximum);
				}
				value = row.Second != null ? new Size((int)number.Value, (int)row.Second.Value) : Convert.ChangeType(number.Value, property.PropertyType);
			}
			else if (row.Editor is CheckBox)
				value = ((CheckBox)row.Editor).Checked;
			else
				value = row.Editor.Text;

			LengthRangeAttribute length = Find<LengthRangeAttribute>(property);
			if (length != null)
			{
				int count = value is string ? ((string)value).Length : 0;
				if (count < length.Min || count > length.Max)
					return string.Format("{0} must be from {1} to {2} characters long.", row.Text, length.Min, length.Max);
			}
			FieldValidatorAttribute validator = Find<FieldValidatorAttribute>(property);
			if (validator != null)
				return ((FieldValidator)Activator.CreateInstance(validator.ValidatorType, true)).Validate(property, this.SelectedObject, property.GetValue(this.SelectedObject, null), value, this.CollectionItems);
			return null;
		}

		private static bool InRange(NumericUpDown number)
		{
			decimal entered;
			return decimal.TryParse(number.Text, out entered) && entered >= number.Minimum && entered <= number.Maximum;
		}

		private static NumericUpDown CreateNumber(decimal minimum, decimal maximum, object value)
		{
			NumericUpDown number = new EnteredNumber();
			number.Minimum = minimum;
			number.Maximum = maximum;
			number.Value = Math.Max(minimum, Math.Min(maximum, Convert.ToDecimal(value)));
			return number;
		}

		/// <summary>
		/// Adds a label wrapped at <paramref name="width"/>, as high as its text needs.
		/// </summary>
		private Label AddLabel(string text, int x, int y, int width, Color color)
		{
			Label label = new Label();
			label.Text = text;
			label.ForeColor = color;
			label.Location = new Point(x, y);
			label.Size = TextRenderer.MeasureText(text, this.Font, new Size(width, 0), TextFormatFlags.WordBreak);
			this.Controls.Add(label);
			return label;
		}

		internal static T Find<T>(MemberInfo member) where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(member, typeof(T));
		}

		/// <summary>
		/// One edited property: its label text without the accelerator and its editor (Second is
		/// the height editor of a Size).
		/// </summary>
		private class Row
		{
			public Row(PropertyInfo property, string text)
			{
				this.Property = property;
				this.Text = text;
			}

			public PropertyInfo Property;
			public string Text;
			public Control Editor;
			public NumericUpDown Second;
		}

		/// <summary>
		/// A NumericUpDown that leaves a typed number outside its range as it is, for Check to refuse,
		/// instead of correcting it. UpdateEditText clears ChangingText, which Mono leaves set when the
		/// text it writes is unchanged, so that the next key typed counts as an edit and reaches Value.
		/// </summary>
		private class EnteredNumber : NumericUpDown
		{
			protected override void ValidateEditText()
			{
				if (InRange(this))
					base.ValidateEditText();
			}

			protected override void UpdateEditText()
			{
				if (!this.UserEdit || InRange(this))
					base.UpdateEditText();
				this.ChangingText = false;
			}
		}
	}
}
