using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Framework
{
	#region Element

	/// <summary>
	/// A node of the retained element tree that the split container lays out, paints and routes
	/// the mouse to. Bounds are in the container's client coordinates.
	/// </summary>
	internal class Element
	{
		private Element parent;
		private ElementCollection children;
		private Style style;
		private Rectangle bounds;
		private int wantedWidth = -1;
		private int wantedHeight = -1;
		private bool visible = true;
		private bool? rightToLeft;

		/// <summary>
		/// The side a <see cref="DockPanel"/> docks this element to; kept when it is re-added.
		/// </summary>
		internal DockStyle DockSide = DockStyle.Top;

		public Element Parent
		{
			get { return this.parent; }
			internal set { this.parent = value; }
		}

		public ElementCollection Children
		{
			get { return this.children ?? (this.children = new ElementCollection(this)); }
		}

		public Style Style
		{
			get { return this.style; }
			set { this.style = value; }
		}

		/// <summary>
		/// The style for the element's current state; never null.
		/// </summary>
		public virtual Style RenderStyle
		{
			get { return this.style ?? Style.Empty; }
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}

		public bool HitTestable { get; set; }

		/// <summary>
		/// Right to left layout; an element that was not set follows its parent.
		/// </summary>
		public bool RightToLeft
		{
			get { return this.rightToLeft ?? (this.parent != null && this.parent.RightToLeft); }
			set { this.rightToLeft = value; }
		}

		/// <summary>
		/// Set when the element needs a new layout; cleared by <see cref="Layout"/>.
		/// </summary>
		public bool IsDirty { get; set; }

		public Rectangle Bounds
		{
			get { return this.bounds; }
		}

		/// <summary>
		/// The wanted width a parent reads; after layout, the laid out width.
		/// </summary>
		public int Width
		{
			get { return this.bounds.Width; }
			set { this.wantedWidth = this.bounds.Width = value; }
		}

		public int Height
		{
			get { return this.bounds.Height; }
			set { this.wantedHeight = this.bounds.Height = value; }
		}

		public Size Size
		{
			get { return this.bounds.Size; }
			set
			{
				this.Width = value.Width;
				this.Height = value.Height;
			}
		}

		internal bool HasWidth
		{
			get { return this.wantedWidth >= 0; }
		}

		internal bool HasHeight
		{
			get { return this.wantedHeight >= 0; }
		}

		/// <summary>
		/// The size the element wants: what was set, else what its content needs.
		/// </summary>
		internal Size GetWantedSize(Graphics g)
		{
			Size size = (this.HasWidth && this.HasHeight) ? Size.Empty : this.MeasureContent(g);
			return new Size(this.HasWidth ? this.wantedWidth : size.Width, this.HasHeight ? this.wantedHeight : size.Height);
		}

		protected virtual Size MeasureContent(Graphics g)
		{
			return Size.Empty;
		}

		/// <summary>
		/// Places the element and lays out its children inside its border and padding.
		/// </summary>
		public void SetBounds(Graphics g, Rectangle rect)
		{
			this.bounds = rect;
			this.Layout(g);
		}

		public virtual void Layout(Graphics g)
		{
			this.LayoutChildren(g);
			this.IsDirty = false;
		}

		protected virtual void LayoutChildren(Graphics g)
		{
		}

		internal Rectangle ContentBounds
		{
			get { return this.RenderStyle.Deflate(this.bounds); }
		}

		/// <summary>
		/// Paints the back colour, the back image centred, the border, then the content and the
		/// children.
		/// </summary>
		public void Render(Graphics g)
		{
			if (!this.visible || this.bounds.Width <= 0 || this.bounds.Height <= 0)
				return;

			Style s = this.RenderStyle;
			Corners corners = s.Corners;
			Color back = s.BackColor;
			if (!back.IsEmpty && back.A > 0)
			{
				using (Brush brush = new SolidBrush(back))
				{
					if (corners.IsEmpty)
						g.FillRectangle(brush, this.bounds);
					else
						using (GraphicsPath path = DrawUtil.CreatePath(corners, false, this.bounds))
							g.FillPath(brush, path);
				}
			}

			Image image = s.BackImage;
			if (image != null)
				g.DrawImage(image, this.bounds.X + (this.bounds.Width - image.Width) / 2,
					this.bounds.Y + (this.bounds.Height - image.Height) / 2, image.Width, image.Height);

			Thickness b = s.Border;
			if (!s.BorderColor.IsEmpty && (b.Left > 0 || b.Top > 0 || b.Right > 0 || b.Bottom > 0))
			{
				using (Brush brush = new SolidBrush(s.BorderColor))
				{
					if (corners.IsEmpty)
					{
						Rectangle r = this.bounds;
						g.FillRectangle(brush, r.X, r.Y, r.Width, b.Top);
						g.FillRectangle(brush, r.X, r.Bottom - b.Bottom, r.Width, b.Bottom);
						g.FillRectangle(brush, r.X, r.Y, b.Left, r.Height);
						g.FillRectangle(brush, r.Right - b.Right, r.Y, b.Right, r.Height);
					}
					else
					{
						using (Pen pen = new Pen(brush, Math.Max(1, b.Left)))
						using (GraphicsPath path = DrawUtil.CreatePath(corners, true, this.bounds))
						{
							pen.Alignment = PenAlignment.Inset;
							g.DrawPath(pen, path);
						}
					}
				}
			}

			Rectangle content = s.Deflate(this.bounds);
			this.RenderContent(g, content);
			this.RenderChildren(g, content);
		}

		public virtual void RenderContent(Graphics g, Rectangle rcContent)
		{
		}

		public virtual void RenderChildren(Graphics g, Rectangle rcContent)
		{
			if (this.children != null)
				foreach (Element child in this.children)
					child.Render(g);
		}

		public virtual void OnMouseDown(MouseEventArgs e)
		{
		}

		public virtual void OnMouseMove(MouseEventArgs e)
		{
		}

		public virtual void OnMouseUp(MouseEventArgs e)
		{
		}

		public virtual void OnClick(EventArgs e)
		{
		}

		public virtual void OnDoubleClick(EventArgs e)
		{
		}
	}

	/// <summary>
	/// The children of an element; adding one sets its parent.
	/// </summary>
	internal class ElementCollection : Collection<Element>
	{
		private Element owner;

		internal ElementCollection(Element owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem(int index, Element item)
		{
			base.InsertItem(index, item);
			item.Parent = this.owner;
		}

		protected override void RemoveItem(int index)
		{
			this[index].Parent = null;
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			foreach (Element item in this)
				item.Parent = null;
			base.ClearItems();
		}
	}

	#endregion

	#region Panels

	/// <summary>
	/// An element that holds others; with no size set, it wants what its children need.
	/// </summary>
	internal class BasePanel : Element
	{
		public BasePanel()
		{
		}

		public BasePanel(Style style)
		{
			this.Style = style;
		}
	}

	/// <summary>
	/// Docks its children Top, Bottom, Left or Right by their height or width, in list order; a
	/// Fill child takes what the others leave wherever it stands in the list. Under right to left
	/// layout, Left and Right are swapped. It takes the mouse where no child does.
	/// </summary>
	internal class DockPanel : BasePanel
	{
		public DockPanel()
		{
			this.HitTestable = true;
		}

		public void AddChild(Element child, DockStyle dock)
		{
			child.DockSide = dock;
			this.Children.Add(child);
		}

		private DockStyle GetDock(Element child)
		{
			DockStyle dock = child.DockSide;
			if (this.RightToLeft && (dock == DockStyle.Left || dock == DockStyle.Right))
				dock = dock == DockStyle.Left ? DockStyle.Right : DockStyle.Left;
			return dock;
		}

		protected override Size MeasureContent(Graphics g)
		{
			int usedWidth = 0, usedHeight = 0, maxWidth = 0, maxHeight = 0;
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (Element child in this.Children)
				{
					DockStyle dock = child.DockSide;
					if (!child.Visible || (dock == DockStyle.Fill) != (pass == 1))
						continue;
					Size size = child.GetWantedSize(g);
					if (dock == DockStyle.Left || dock == DockStyle.Right)
					{
						maxHeight = Math.Max(maxHeight, usedHeight + size.Height);
						usedWidth += size.Width;
					}
					else if (dock == DockStyle.Fill)
					{
						maxWidth = Math.Max(maxWidth, usedWidth + size.Width);
						maxHeight = Math.Max(maxHeight, usedHeight + size.Height);
					}
					else
					{
						maxWidth = Math.Max(maxWidth, usedWidth + size.Width);
						usedHeight += size.Height;
					}
				}
			}
			Rectangle rect = this.RenderStyle.Inflate(new Rectangle(0, 0, Math.Max(maxWidth, usedWidth), Math.Max(maxHeight, usedHeight)));
			return rect.Size;
		}

		protected override void LayoutChildren(Graphics g)
		{
			Rectangle rc = this.ContentBounds;
			foreach (Element child in this.Children)
			{
				if (!child.Visible || child.DockSide == DockStyle.Fill)
					continue;
				Size size = child.GetWantedSize(g);
				int h = Math.Min(size.Height, rc.Height), w = Math.Min(size.Width, rc.Width);
				Rectangle r;
				switch (this.GetDock(child))
				{
					case DockStyle.Bottom:
						r = new Rectangle(rc.X, rc.Bottom - h, rc.Width, h);
						rc.Height -= h;
						break;
					case DockStyle.Left:
						r = new Rectangle(rc.X, rc.Y, w, rc.Height);
						rc.X += w;
						rc.Width -= w;
						break;
					case DockStyle.Right:
						r = new Rectangle(rc.Right - w, rc.Y, w, rc.Height);
						rc.Width -= w;
						break;
					default:
						r = new Rectangle(rc.X, rc.Y, rc.Width, h);
						rc.Y += h;
						rc.Height -= h;
						break;
				}
				child.SetBounds(g, r);
			}
			foreach (Element child in this.Children)
			{
				if (child.Visible && child.DockSide == DockStyle.Fill)
					child.SetBounds(g, rc);
			}
		}
	}

	/// <summary>
	/// Lines its children up side by side, each centred across. A child with a width set keeps
	/// it; the children without one share the rest of the row. With none of those, the row is
	/// centred along.
	/// </summary>
	internal class RowPanel : BasePanel
	{
		public RowPanel()
		{
		}

		public RowPanel(Style style) : base(style)
		{
		}

		protected override Size MeasureContent(Graphics g)
		{
			int width = 0, height = 0, count = 0;
			foreach (Element child in this.Children)
			{
				if (!child.Visible)
					continue;
				Size size = child.GetWantedSize(g);
				width += size.Width;
				height = Math.Max(height, size.Height);
				count++;
			}
			if (count > 1)
				width += this.RenderStyle.ChildSpacing.Width * (count - 1);
			return this.RenderStyle.Inflate(new Rectangle(0, 0, width, height)).Size;
		}

		protected override void LayoutChildren(Graphics g)
		{
			Rectangle rc = this.ContentBounds;
			int spacing = this.RenderStyle.ChildSpacing.Width;
			int used = 0, count = 0, stretched = 0;
			// Only a child with a size set is measured; the others share what is left.
			Size[] sizes = new Size[this.Children.Count];
			for (int i = 0; i < sizes.Length; i++)
			{
				Element child = this.Children[i];
				if (!child.Visible)
					continue;
				if (child.HasWidth || child.HasHeight)
					sizes[i] = child.GetWantedSize(g);
				if (child.HasWidth)
					used += sizes[i].Width;
				else
					stretched++;
				count++;
			}
			if (count == 0)
				return;
			used += spacing * (count - 1);
			int rest = Math.Max(0, rc.Width - used);
			int x = rc.X + (stretched == 0 ? rest / 2 : 0);
			for (int i = 0; i < sizes.Length; i++)
			{
				Element child = this.Children[i];
				if (!child.Visible)
					continue;
				int w;
				if (child.HasWidth)
					w = sizes[i].Width;
				else
				{
					w = rest / stretched;
					rest -= w;
					stretched--;
				}
				w = Math.Max(0, Math.Min(w, rc.Right - x));
				int h = child.HasHeight ? Math.Min(sizes[i].Height, rc.Height) : rc.Height;
				child.SetBounds(g, new Rectangle(x, rc.Y + (rc.Height - h) / 2, w, h));
				x += w + spacing;
			}
		}
	}

	#endregion

	#region TextElement, ButtonElement

	/// <summary>
	/// A single line of text in the style's font, colour and horizontal alignment, vertically
	/// centred. An element without a font takes its parent's.
	/// </summary>
	internal class TextElement : Element
	{
		private const TextFormatFlags Flags = TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;

		public string Text { get; set; }

		private Font GetFont(Style style)
		{
			for (Element e = this; style.Font == null && e.Parent != null; e = e.Parent)
				style = e.Parent.RenderStyle;
			return style.Font ?? Control.DefaultFont;
		}

		/// <summary>
		/// The size of the text in the style's font; a width above zero wraps nothing and only
		/// bounds the measure.
		/// </summary>
		public Size Measure(Style style, Graphics g, string text, int width)
		{
			Size proposed = new Size(width > 0 ? width : int.MaxValue, int.MaxValue);
			return TextRenderer.MeasureText(g, text ?? string.Empty, this.GetFont(style), proposed, Flags);
		}

		protected override Size MeasureContent(Graphics g)
		{
			Style style = this.RenderStyle;
			return style.Inflate(new Rectangle(Point.Empty, this.Measure(style, g, this.Text, -1))).Size;
		}

		public override void RenderContent(Graphics g, Rectangle rcContent)
		{
			this.RenderContent(this.RenderStyle, g, this.Text, rcContent);
		}

		protected void RenderContent(Style style, Graphics g, string text, Rectangle rect)
		{
			TextFormatFlags flags = Flags | TextFormatFlags.VerticalCenter;
			if (style.HorizontalAlignment == Alignment.Center)
				flags |= TextFormatFlags.HorizontalCenter;
			else if (style.HorizontalAlignment == Alignment.Far)
				flags |= TextFormatFlags.Right;
			Color color = style.ForeColor.IsEmpty ? SystemColors.ControlText : style.ForeColor;
			TextRenderer.DrawText(g, text ?? string.Empty, this.GetFont(style), rect, color, flags);
		}
	}

	/// <summary>
	/// An element that takes the mouse and is drawn with its Hot or Pressed style while hot or
	/// pressed; hover sets IsHot, a left press IsPressed.
	/// </summary>
	internal class ButtonElement : Element
	{
		public ButtonElement()
		{
			this.HitTestable = true;
			this.IsEnabled = true;
		}

		public bool IsHot { get; set; }

		public bool IsPressed { get; set; }

		public bool IsEnabled { get; set; }

		public override Style RenderStyle
		{
			get
			{
				Style style = base.RenderStyle;
				if (this.Style == null)
					return style;
				if (!this.IsEnabled)
					return style.Merge(this.Style.Disabled);
				if (this.IsPressed)
					return style.Merge(this.Style.Pressed);
				return this.IsHot ? style.Merge(this.Style.Hot) : style;
			}
		}

		protected virtual void OnClick()
		{
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && this.IsEnabled)
				this.IsPressed = true;
		}
	}

	#endregion
}
