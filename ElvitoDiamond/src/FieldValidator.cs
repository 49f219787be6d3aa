using System.Collections;

namespace Elvito.Diamond
{
	/// <summary>
	/// Checks a value entered in the ObjectEditorDialog; named by a FieldValidatorAttribute and
	/// created through its parameterless constructor.
	/// </summary>
	public abstract class FieldValidator
	{
		/// <summary>
		/// Returns null when <paramref name="newValue"/> is valid, otherwise the error text.
		/// </summary>
		/// <param name="propertyField">The PropertyInfo of the edited property.</param>
		/// <param name="selectedObject">The edited object.</param>
		/// <param name="oldValue">The property's current value.</param>
		/// <param name="newValue">The entered value.</param>
		/// <param name="allCllectionItems">The list the object belongs to, or null outside a collection editor.</param>
		public abstract string Validate(object propertyField, object selectedObject, object oldValue, object newValue, IList allCllectionItems);
	}
}
