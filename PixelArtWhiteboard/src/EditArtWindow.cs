/*
 * Backs the Edit Art dialog, and its attributes describe how each property is shown and checked.
 * The defaults are a 32 by 32 canvas with one frame. The Name field is editable only while IsNew
 * is true, through the method named in its attribute. The nested validator turns names that
 * contain path-like sequences into an error message.
 */
using Elvito.Diamond;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace PixelArtWhiteboard
{
    [EditorDialogWindow("Edit Art"), EditorDialogHeader(ShowHeader = true, HeaderTitle = "Edit Art", HeaderDescription = "Use the controls below to edit details about the artwork.", HeaderImageNamespacePath = "PixelArtWhiteboard.Images.Edit.png"), EditorDialogIcon("PixelArtWhiteboard.MainIcon.ico"), EditorDialogWidth(350), Serializable, SortOptions(false, false)]
    public class EditArtWindow
    {
        private string memberName;
        private Size memberSize = new Size(32, 32);
        private byte memberFrameCount = 1;
        
        public bool IsNew = true;


        public EditArtWindow()
        {
        }


        [SortOrder(0), Focus, DisplayText("Name"), LengthRange(1, 400), EditorEnabled(true, MethodName = "IsNewMethod"), FieldValidator(typeof(ValidateName))]
        public string Name
        {
            get { return memberName; }
            set { memberName = value; }
        }

        /// <summary>
        /// The EditorEnabled attribute on Name refers to this method by its name as a string, so
        /// renaming the method means changing that string too.
        /// </summary>
        public bool IsNewMethod()
        {
            return IsNew;
        }

        [DisplayText("Pixel Size"), SortOrder(1)]
        public Size Size
        {
            get { return memberSize; }
            set { memberSize = value; }
        }

        /// <summary>
        /// The range of 1 to 128 matches the frame count that the server accepts when art is
        /// created.
        /// </summary>
        [NumericRange(1.0, 128.0, 0, 1.0), SortOrder(2), DisplayText("Frame Count"), EditorWidth(80)]
        public byte FrameCount
        {
            get { return memberFrameCount; }
            set { memberFrameCount = value; }
        }

        internal class ValidateName : FieldValidator
        {
            /// <summary>
            /// Returns an error text when the new name contains "..", a backslash or a slash, which
            /// are the same sequences the server rejects. Returns null when the name passes.
            /// </summary>
            public override string Validate(object propertyField, object selectedObject, object oldValue, object newValue, IList allCllectionItems)
            {
                string name = (newValue as string);
                if (name.ContainsAny(new string[] { "..", "\\", "/" }, false) == true)
                {
                    return "Contains invalid character (.., \\ or /)";
                }
                return null;
            }
        }
    }
}
