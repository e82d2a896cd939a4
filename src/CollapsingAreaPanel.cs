/*
 * Builds the layout elements for a panel's collapsing strip, its clickable handle and a thin fixed
 * line, each styled from a clone of a shared StyleSet entry. CollapsingAreaPanel owns a
 * CollapsingHandlePanel and passes ApplyStyle on to it. The handle picks its image from the
 * panel's dock side and collapsed state, and toggles the panel's visibility when clicked.
 */
using System;
using System.Drawing;
using C1.Framework;
using C1.Win.SplitContainer;

internal class CollapsingAreaPanel : RowPanel
{
	private C1SplitterPanel _panel;
	private CollapsingHandlePanel _collapsingHandle;

	internal CollapsingAreaPanel(C1SplitterPanel panel)
	{
		_panel = panel;
		_collapsingHandle = new CollapsingHandlePanel(panel);
		Children.Add(_collapsingHandle);
	}

	internal void ApplyStyle(StyleSet styles)
	{
		// get the style defined for a collapsed area
		C1.Framework.Style style = styles[ScStyles.CollapsingArea].Clone();

		// override particular style attributes used by current LookandFeel
		C1SplitContainer sc = _panel.SplitContainer;
		// The clone keeps changes such as the container's color out of the shared StyleSet entry.
		style.BackColor = sc.CollapsingAreaColor;

		// The strip's thickness runs across the split direction, taken from SplitSectionWidth:
		// width for a horizontally docked panel, height otherwise.
		if (_panel.IsHorizontallyDocked)
			Width = sc.SplitSectionWidth;
		else
			Height = sc.SplitSectionWidth;

		Style = style;

		// initialize collapsing handle with proper style and size
		_collapsingHandle.ApplyStyle(styles);
	}
}

internal class CollapsingHandlePanel : RowPanel, IToolTipElement
{
	private C1SplitterPanel _panel;

	internal CollapsingHandlePanel(C1SplitterPanel panel)
	{
		_panel = panel;
		HitTestable = true;
	}

	string IToolTipElement.ToolTipText
	{
		get
		{
			string str = string.Empty;
			C1SplitContainer sc = _panel.SplitContainer;
			if (sc != null)
			{
				// A hidden panel is treated as collapsed, so the collapsed tip is shown; an empty
				// panel tip falls back to the container's.
				if (_panel.Visible)
				{
					str = _panel.CollapsingToolTip;
					if (str.Length == 0)
						str = sc.CollapsingToolTip;
				}
				else
				{ // panel is collapsed
					str = _panel.CollapsedToolTip;
					if (str.Length == 0)
						str = sc.CollapsedToolTip;
				}

				// A {0} placeholder is replaced with the panel's Text and the result is trimmed,
				// so an empty Text leaves no stray spaces at the ends.
				if (str.Contains("{0}"))
					str = str.Replace("{0}", _panel.Text).Trim();
			}

			return str;
		}
	}

	internal void ApplyStyle(StyleSet styles)
	{
		C1.Framework.Style style = styles[ScStyles.CollapsingHandle].Clone();

		// get the current handle image
		Image image = null;
		C1SplitterPanel p = _panel;
		C1SplitContainer sc = p.SplitContainer;
		bool collapsed = !p.Visible;
		// The image depends on dock side and collapsed state, and the handle is then sized to
		// match the image exactly.
		switch (p.Dock)
		{
			case PanelDockStyle.Left:
				image = collapsed ? sc.LeftCollapsedHandleImage : sc.LeftHandleImage;
				break;
			case PanelDockStyle.Right:
				image = collapsed ? sc.RightCollapsedHandleImage : sc.RightHandleImage;
				break;
			case PanelDockStyle.Top:
				image = collapsed ? sc.TopCollapsedHandleImage : sc.TopHandleImage;
				break;
			case PanelDockStyle.Bottom:
				image = collapsed ? sc.BottomCollapsedHandleImage : sc.BottomHandleImage;
				break;
		}

		style.BackImage = image;
		Width = image.Width;
		Height = image.Height;

		Style = style;
	}

	public override void OnClick(EventArgs e)
	{
		// Toggling Visible is what collapses or expands the panel; the tooltip and the handle
		// image both read this state.
		_panel.Visible = !_panel.Visible;
	}
}

internal class FixedLinePanel : RowPanel
{
	private C1SplitterPanel _panel;
	private bool _horizontal;

	internal FixedLinePanel(C1SplitterPanel panel, bool horizontal)
		: base(null)
	{
		_panel = panel;
		_horizontal = horizontal;
	}

	internal C1SplitterPanel Panel
	{
		get { return _panel; }
	}

	internal void ApplyStyle(StyleSet styles)
	{
		C1SplitContainer sc = _panel.SplitContainer;

		// get the style defined for the fixed line
		C1.Framework.Style style = styles[ScStyles.FixedLine].Clone();

		// override particular style attributes used by current LookandFeel
		style.BackColor = sc.FixedLineColor;

		// A horizontal line gets FixedLineWidth as its width, otherwise as its height.
		if (_horizontal)
			Width = sc.FixedLineWidth;
		else
			Height = sc.FixedLineWidth;

		Style = style;
	}
}
