/*
 * Crop holds four margins, each zero or more, and shrinks rectangles by them, moving the origin in
 * by left and top and narrowing the size by both pairs. The constructor and every setter reject
 * negatives and then recompute hasValue, so the flag stays true exactly when any margin is
 * non-zero and callers can skip cropping when it is false.
 */
using System;
using System.ComponentModel;

using Microsoft.Xna.Framework;

namespace Evnelin
{
	/// <summary>
	/// Represents a structure defining 4 values for cropping a texture.
	/// </summary>
	[Serializable]
	public struct Crop

	{
		/// <summary>
		/// Initializes a new instance of the Crop class.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="top">The top.</param>
		/// <param name="right">The right.</param>
		/// <param name="bottom">The bottom.</param>
		public Crop(int left, int top, int right, int bottom)

		{
			// Zero is allowed on every side, so an all-zero Crop is valid and simply leaves
			// hasValue false, the same as the default struct value.
			if (left < 0 || right < 0 || top < 0 || bottom < 0)
				throw new ArgumentException("Crop structure initialization failed. left, top, right and bottom must all be greater than or equal to zero.");
			this.memberLeft = left;
			this.memberRight = right;
			this.memberBottom = bottom;
			this.memberTop = top;
			// For example, Crop(0, 2, 0, 0) sets hasValue true, while Crop(0, 0, 0, 0) leaves it
			// false.
			this.hasValue = left > 0 || right > 0 || top > 0 || bottom > 0;
		}

		[Description("The amount to crop from the top, down.")]
		[DisplayName("Top")]
		[Category("Appearance")]
		[Browsable(true)]
		[DefaultValue(0)]
		public int Top
		{
			get { return memberTop; }
			set
			{
				if (value < 0)
					throw new ArgumentException("Crop value must be greater than zero.");
				this.memberTop = value;
				// The flag is rebuilt from all four margins, so setting the last non-zero margin
				// back to 0 clears it.
				this.hasValue = this.memberLeft > 0 || this.memberRight > 0 || this.memberTop > 0 || this.memberBottom > 0;
			}
		}

		[DefaultValue(0)]
		[Browsable(true)]
		[DisplayName("Bottom")]
		[Description("The amount to crop from the bottom, up")]
		[Category("Appearance")]
		public int Bottom
		{
			get { return memberBottom; }
			set
			{
				if (value < 0)
					throw new ArgumentException("Crop value must be greater than zero.");
				this.memberBottom = value;
				this.hasValue = this.memberLeft > 0 || this.memberRight > 0 || this.memberTop > 0 || this.memberBottom > 0;
			}
		}

		[DefaultValue(0)]
		[DisplayName("Left")]
		[Description("The amount to crop from the left, right")]
		[Category("Appearance")]
		[Browsable(true)]
		public int Left
		{
			get { return memberLeft; }
			set
			{
				if (value < 0)
					throw new ArgumentException("Crop value must be greater than zero.");
				this.memberLeft = value;
				this.hasValue = this.memberLeft > 0 || this.memberRight > 0 || this.memberTop > 0 || this.memberBottom > 0;
			}
		}

		[Category("Appearance")]
		[DisplayName("Right")]
		[Description("The amount to crop from the right, left")]
		[Browsable(true)]
		[DefaultValue(0)]
		public int Right
		{
			get { return memberRight; }
			set
			{
				if (value < 0)
					throw new ArgumentException("Crop value must be greater than zero.");
				this.memberRight = value;
				this.hasValue = this.memberLeft > 0 || this.memberRight > 0 || this.memberTop > 0 || this.memberBottom > 0;
			}
		}

		/// <summary>
		/// Example: area (10, 20, 100, 50) with left 5, top 3, right 10, bottom 4 gives (15, 23,
		/// 85, 43); if the margins exceed the size, width or height clamps to 0 but X and Y still
		/// shift.
		/// </summary>
		public Rectangle CropRectangle(Rectangle area)
		{
			area.X += memberLeft;
			area.Y += memberTop;
			area.Width -= (memberLeft + memberRight);
			area.Height -= (memberTop + memberBottom);
			if (area.Width < 0) area.Width = 0;
			if (area.Height < 0) area.Height = 0;
			return area;
		}

		/// <summary>
		/// Same arithmetic applied directly to the caller's rectangle instead of returning a
		/// modified copy.
		/// </summary>
		public void CropRectangle(ref Rectangle area)
		{
			area.X += memberLeft;
			area.Y += memberTop;
			area.Width -= (memberLeft + memberRight);
			area.Height -= (memberTop + memberBottom);
			if (area.Width < 0) area.Width = 0;
			if (area.Height < 0) area.Height = 0;
		}

		/// <summary>
		/// Writing these fields directly skips the negative check and does not refresh hasValue.
		/// </summary>
		internal bool hasValue;

		internal int memberTop;

		internal int memberBottom;

		internal int memberLeft;

		internal int memberRight;
	}
}
