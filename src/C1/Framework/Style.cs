using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.Win.SplitContainer;

namespace C1.Framework
{
	#region Thickness, Corners, Alignment

	/// <summary>
	/// The widths of the four sides of a border or a padding.
	/// </summary>
	internal struct Thickness
	{
		public int Left, Top, Right, Bottom;

		public Thickness(int all) : this(all, all, all, all)
		{
		}

		public Thickness(int left, int top, int right, int bottom)
		{
			this.Left = left;
			this.Top = top;
			this.Right = right;
			this.Bottom = bottom;
		}

		public static explicit operator Thickness(int all)
		{
			return new Thickness(all);
		}
	}

	/// <summary>
	/// The radii of the four rounded corners of an element.
	/// </summary>
	internal struct Corners
	{
		public int TopLeft, TopRight, BottomLeft, BottomRight;

		public Corners(int topLeft, int topRight, int bottomLeft, int bottomRight)
		{
			this.TopLeft = topLeft;
			this.TopRight = topRight;
			this.BottomLeft = bottomLeft;
			this.BottomRight = bottomRight;
		}

		public bool IsEmpty
		{
			get { return this.TopLeft <= 0 && this.TopRight <= 0 && this.BottomLeft <= 0 && this.BottomRight <= 0; }
		}

		public static explicit operator Corners(int all)
		{
			return new Corners(all, all, all, all);
		}
	}

	/// <summary>
	/// Horizontal placement of text inside its element.
	/// </summary>
	internal enum Alignment
	{
		Near,
		Center,
		Far
	}

	#endregion

	#region Style

	/// <summary>
	/// Display attributes of an element. Only the attributes that were set are stored, so a state
	/// part (Hot, Pressed, Disabled) overrides only what it sets.
	/// </summary>
	internal class Style
	{
		internal static readonly Style Empty = new Style();

		private Dictionary<string, object> values = new Dictionary<string, object>();
		private Style hot;
		private Style pressed;
		private Style disabled;

		public Color BackColor { get { return this.Get<Color>(); } set { this.Set(value); } }
		public Color ForeColor { get { return this.Get<Color>(); } set { this.Set(value); } }
		public Color BorderColor { get { return this.Get<Color>(); } set { this.Set(value); } }
		public Font Font { get { return this.Get<Font>(); } set { this.Set(value); } }
		public Image BackImage { get { return this.Get<Image>(); } set { this.Set(value); } }
		public Thickness Border { get { return this.Get<Thickness>(); } set { this.Set(value); } }
		public Thickness Padding { get { return this.Get<Thickness>(); } set { this.Set(value); } }
		public Corners Corners { get { return this.Get<Corners>(); } set { this.Set(value); } }
		public Alignment HorizontalAlignment { get { return this.Get<Alignment>(); } set { this.Set(value); } }
		public Cursor Cursor { get { return this.Get<Cursor>(); } set { this.Set(value); } }
		public Size ChildSpacing { get { return this.Get<Size>(); } set { this.Set(value); } }

		/// <summary>
		/// The part applied while the mouse is over the element.
		/// </summary>
		public Style Hot
		{
			get { return this.hot ?? (this.hot = new Style()); }
		}

		/// <summary>
		/// The part applied while the element is pressed.
		/// </summary>
		public Style Pressed
		{
			get { return this.pressed ?? (this.pressed = new Style()); }
		}

		/// <summary>
		/// The part applied while the element is disabled.
		/// </summary>
		public Style Disabled
		{
			get { return this.disabled ?? (this.disabled = new Style()); }
		}

		private T Get<T>([CallerMemberName] string name = null)
		{
			object value;
			return this.values.TryGetValue(name, out value) ? (T)value : default(T);
		}

		private void Set(object value, [CallerMemberName] string name = null)
		{
			// Setting a null reference clears the attribute, so a part falls back to the base.
			if (value == null)
				this.values.Remove(name);
			else
				this.values[name] = value;
		}

		/// <summary>
		/// A copy whose attributes and state parts are its own.
		/// </summary>
		public Style Clone()
		{
			Style style = new Style();
			style.values = new Dictionary<string, object>(this.values);
			style.hot = this.hot == null ? null : this.hot.Clone();
			style.pressed = this.pressed == null ? null : this.pressed.Clone();
			style.disabled = this.disabled == null ? null : this.disabled.Clone();
			return style;
		}

		/// <summary>
		/// This style with the attributes that the part sets laid over it.
		/// </summary>
		internal Style Merge(Style part)
		{
			if (part == null || part.values.Count == 0)
				return this;
			Style style = this.Clone();
			foreach (KeyValuePair<string, object> pair in part.values)
			{
				// An empty colour in a part means "not set".
				if (!(pair.Value is Color) || !((Color)pair.Value).IsEmpty)
					style.values[pair.Key] = pair.Value;
			}
			return style;
		}

		/// <summary>
		/// Grows a content rectangle by the border and the padding.
		/// </summary>
		public Rectangle Inflate(Rectangle rect)
		{
			Thickness b = this.Border, p = this.Padding;
			return new Rectangle(rect.X - b.Left - p.Left, rect.Y - b.Top - p.Top,
				rect.Width + b.Left + p.Left + b.Right + p.Right, rect.Height + b.Top + p.Top + b.Bottom + p.Bottom);
		}

		/// <summary>
		/// Shrinks an element rectangle by the border and the padding, never below an empty size.
		/// </summary>
		internal Rectangle Deflate(Rectangle rect)
		{
			Thickness b = this.Border, p = this.Padding;
			int left = b.Left + p.Left, top = b.Top + p.Top;
			return new Rectangle(rect.X + left, rect.Y + top,
				Math.Max(0, rect.Width - left - b.Right - p.Right), Math.Max(0, rect.Height - top - b.Bottom - p.Bottom));
		}
	}

	#endregion

	#region StyleSet

	/// <summary>
	/// The shared styles of the split container elements, by key. Callers clone an entry before
	/// changing it.
	/// </summary>
	internal class StyleSet
	{
		/// <summary>
		/// The two marker colours of <see cref="CloseButtonImage"/>.
		/// </summary>
		internal static readonly Color CloseImageColor = Color.FromArgb(255, 0, 0, 0);
		internal static readonly Color CloseImageInnerColor = Color.FromArgb(255, 255, 255, 255);

		internal static readonly Color SystemCollapsingAreaColor = SystemColors.ControlLight;
		internal static readonly Color SystemCollapsingCueColor = SystemColors.ControlDarkDark;
		internal static readonly Color SystemFixedLineColor = SystemColors.ControlDark;
		internal static readonly Color SystemSplitterColor = SystemColors.Control;

		private static StyleSet instance;
		private static Image closeButtonImage;
		private Dictionary<ScStyles, Style> styles = new Dictionary<ScStyles, Style>();

		private StyleSet()
		{
			foreach (ScStyles key in Enum.GetValues(typeof(ScStyles)))
				this.styles[key] = new Style();
			this.styles[ScStyles.CollapsingHandle].Cursor = Cursors.Hand;
		}

		public static StyleSet Instance
		{
			get { return instance ?? (instance = new StyleSet()); }
		}

		public Style this[ScStyles key]
		{
			get { return this.styles[key]; }
		}

		/// <summary>
		/// The close glyph: a cross drawn in <see cref="CloseImageColor"/> with a centre line in
		/// <see cref="CloseImageInnerColor"/>, on a transparent background.
		/// </summary>
		public static Image CloseButtonImage
		{
			get
			{
				if (closeButtonImage == null)
				{
					int size = LayoutConstants.ButtonSize;
					Bitmap bmp = new Bitmap(size, size);
					for (int i = 0; i < size; i++)
					{
						for (int d = -1; d <= 1; d += 2)
						{
							if (i + d < 0 || i + d >= size)
								continue;
							bmp.SetPixel(i + d, i, CloseImageColor);
							bmp.SetPixel(size - 1 - i - d, i, CloseImageColor);
						}
					}
					// The centre line is drawn last, so it wins where the two strokes cross.
					for (int i = 0; i < size; i++)
					{
						bmp.SetPixel(i, i, CloseImageInnerColor);
						bmp.SetPixel(size - 1 - i, i, CloseImageInnerColor);
					}
					closeButtonImage = bmp;
				}
				return closeButtonImage;
			}
		}
	}

	#endregion

	#region DrawUtil

	internal static class DrawUtil
	{
		/// <summary>
		/// A rectangle path with rounded corners. For a border drawn with a pen, the right and
		/// bottom edges are moved in by one pixel so the outline stays inside the rectangle.
		/// </summary>
		public static GraphicsPath CreatePath(Corners corners, bool forBorder, Rectangle rect)
		{
			if (forBorder)
			{
				rect.Width -= 1;
				rect.Height -= 1;
			}
			GraphicsPath path = new GraphicsPath();
			int max = Math.Min(rect.Width, rect.Height);
			AddCorner(path, rect.X, rect.Y, corners.TopLeft, max, 180);
			AddCorner(path, rect.Right, rect.Y, corners.TopRight, max, 270);
			AddCorner(path, rect.Right, rect.Bottom, corners.BottomRight, max, 0);
			AddCorner(path, rect.X, rect.Bottom, corners.BottomLeft, max, 90);
			path.CloseFigure();
			return path;
		}

		private static void AddCorner(GraphicsPath path, int x, int y, int radius, int max, int angle)
		{
			int d = Math.Min(radius * 2, max);
			if (d <= 0)
			{
				path.AddLine(x, y, x, y);
				return;
			}
			// The arc's box sits inside the rectangle at this corner.
			int bx = angle == 180 || angle == 90 ? x : x - d;
			int by = angle == 180 || angle == 270 ? y : y - d;
			path.AddArc(bx, by, d, d, angle, 90);
		}
	}

	#endregion
}
