using System;
using System.Windows.Forms;

namespace Elvito.Diamond
{
	/// <summary>
	/// The window text of the ObjectEditorDialog that edits the class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EditorDialogWindowAttribute : Attribute
	{
		public EditorDialogWindowAttribute(string title)
		{
			this.Title = title;
		}

		public string Title { get; private set; }
	}

	/// <summary>
	/// The header band at the top of the dialog. The image is a manifest resource of the edited
	/// object's assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EditorDialogHeaderAttribute : Attribute
	{
		public bool ShowHeader { get; set; }

		public string HeaderTitle { get; set; }

		public string HeaderDescription { get; set; }

		public string HeaderImageNamespacePath { get; set; }
	}

	/// <summary>
	/// The window icon of the dialog, a manifest resource of the edited object's assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EditorDialogIconAttribute : Attribute
	{
		public EditorDialogIconAttribute(string resourcePath)
		{
			this.ResourcePath = resourcePath;
		}

		public string ResourcePath { get; private set; }
	}

	/// <summary>
	/// The width of the dialog in pixels.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EditorDialogWidthAttribute : Attribute
	{
		public EditorDialogWidthAttribute(int width)
		{
			this.Width = width;
		}

		public int Width { get; private set; }
	}

	/// <summary>
	/// The text of the OK button when the dialog's OKButtonText is not set.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EditorDialogFooterAttribute : Attribute
	{
		public EditorDialogFooterAttribute(string okButtonText)
		{
			this.OKButtonText = okButtonText;
		}

		public string OKButtonText { get; private set; }
	}

	/// <summary>
	/// Sort options of the rows. The rows always follow SortOrder, so the flags have no effect.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SortOptionsAttribute : Attribute
	{
		public SortOptionsAttribute(bool alphabetical, bool descending)
		{
		}
	}

	/// <summary>
	/// The position of the property's row in the dialog, lowest first.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SortOrderAttribute : Attribute
	{
		public SortOrderAttribute(int order)
		{
			this.Order = order;
		}

		public int Order { get; private set; }
	}

	/// <summary>
	/// The label of the property's row; without it the property name is shown.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class DisplayTextAttribute : Attribute
	{
		public DisplayTextAttribute(string text)
		{
			this.Text = text;
		}

		public string Text { get; private set; }
	}

	/// <summary>
	/// The property's editor has the focus when the dialog opens.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class FocusAttribute : Attribute
	{
	}

	/// <summary>
	/// Alt and this letter of the label move the focus to the property's editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class AcceleratorAttribute : Attribute
	{
		public AcceleratorAttribute(char key)
		{
			this.Key = key;
		}

		public char Key { get; private set; }
	}

	/// <summary>
	/// The allowed length of a string property, checked on OK (null counts as empty).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class LengthRangeAttribute : Attribute
	{
		public LengthRangeAttribute(int min, int max)
		{
			this.Min = min;
			this.Max = max;
		}

		public int Min { get; private set; }

		public int Max { get; private set; }
	}

	/// <summary>
	/// The range, decimal places and step of a numeric property's editor, checked on OK.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NumericRangeAttribute : Attribute
	{
		public NumericRangeAttribute(double min, double max, int decimals, double increment)
		{
			this.Min = min;
			this.Max = max;
			this.Decimals = decimals;
			this.Increment = increment;
		}

		public double Min { get; private set; }

		public double Max { get; private set; }

		public int Decimals { get; private set; }

		public double Increment { get; private set; }
	}

	/// <summary>
	/// The width of the property's editor in pixels; without it the editor fills the row.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class EditorWidthAttribute : Attribute
	{
		public EditorWidthAttribute(int width)
		{
			this.Width = width;
		}

		public int Width { get; private set; }
	}

	/// <summary>
	/// Edits a string property in a multi-line text box of the given height.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class MultilineAttribute : Attribute
	{
		public MultilineAttribute(int height, bool acceptsTab, bool acceptsReturn, bool wordWrap, ScrollBars scrollBars, bool readOnly)
		{
			this.Height = height;
			this.AcceptsTab = acceptsTab;
			this.AcceptsReturn = acceptsReturn;
			this.WordWrap = wordWrap;
			this.ScrollBars = scrollBars;
			this.ReadOnly = readOnly;
		}

		public int Height { get; private set; }

		public bool AcceptsTab { get; private set; }

		public bool AcceptsReturn { get; private set; }

		public bool WordWrap { get; private set; }

		public ScrollBars ScrollBars { get; private set; }

		public bool ReadOnly { get; private set; }
	}

	/// <summary>
	/// Masks the text of a string property's editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class PasswordAttribute : Attribute
	{
	}

	/// <summary>
	/// Whether the property's editor is enabled: the result of the named public parameterless
	/// bool method of the edited object, or the given value when no method is named.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class EditorEnabledAttribute : Attribute
	{
		public EditorEnabledAttribute(bool enabled)
		{
			this.Enabled = enabled;
		}

		public bool Enabled { get; private set; }

		public string MethodName { get; set; }
	}

	/// <summary>
	/// The FieldValidator that checks the property's entered value on OK.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class FieldValidatorAttribute : Attribute
	{
		public FieldValidatorAttribute(Type validatorType)
		{
			this.ValidatorType = validatorType;
		}

		public Type ValidatorType { get; private set; }
	}

	/// <summary>
	/// A note shown right of or below the property's editor. The indent and wrap flag (0 and true
	/// at every use) have no effect: notes always wrap at the edge of the dialog.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class AdditionalInformationAttribute : Attribute
	{
		public AdditionalInformationAttribute(string text, AdditionalInformationLocation location, int indent, bool wrap, AdditionalInformationColor color)
		{
			this.Text = text;
			this.Location = location;
			this.Color = color;
		}

		public string Text { get; private set; }

		public AdditionalInformationLocation Location { get; private set; }

		public AdditionalInformationColor Color { get; private set; }
	}

	/// <summary>
	/// A column of the ObjectCollectionEditorControl showing the property's value. Columns are
	/// compared as text, the only sort type there is.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class CollectionColumnAttribute : Attribute
	{
		public CollectionColumnAttribute(int width, int order, string header, SortDataType sortDataType)
		{
			this.Width = width;
			this.Order = order;
			this.Header = header;
		}

		public int Width { get; private set; }

		public int Order { get; private set; }

		public string Header { get; private set; }
	}
}
