using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.SplitContainer;
using System.Windows.Forms;

internal abstract class SplitterElement : RowPanel
{
	private System.Drawing.Rectangle _rcDrag;

	private C1SplitterPanel _splitterPanel;
	private DragCover _dragCover;
	private bool _isDragged;

	internal Point dragOrigin;

	/// <summary>
	/// Applies the style of the resizer.
	/// </summary>
	/// <param name="uiStyles">The styles used to paint the resizer</param>
	internal abstract void ApplyStyle(StyleSet uiStyles);
	/// <summary>
	/// Resize the <c>C1SplitterPanel</c> according the position of the <c>point</c> paramter
	/// </summary>
	/// <param name="pos">The position used to resize the <c>C1SplitterPanel</c></param>
	protected abstract void DragTo(System.Drawing.Point pos);
	///<summary>
	/// Determines if the resizer is allowed to be dragged.
	/// </summary>
	/// <returns><c>true</c> if is allowed to be dragged, <c>false</c> otherwise</returns>
	protected abstract bool CanDrag();

	internal SplitterElement(C1SplitterPanel panel)
	{
		_splitterPanel = panel;
		HitTestable = true;
	}

	internal C1SplitterPanel Panel
	{
		get { return _splitterPanel; }
	}

	protected C1SplitContainer SplitContainer
	{
		get { return _splitterPanel.SplitContainer; }
	}

	internal bool IsDragging
	{
		get { return _isDragged; }
	}

	internal int PositionX
	{
		get { return _rcDrag.X; }
		set
		{
			// Only moves the preview cover; while resizing live there is no cover and the values
			// are ignored.
			if (_dragCover != null && _rcDrag.X != value)
			{
				_rcDrag.X = value;
				_dragCover.Bounds = _rcDrag;
			}
		}
	}

	internal int PositionY
	{
		get { return _rcDrag.Y; }
		set
		{
			if (_dragCover != null && _rcDrag.Y != value)
			{
				_rcDrag.Y = value;
				_dragCover.Bounds = _rcDrag;
			}
		}
	}

	public override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		if (e.Button == MouseButtons.Left)
			if(CanDrag())
				BeginDrag(e.Location);
	}

	public override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		// A move with the left button already released ends the drag, covering a release that
		// arrived elsewhere.
		if (e.Button != MouseButtons.Left && _isDragged)
		{
			EndDrag(e.Location);
		}
		else if (_isDragged)
			DragTo(e.Location);
	}

	public override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		if (_isDragged && e.Button == MouseButtons.Left)
			EndDrag(e.Location);
	}

	protected virtual void BeginDrag(Point pos)
	{
		_isDragged = true;
		dragOrigin = pos;
		// Without live resizing, a screen-positioned cover shows the splitter's target position
		// during the drag.
		if (!_splitterPanel.ResizeWhileDragging)
		{
			// get bounds - where to go
			C1SplitContainer sc = SplitContainer;
			_rcDrag = sc.GetBounds(this);
			// translate to screen - move is moved via MouseMove event
			_rcDrag = sc.RectangleToScreen(_rcDrag);

			// create and setup the drag cover
			_dragCover = new DragCover(sc.SplitterMovingColor, sc.SplitterMovingOpacity);
			_dragCover.Bounds = _rcDrag;
			_dragCover.Parent = sc;
			_dragCover.Visible = true;
		}
	}

	protected virtual void EndDrag(Point pos)
	{
		if (_dragCover != null)
		{
			_dragCover.Dispose();
			_dragCover = null;
		}
		_isDragged = false;
	}

	public override void RenderContent(Graphics g, Rectangle rcContent)
	{
		base.RenderContent(g, rcContent);
		// The clip is restored so DrawSplitter handlers cannot draw outside the splitter or affect
		// later painting.
		Region oldClip = g.Clip;
		g.IntersectClip(rcContent);
		_splitterPanel.RaiseDrawSplitter(new DrawSplitterEventArgs(g, rcContent, _splitterPanel.IsHorizontallyDocked));
		g.Clip = oldClip;
	}
}
