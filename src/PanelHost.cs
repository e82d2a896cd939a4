/*
 * Builds and styles the element tree drawn for one splitter panel. PanelHost holds an optional
 * collapsing strip and, while the panel is visible, a content area whose top can carry a
 * HeaderPanel. HeaderPanel lays out a text cell, a close button area and an optional line below,
 * and turns clicks into panel events at run time or into designer selection. HeaderContentPanel
 * lets DrawHeader handlers paint the header and suppress the default text, and CloseButtonElement
 * hides the panel when a left press and release both land on it. Each ApplyStyle call restyles
 * from the current panel and container settings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Framework;
using C1.Win.SplitContainer;

internal class HeaderPanel : DockPanel
{
	private C1SplitterPanel _panel;
	private EllipsizedTextElement _text;
	private HeaderContentPanel _txtCell;
	private CloseButtonElement _btnCell;
	private RowPanel _btnArea;
	private FixedLinePanel _fixedLine;

	/// <summary>
	/// The children are created once: the fixed line is docked at the bottom, the button area on
	/// the right, and the text cell fills what remains.
	/// </summary>
	internal HeaderPanel(C1SplitterPanel panel) : base()
	{
		_panel = panel;
		_btnArea = new RowPanel();
		_btnCell = new CloseButtonElement(panel);
		_txtCell = new HeaderContentPanel(panel);
		_text = new EllipsizedTextElement(_txtCell);
		_fixedLine = new FixedLinePanel(_panel, false);

		_txtCell.Children.Add(_text);
		_btnArea.Children.Add(_btnCell);

		AddChild(_fixedLine, DockStyle.Bottom);
		AddChild(_btnArea, DockStyle.Right);
		AddChild(_txtCell, DockStyle.Fill);
	}

	/// <summary>
	/// Gets the <see cref="C1SplitterPanel"/> to which the header belongs to.
	/// </summary>
	public C1SplitterPanel Panel
	{
		get { return _panel; }
	}

	internal void ApplyStyle(StyleSet styles)
	{
		C1SplitContainer container = _panel.SplitContainer;
		_text.Text = _panel.Text;

		// initialize the background for the header area
		Style = styles[ScStyles.PanelHeader].Clone();

		base.Style.BackColor = container.SplitterColor;
		base.Style.Corners = (C1.Framework.Corners)container.Corners;

		// initialize the text font, alignment and color
		C1.Framework.Style style = _text.Style;
		// The font from the previous call is disposed and cleared along with its disabled copy,
		// because a bold font may be created anew below on every call.
		if (style != null && style.Font != null)
		{
			style.Font.Dispose();
			style.Font = null;
			if (style.Disabled != null)
				style.Disabled.Font = null;
		}
		PanelTextAlign ta = _panel.HeaderTextAlign;
		style = styles[ScStyles.PanelHeaderText].Clone();
		switch (ta)
		{
			case PanelTextAlign.Left:
				style.HorizontalAlignment = Alignment.Near;
				break;
			case PanelTextAlign.Right:
				style.HorizontalAlignment = Alignment.Far;
				break;
			case PanelTextAlign.Center:
				style.HorizontalAlignment = Alignment.Center;
				break;
		}
		// An empty effective color falls back to the container's fore color.
		Color clr = _panel.GetEffectiveHeaderForeColor();
		if (clr.IsEmpty)
			clr = container.ForeColor;
		style.ForeColor = clr;
		// The highest priority is set to the C1SplitContainer.BoldHeaderFont property which changes the font weight
		if (container.BoldHeaderFont)
		{
			// The bold font derives from the container font and is shared with the disabled state;
			// the next ApplyStyle call disposes it.
			style.Font = new Font(container.Font, container.Font.Style | FontStyle.Bold);
			style.Disabled.Font = style.Font;
		}
		_text.Style = style;

		// initialize the header area
		style = styles[ScStyles.PanelTextCell].Clone();
		// The top corner beside the close button (right, or left in right to left layout) is
		// rounded only when no close button sits there.
		int btnCorner = _panel.ShowCloseButton ? 0 : container.Corners;
		// In right to left layout the corner arguments swap, so the rounded corner stays on the
		// side away from the close button.
		if (container.IsRightToLeft)
			style.Corners = new C1.Framework.Corners(btnCorner, container.Corners, 0, 0);
		else
			style.Corners = new C1.Framework.Corners(container.Corners, btnCorner, 0, 0);
		switch (ta)
		{
			case PanelTextAlign.Left:
				// Text sits the scaled HeaderTextOffset from the aligned edge and a scaled 3 from
				// the other edge; Right mirrors this, and Center uses 3 on each side.
				int txtRight = ScUtil.Scale(3), txtLeft = ScUtil.Scale(container.HeaderTextOffset);
				style.Padding = new C1.Framework.Thickness(txtLeft, 0, txtRight, 0);
				break;
			case PanelTextAlign.Right:
				txtRight = ScUtil.Scale(container.HeaderTextOffset); txtLeft = ScUtil.Scale(3);
				style.Padding = new C1.Framework.Thickness(txtLeft, 0, txtRight, 0);
				break;
			case PanelTextAlign.Center:
				style.Padding = new C1.Framework.Thickness(ScUtil.Scale(3), 0, ScUtil.Scale(3), 0);
				break;
		}
		clr = _panel.GetEffectiveHeaderBackColor();
		if (clr.IsEmpty)
			clr = Color.Transparent;
		style.BackColor = clr;
		_txtCell.Style = style;

		// initialize the close button
		CloseButtonStyle btnStyle = _panel.CloseButtonStyle;
		Size sz = btnStyle.CloseImage.Size;
		// Subtraction binds tighter than the shift, so this is half the gap between header height
		// and image width. For a header 24 high and an image 10 by 10, extraSpace is 7 and the
		// button becomes 17 by 17.
		int extraSpace = container.HeaderHeight - sz.Width >> 1;
		sz.Width += extraSpace; sz.Height += extraSpace;

		// The area is hidden rather than removed, so it stays in the layout for when
		// ShowCloseButton turns on.
		_btnArea.Visible = _panel.ShowCloseButton;

		// initialize close button area
		style = styles[ScStyles.CloseButtonCell].Clone();
		if (container.IsRightToLeft)
			style.Corners = new C1.Framework.Corners(container.Corners, 0, 0, 0);
		else
			style.Corners = new C1.Framework.Corners(0, container.Corners, 0, 0);
		// The right padding is half the extra space, 3 in the example above, keeping the button
		// off the header edge.
		style.Padding = new C1.Framework.Thickness(ScUtil.Scale(2), 0, extraSpace / 2, 0);
		style.BackColor = _panel.GetEffectiveHeaderButtonBackColor();
		_btnArea.Style = style;

		// initialize close button style
		style = styles[ScStyles.CloseButton].Clone();
		// Each of the three button states takes its image, colors and border from the matching
		// ButtonStyle, resolved through its parent where unset.
		style.BackImage = btnStyle.CloseImage;
		style.BackColor = btnStyle.GetBackColor();
		style.BorderColor = btnStyle.GetBorderColor();
		style.Border = (C1.Framework.Thickness)btnStyle.GetBorder();
		style.Hot.BackImage = btnStyle.Hot.CloseImage;
		style.Hot.BackColor = btnStyle.Hot.GetBackColor();
		style.Hot.BorderColor = btnStyle.Hot.GetBorderColor();
		style.Hot.Border = (C1.Framework.Thickness)btnStyle.Hot.GetBorder();
		style.Pressed.BackImage = btnStyle.Pressed.CloseImage;
		style.Pressed.BackColor = btnStyle.Pressed.GetBackColor();
		style.Pressed.BorderColor = btnStyle.Pressed.GetBorderColor();
		style.Pressed.Border = (C1.Framework.Thickness)btnStyle.Pressed.GetBorder();
		_btnCell.Style = style;
		_btnCell.Size = sz;

		if (container.LineBelowHeader)
		{
			int width = container.HeaderLineWidth;
			if (width == 0)
				width = container.FixedLineWidth;
			_txtCell.Height = Math.Max(0, container.HeaderHeight - width);

			style = styles[ScStyles.FixedLine].Clone();
			style.BackColor = _panel.GetEffectiveHeaderLineColor();
			_fixedLine.Height = width;
			_fixedLine.Style = style;
			// The line is added only when unparented and removed only when parented, so repeated
			// calls never add it twice.
			if (_fixedLine.Parent == null)
				Children.Add(_fixedLine);
		}
		else
		{
			_txtCell.Height = container.HeaderHeight;
			if (_fixedLine.Parent != null)
				Children.Remove(_fixedLine);
		}
	}

	/// <summary>
	/// Handles mouse clicks over the header. 
	/// </summary>
	/// <param name="e">A <see cref="EventArgs"/> that describes the state of the mouse.</param>
	public override void OnClick(EventArgs e)
	{
		base.OnClick(e);

		// At run time a click raises HeaderClick only for an enabled panel; in design mode it
		// selects the panel in the designer instead.
		if (!_panel.IsInDesignMode)
		{
			if(_panel.Enabled)
				_panel.RaiseHeaderClick();
		}
		else if (_panel.Site != null)
		{
			ISelectionService selSvc = (ISelectionService)_panel.Site.GetService(typeof(ISelectionService));
			if (selSvc != null)
				selSvc.SetSelectedComponents(new System.ComponentModel.IComponent[] { _panel }, SelectionTypes.Auto);
		}
	}

	/// <summary>
	/// Handles mouse double clicks over the header. 
	/// </summary>
	/// <param name="e">A <see cref="EventArgs"/> that describes the state of the mouse.</param>
	public override void OnDoubleClick(EventArgs e)
	{
		base.OnDoubleClick(e);
		// Double clicks are ignored in design mode and on disabled panels.
		if (!_panel.IsInDesignMode && _panel.Enabled)
			_panel.RaiseHeaderDoubleClick();
	}
}

internal class HeaderContentPanel : RowPanel, EllipsisController, IToolTipElement
{
	private C1SplitterPanel _panel;
	private bool _handled;
	private string _toolTipTxt = string.Empty;

	internal HeaderContentPanel(C1SplitterPanel panel) : base()
	{
		HitTestable = true;
		_panel = panel;
	}

	bool EllipsisController.TrimCaption
	{
		get { return true; }
	}

	/// <summary>
	/// Both EllipsisController callbacks write the same field that backs the tooltip, so whichever
	/// is called last decides the text.
	/// </summary>
	void EllipsisController.SavePrefix(string text)
	{
		_toolTipTxt = text;
	}

	bool EllipsisController.CanHover
	{
		get { return true; }
	}

	void EllipsisController.SetToolTipText(string value)
	{
		_toolTipTxt = value;
	}

	string IToolTipElement.ToolTipText
	{
		get { return _toolTipTxt; }
	}

	public override void RenderContent(Graphics g, Rectangle rcContent)
	{
		base.RenderContent(g, rcContent);
		// Graphics.Clip returns a copy, which the using block disposes after it has been put back.
		using (Region oldClip = g.Clip)
		{
			g.IntersectClip(rcContent);
			try
			{
				DrawHeaderEventArgs ea = new DrawHeaderEventArgs(g, rcContent);
				_panel.RaiseDrawHeader(ea);
				// A handler that sets Finished takes over the header, and RenderChildren then
				// skips the default text.
				_handled = ea.Finished;
			}
			finally
			{
				// The clip is restored even if a DrawHeader handler throws, so later drawing is
				// not cut to this cell.
				g.Clip = oldClip;
			}
		}
	}
	public override void RenderChildren(Graphics g, Rectangle rcContent)
	{
		if (!_handled)
			base.RenderChildren(g, rcContent);
	}

	public override void OnClick(EventArgs e)
	{
		// Clicks on the text cell raise HeaderClick only when the panel is enabled.
		if(_panel.Enabled)
			_panel.RaiseHeaderClick();
		base.OnClick(e);
	}
	public override void OnDoubleClick(EventArgs e)
	{
		if (_panel.Enabled)
			_panel.RaiseHeaderDoubleClick();
		base.OnDoubleClick(e);
	}
}

internal class CloseButtonElement : ButtonElement, IToolTipElement
{
	private C1SplitterPanel _panel;
	private bool _isPressed;

	internal CloseButtonElement(C1SplitterPanel panel) : base()
	{
		_panel = panel;
	}

	string IToolTipElement.ToolTipText
	{
		get 
		{
			// An empty panel tooltip falls back to the container's.
			string s = _panel.CloseButtonToolTip;
			if (s.Length == 0)
				s = _panel.SplitContainer.CloseButtonToolTip;
			return s;
		}
	}

	protected override void OnClick()
	{
		if (_panel.Enabled)
			_panel.DoHide();
	}

	public override void OnMouseDown(MouseEventArgs e)
	{
		// Only a press that begins on an enabled, hot button is handled, and _isPressed records
		// that the left button went down here.
		if (IsEnabled && IsHot)
		{
			if (e.Button == MouseButtons.Left)
				_isPressed = true;
			base.OnMouseDown(e);
		}
	}

	public override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		if (_isPressed)
		{
			// While the button is held, the pressed and hot looks follow whether the pointer is
			// still over it, so dragging off shows it released.
			IsHot = IsPressed = ScUtil.IsElementHot(this);
		}
	}

	public override void OnMouseUp(MouseEventArgs e)
	{
		if (IsPressed && e.Button == MouseButtons.Left)
		{
			// The panel is hidden only when the press began here and the pointer is over the
			// button at release; otherwise the press is cancelled.
			if (_isPressed && ScUtil.IsElementHot(this))
				OnClick();
			IsPressed = false;
		}
		// Any left release ends tracking, even one that started elsewhere.
		if(e.Button == MouseButtons.Left)
			_isPressed = false;
	}
}

internal class PanelHost : DockPanel
{
	private C1SplitterPanel _panel;
	private DockPanel _content;

	private CollapsingAreaPanel _collapsingArea;
	private HeaderPanel _header;

	/// <summary>
	/// The children are created once here but only added to the tree by ApplyStyle.
	/// </summary>
	internal PanelHost(C1SplitterPanel panel)
		: base()
	{
		_panel = panel;

		// first create all children
		_content = new DockPanel();
		_collapsingArea = new CollapsingAreaPanel(panel);
		_header = new HeaderPanel(panel);
	}

	internal C1SplitterPanel Panel
	{
		get { return _panel; }
	}

	internal void ApplyStyle(StyleSet styles)
	{
		// remove everything, then add only necessary
		Children.Clear();
		_content.Children.Clear();

		// The children were cleared first, so each call rebuilds the tree from the current
		// Collapsible, Visible and HasHeader settings.
		Style = styles[ScStyles.PanelHost];

		if (_panel.Collapsible)
		{
			_collapsingArea.ApplyStyle(styles);
			// The strip goes on the side opposite the docked edge; a left docked panel gets it on
			// its right, a top docked panel at its bottom, and so on.
			switch (_panel.Dock)
			{
				case PanelDockStyle.Left:
					AddChild(_collapsingArea, DockStyle.Right);
					break;
				case PanelDockStyle.Right:
					AddChild(_collapsingArea, DockStyle.Left);
					break;
				case PanelDockStyle.Top:
					AddChild(_collapsingArea, DockStyle.Bottom);
					break;
				case PanelDockStyle.Bottom:
					AddChild(_collapsingArea, DockStyle.Top);
					break;
			}
		}

		// A hidden, that is collapsed, panel shows only the collapsing strip, with no content or
		// header.
		if (_panel.Visible)
		{
			// additional wrapper around the content of the splitterpanel
			C1.Framework.Style style = styles[ScStyles.OuterPanel];
			// The shared OuterPanel style is cloned only when a border must be added, so
			// borderless panels use it unchanged.
			if (_panel.BorderWidth > 0)
			{
				style = style.Clone();
				style.Border = new C1.Framework.Thickness(_panel.BorderWidth);
				style.BorderColor = _panel.GetEffectiveBorderColor();
				style.Corners = (C1.Framework.Corners)_panel.SplitContainer.Corners;
			}
			_content.Style = style;

			AddChild(_content, DockStyle.Fill);

			// The header is docked to the top of the content area, styled just before being added.
			if (_panel.HasHeader)
			{
				_header.ApplyStyle(styles);
				_content.AddChild(_header, DockStyle.Top);
			}
		}
	}
}
