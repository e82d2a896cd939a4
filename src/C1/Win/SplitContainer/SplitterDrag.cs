/*
 * Lets the user drag a splitter to resize panels in a split container, and draws captions cut
 * short with an ellipsis. HeightSplitterDrag and WidthSplitterDrag run the same drag cycle on one
 * axis each. CanDrag works out the largest allowed size and snapshots the other panels' sizes.
 * BeginDrag records the screen start position. DragTo then either resizes the panels live or only
 * moves the splitter bar, and EndDrag applies the final size. These methods share state set in
 * CanDrag and BeginDrag, so they depend on being called in that order. EllipsizedTextElement
 * shortens its text until it fits its bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Framework;


namespace C1.Win.SplitContainer
{
	#region SplitterDrag

	/// <summary>
	/// Splitter bar for a panel docked on the top or bottom edge; dragging it changes the panel's
	/// height and takes or gives the difference to the next resizable panel after it.
	/// </summary>
	internal class HeightSplitterDrag : SplitterElement
	{
		internal HeightSplitterDrag(C1SplitterPanel owner) : base(owner)
		{}

		/// <summary>
		/// Picks the cursor from UseSizingCursor and takes the bar's color and thickness from the
		/// container.
		/// </summary>
		internal override void ApplyStyle(StyleSet styles)
		{
			var sc = this.SplitContainer;
			var style = styles[ScStyles.Splitter].Clone();

			if (sc.UseSizingCursor)
			{
				style.Cursor = Cursors.SizeNS;
			}
			else
			{
				style.Cursor = Cursors.HSplit;
			}

			style.BackColor = sc.SplitterColor;
			Height = sc.SplitterWidth;
			base.Style = style;
		}

		/// <summary>
		/// Upper bound for the new height, computed in CanDrag and applied as a clamp in
		/// GetDistance.
		/// </summary>
		int _iMaxDistance;
		/// <summary>
		/// Links the splitter bar's PositionY to the new height when the bar moves without a live
		/// resize.
		/// </summary>
		int _iDragOffset;
		/// <summary>
		/// The panel's height when the drag started; GetDistance adds the mouse movement to this
		/// value.
		/// </summary>
		int _iPanelHeight;
		/// <summary>
		/// Heights of the panels from the one after this panel up to, but not including, the last
		/// visible panel, captured at drag start and indexed by panel index minus that first index.
		/// </summary>
		int[] _iOtherPanelHeights;

		/// <summary>
		/// Returns false to refuse the drag when there is no room. Otherwise it walks the panels
		/// after this one, taking away the space of fixed or other-docked panels, until it finds a
		/// limit for the new height.
		/// </summary>
		protected override bool CanDrag()
		{
			int dist = Panel.ContainerExtent;

			if (dist <= 0)
			{
				return false; // cancel
			}

			_iPanelHeight = Panel.LayoutHostInstance.Height;

			var sc = this.SplitContainer;
			int splitWidth = sc.SplitterWidth;
			int fixedLineWidth = sc.FixedLineWidth;
			int collapsedSplitterWidth = sc.SplitSectionWidth + fixedLineWidth;

			var panels = sc.Panels;

			// find last visible panel
			int lastPanelIndex = panels.Count - 1;
			// Hidden panels at the end of the collection are left out, so lastPanelIndex is -1
			// when no panel is visible.
			while (lastPanelIndex >= 0 && !panels[lastPanelIndex].Visible)
			{
				lastPanelIndex--;
			}

			int maxDist = dist;
			var pos = Panel.Dock;
			bool gotSize = false;
			int start = panels.IndexOf(Panel) + 1;
			int i = start;
			while (i <= lastPanelIndex)
			{
				var p = panels[i];
				if (!p.Visible)
				{
					// ignore collapsed panels
					if (p.Collapsible)
					{
						// A hidden horizontally docked collapsible panel caps the height at the
						// space left minus its minimum; other hidden collapsible panels only take
						// their collapsed splitter strip.
						if (p.IsHorizontallyDocked)
						{
							// splitter for collapsed panel are always same for all collapsed panels
							maxDist = Math.Min(maxDist, dist - p.MinHeight);
							gotSize = true;
						}
						else 
						{
							// ignore collapsed panels
							dist -= collapsedSplitterWidth;
						}
					}
				}
				else if (i == lastPanelIndex || p.IsHorizontallyDocked)
				{
					// expanded last panel
					// splitter for collapsed panel are always same
					maxDist = Math.Min(maxDist, dist - p.MinHeight);
					gotSize = true;
				}
				else if (gotSize)
				{
					// ignore collapsed panels
					dist -= p.MinHeight;
					// Once a limit is found, each later visible panel still reserves its minimum
					// height and its splitter or fixed line.
					dist -= p.Resizable ? splitWidth : fixedLineWidth;
				}
				else if (p.Dock != pos || !p.Resizable)
				{
					// visible panel that is not resizeable.
					dist -= p.LayoutHostInstance.Height;
					dist -= p.Resizable ? splitWidth : fixedLineWidth;
				}
				else
				{
					// found resizeable panel
					maxDist = Math.Min(maxDist, _iPanelHeight + p.LayoutHostInstance.Height - p.MinHeight);
					// done
					break;
				}
				i++;
			}

			_iMaxDistance = maxDist;

			// Cancels when the cap does not exceed this panel's own minimum, which would leave no
			// range to drag in.
			if (maxDist <= Panel.MinHeight)
			{
				return false; // cancel
			}

			// The snapshot is taken only when at least one panel lies between this one and the
			// last visible panel; SetPanelHeight reads it only in that case.
			if (start < lastPanelIndex)
			{
				// create a array with the bounds of all resizeable panels
				this._iOtherPanelHeights = new int[lastPanelIndex - start];
				for (int j = start; j < lastPanelIndex; j++)
				{
					this._iOtherPanelHeights[j - start] = panels[j].LayoutHostInstance.Height;
				}
			}


			return true;
		}

		int _iStartPos;

		protected override void BeginDrag(Point clientStartDragPos)
		{
			base.BeginDrag(clientStartDragPos);
			// The start is stored in screen coordinates, and GetDistance converts each later point
			// the same way before subtracting.
			_iStartPos = SplitContainer.PointToScreen(clientStartDragPos).Y;

			if (!Panel.ResizeWhileDragging)
			{
				if (Panel.Dock == PanelDockStyle.Top)
				{
					// dragging upwards
					this._iDragOffset = this.PositionY - _iPanelHeight;
				}
				else
				{
					// dragging downwards
					this._iDragOffset = this.PositionY + _iPanelHeight;
				}
			}
		}

		private void MovingNow(int dist)
		{
			Control splitContainer = this.SplitContainer;
			// Redraw is switched off while the heights change, then switched back on.
			// Invalidate(true) and Update then repaint the container and its children in one pass.
			Win32.SendMessage(splitContainer.Handle, Win32.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
			SetPanelHeight(dist);
			Win32.SendMessage(splitContainer.Handle, Win32.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
			splitContainer.Invalidate(true);
			splitContainer.Update();
		}

		protected override void DragTo(Point clientDragPos)
		{
			int dist = this.GetDistance(clientDragPos);

			var eventArgs = new SplitterCancelEventArgs(
				clientDragPos.X, clientDragPos.Y, 0, dist);
			// Raises SplitterMoving with the new height as the split Y value; a handler can set
			// Cancel to stop the drag.
			SplitContainer.OnSplitterMoving(eventArgs);
			if (eventArgs.Cancel)
			{
				// On cancel the drag ends at dragOrigin. Because that position equals the origin,
				// EndDrag raises no SplitterMoved event.
				EndDrag(dragOrigin);
				return;
			}

			if (Panel.ResizeWhileDragging)
			{
				MovingNow(dist);
				return;
			}

			// Without live resizing only the bar moves here; the panels are resized in EndDrag.
			if (Panel.Dock == PanelDockStyle.Top)
			{
				// upwards
				this.PositionY = dist + this._iDragOffset;
			}
			else
			{
				// downwards
				this.PositionY = this._iDragOffset - dist;
			}
		}

		protected override void EndDrag(Point clientEndDragPos)
		{
			base.EndDrag(clientEndDragPos);
			int dist = this.GetDistance(clientEndDragPos);

			// SplitterMoved is raised only when the release point differs from where the drag
			// began, but the size is still applied below either way.
			if (!clientEndDragPos.Equals(dragOrigin))
			{
				var eventArgs = new SplitterEventArgs(clientEndDragPos.X, clientEndDragPos.Y, 0, dist);

				SplitContainer.OnSplitterMoved(eventArgs);
			}

			if (!Panel.ResizeWhileDragging)
			{
				SetPanelHeight(dist);
			}
			else
			{
				MovingNow(dist);
			}

			// cleanup array because next drag can have different number of visible panels
			this._iOtherPanelHeights = null;
		}

		//------------------------------------------------------------
		//	calculate how much the panel should be resized
		/// <param name="clientDragPos">Current split handler location in the split container client area</param>
		int GetDistance(Point clientDragPos)
		{
			// For example, with a start height of 100 and a mouse that moved 40 pixels down, a
			// top-docked panel gets 140 and a bottom-docked panel gets 60.
			var screenDragPos = this.SplitContainer.PointToScreen(clientDragPos);

			int dist = this._iPanelHeight;
			int diff = screenDragPos.Y - this._iStartPos;

			if (this.Panel.Dock == PanelDockStyle.Top)
			{
				dist += diff;
			}
			else
			{
				dist -= diff;
			}

			// The maximum is applied first and the minimum last, so the minimum wins if the two
			// ever cross.
			if (dist > _iMaxDistance)
			{
				dist = _iMaxDistance;
			}
				
			if (dist < Panel.MinHeight)
			{
				dist = Panel.MinHeight;
			}

			return dist;
		}

		private void SetPanelHeight(int dist)
		{
			var sc = this.SplitContainer;

			// init property descriptors
			PropertyDescriptor sizeRatioProp = null;
			PropertyDescriptor heightProp = null;
			// With KeepRelativeSizes, sizes are set through the component model's property
			// descriptors instead of the plain properties.
			if (sc.KeepRelativeSizes)
			{
				sizeRatioProp = System.ComponentModel.TypeDescriptor.GetProperties(Panel)["SizeRatio"];
				heightProp = System.ComponentModel.TypeDescriptor.GetProperties(Panel)["Height"];
			}

			// resize visible panel
			if (Panel.KeepRelativeSize)
			{
				// A panel that keeps its relative size stores a percentage of the container
				// extent; for example, 150 out of 600 gives 25.
				double ratio = (dist * 100.0 / Panel.ContainerExtent);
				if (sizeRatioProp != null)
				{
					sizeRatioProp.SetValue(Panel, ratio);
				}
				else
				{
					Panel.SizeRatio = ratio;
				}
			}
			else
			{
				if (heightProp != null)
				{
					heightProp.SetValue(Panel, dist);
				}
				else
				{
					Panel.Height = dist;
				}
			}

			// distribute overflow to other panels
			int diff = dist - _iPanelHeight;
			int rest = Panel.ContainerExtent - dist;

			int splitWidth = sc.SplitterWidth;
			int fixedLineWidth = sc.FixedLineWidth;
			int collapsedSplitterWidth = sc.SplitSectionWidth + fixedLineWidth;

			var panels = sc.Panels;

			// find last visible panel
			int lastPanelIndex = panels.Count - 1;
			while (lastPanelIndex >= 0 && !panels[lastPanelIndex].Visible)
			{
				lastPanelIndex--;
			}

			var pos = Panel.Dock;
			bool gotSize = false;
			int start = panels.IndexOf(Panel) + 1;
			int i = start;
			// The last visible panel is not visited, and the loop stops early at a horizontally
			// docked panel, visible or hidden and collapsible.
			while (i < lastPanelIndex)
			{
				var p = panels[i];
				if (!p.Visible)
				{
					// ignore collapsed panels
					if (p.Collapsible)
					{
						if (p.IsHorizontallyDocked)
						{
							break;
						}
						// ignore collapsed panels
						rest -= collapsedSplitterWidth;
					}
				}
				else if (p.IsHorizontallyDocked)
				{
					break;
				}
				else if (gotSize || p.Dock != pos || !p.Resizable)
				{
					// ignore collapsed panels
					int oh = this._iOtherPanelHeights[i - start];
					rest -= p.Resizable ? splitWidth : fixedLineWidth;
					if (p.KeepRelativeSize && rest > 0)
					{
						double ratio = (oh * 100.0 / rest);
						if (sizeRatioProp != null)
						{
							sizeRatioProp.SetValue(p, ratio);
						}
						else
						{
							p.SizeRatio = ratio;
						}
					}
					rest -= oh;

				}
				else
				{
					// The first resizable panel with the same dock takes the opposite of the
					// change. If this panel grew by 20, a neighbour that was 150 becomes 130.
					int h = this._iOtherPanelHeights[i - start] - diff;
					rest -= splitWidth;
					// can be not affected by panel resize
					if (p.KeepRelativeSize)
					{
						if (rest > 0)
						{
							double ratio = (h * 100.0 / rest);
							if (sizeRatioProp != null)
							{
								sizeRatioProp.SetValue(p, ratio);
							}
							else
							{
								p.SizeRatio = ratio;
							}
						}
					}
					else if (heightProp != null)
					{
						heightProp.SetValue(p, h);
					}
					else
					{
						p.Height = h;
					}
					rest -= h;
					// From here on, the panels that follow keep their own heights.
					gotSize = true;
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Width counterpart of HeightSplitterDrag. It uses EffectiveDockStyle to tell left-docked panels from
	/// right-docked ones.
	/// </summary>
	internal class WidthSplitterDrag : SplitterElement
	{
		internal WidthSplitterDrag(C1SplitterPanel owner) : base(owner)
		{}

		/// <summary>
		/// Same as the height version, but with horizontal-resize cursors and the thickness applied
		/// to Width.
		/// </summary>
		internal override void ApplyStyle(StyleSet styles)
		{
			var sc = this.SplitContainer;
			var style = styles[ScStyles.Splitter].Clone();

			if (sc.UseSizingCursor)
			{
				style.Cursor = Cursors.SizeWE;
			}
			else
			{
				style.Cursor = Cursors.VSplit;
			}

			style.BackColor = sc.SplitterColor;
			Width = sc.SplitterWidth;
			base.Style = style;
		}

		int _iMaxDistance;
		int _iDragOffset;
		int _iPanelWidth;
		int[] _iOtherPanelWidths;

		/// <summary>
		/// Same walk as HeightSplitterDrag.CanDrag, but on widths, with IsTopOrBottomDocked marking
		/// the panels that end the search.
		/// </summary>
		protected override bool CanDrag()
		{
			int dist = Panel.ContainerExtent;

			if (dist <= 0)
			{
				return false; // cancel
			}

			_iPanelWidth = Panel.LayoutHostInstance.Width;

			var sc = this.SplitContainer;

			int splitWidth = sc.SplitterWidth;
			int fixedLineWidth = sc.FixedLineWidth;
			int collapsedSplitterWidth = sc.SplitSectionWidth + fixedLineWidth;

			var panels = sc.Panels;

			// find last visible panel
			int lastPanelIndex = panels.Count - 1;
			while (lastPanelIndex >= 0 && !panels[lastPanelIndex].Visible)
			{
				lastPanelIndex--;
			}

			int maxDist = dist;
			PanelDockStyle pos = Panel.Dock;
			bool gotSize = false;
			int start = panels.IndexOf(Panel) + 1;
			int i = start;
			while (i <= lastPanelIndex)
			{
				var p = panels[i];
				if (!p.Visible)
				{
					// ignore collapsed panels
					if (p.Collapsible)
					{
						if (p.IsTopOrBottomDocked)
						{
							// splitter for collapsed panel are always same for all collapsed panels
							maxDist = Math.Min(maxDist, dist - p.MinWidth);
							gotSize = true;
						}
						else 
						{
							// ignore collapsed panels
							dist -= collapsedSplitterWidth;
						}
					}
				}
				else if (i == lastPanelIndex || p.IsTopOrBottomDocked)
				{
					// expanded last panel
					// splitter for collapsed panel are always same
					maxDist = Math.Min(maxDist, dist - p.MinWidth);
					gotSize = true;
				}
				else if (gotSize)
				{
					// ignore collapsed panels
					dist -= p.MinWidth;
					dist -= p.Resizable ? splitWidth : fixedLineWidth;
				}
				else if (p.Dock != pos || !p.Resizable)
				{
					// visible panel that is not resizeable.
					dist -= p.LayoutHostInstance.Width;
					dist -= p.Resizable ? splitWidth : fixedLineWidth;
				}
				else
				{
					// found resizeable panel
					maxDist = Math.Min(maxDist, _iPanelWidth + p.LayoutHostInstance.Width - p.MinWidth);
					// done
					break;
				}
				i++;
			}

			this._iMaxDistance = maxDist;

			if (maxDist <= Panel.MinWidth)
			{
				return false; // cancel
			}
			
			if (start < lastPanelIndex)
			{
				// create an array with the bounds of all resizeable panels
				_iOtherPanelWidths = new int[lastPanelIndex - start];
				for (int j = start; j < lastPanelIndex; j++)
				{
					_iOtherPanelWidths[j - start] = panels[j].LayoutHostInstance.Width;
				}
			}

			return true;
		}

		int _iStartPos;

		protected override void BeginDrag(Point clientStartDragPos)
		{
			base.BeginDrag(clientStartDragPos);
			_iStartPos = SplitContainer.PointToScreen(clientStartDragPos).X;

			if (!Panel.ResizeWhileDragging)
			{
				// The side is read from EffectiveDockStyle here, while the loops in CanDrag and
				// SetPanelWidth compare Dock.
				if (Panel.EffectiveDockStyle == PanelDockStyle.Left)
				{
					// dragging leftwards
					this._iDragOffset = this.PositionX - _iPanelWidth;
				}
				else
				{
					// dragging rightwards
					this._iDragOffset = this.PositionX + _iPanelWidth;
				}
			}
		}

		private void MovingNow(int dist)
		{
			var splitContainer = SplitContainer;
			Win32.SendMessage(splitContainer.Handle, Win32.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
			SetPanelWidth(dist);
			Win32.SendMessage(splitContainer.Handle, Win32.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
			splitContainer.Invalidate(true);
			splitContainer.Update();
		}

		protected override void DragTo(Point clientDragPos)
		{
			int dist = this.GetDistance(clientDragPos);

			var eventArgs = new SplitterCancelEventArgs(
				clientDragPos.X, clientDragPos.Y, dist, 0);
			SplitContainer.OnSplitterMoving(eventArgs);
			if (eventArgs.Cancel)
			{
				EndDrag(dragOrigin);
				return;
			}

			if (Panel.ResizeWhileDragging)
			{
				MovingNow(dist);
				return;
			}

			if (Panel.EffectiveDockStyle == PanelDockStyle.Left)
			{
				// leftwards
				this.PositionX = GetDistance(clientDragPos) + this._iDragOffset;
			}
			else
			{
				// rightwards
				this.PositionX = this._iDragOffset - GetDistance(clientDragPos);
			}
		}

		protected override void EndDrag(Point clientEndDragPos)
		{
			base.EndDrag(clientEndDragPos);
			int dist = this.GetDistance(clientEndDragPos);

			if (!clientEndDragPos.Equals(dragOrigin))
			{
				var eventArgs = new SplitterEventArgs(clientEndDragPos.X, clientEndDragPos.Y, dist, 0);

				SplitContainer.OnSplitterMoved(eventArgs);
			}

			if (!Panel.ResizeWhileDragging)
			{
				SetPanelWidth(dist);
			}
			else
			{
				MovingNow(dist);
			}

			// cleanup array because next drag can have different number of visible panels
			this._iOtherPanelWidths = null;
		}

		//------------------------------------------------------------
		//	calculate how much the panel should be resized
		/// <param name="clientDragPos">Current split handler location in the split container client area</param>
		private int GetDistance(Point clientDragPos)
		{
			var screenDragPos = SplitContainer.PointToScreen(clientDragPos);

			int dist = this._iPanelWidth;
			// With the panel left-docked, moving the mouse right widens it; otherwise it narrows
			// it.
			int diff = screenDragPos.X - this._iStartPos;

			if (this.Panel.EffectiveDockStyle == PanelDockStyle.Left)
			{
				dist += diff;
			}
			else
			{
				dist -= diff;
			}

			if (dist > _iMaxDistance)
			{
				dist = _iMaxDistance;
			}
				
			if (dist < Panel.MinWidth)
			{
				dist = Panel.MinWidth;
			}

			return dist;
		}

		private void SetPanelWidth(int dist)
		{
			var sc = this.SplitContainer;

			// init property descriptors
			PropertyDescriptor sizeRatioProp = null;
			PropertyDescriptor widthProp = null;
			if (sc.KeepRelativeSizes)
			{
				sizeRatioProp = System.ComponentModel.TypeDescriptor.GetProperties(Panel)["SizeRatio"];
				widthProp = System.ComponentModel.TypeDescriptor.GetProperties(Panel)["Width"];
			}

			// resize visible panel
			if (Panel.KeepRelativeSize)
			{
				double ratio = (dist * 100.0 / Panel.ContainerExtent);
				if (sizeRatioProp != null)
				{
					sizeRatioProp.SetValue(Panel, ratio);
				}
				else
				{
					Panel.SizeRatio = ratio;
				}
			}
			else
			{
				if (widthProp != null)
				{
					widthProp.SetValue(Panel, dist);
				}
				else
				{
					Panel.Width = dist;
				}
			}

			// distribute overflow to other panels
			int diff = dist - _iPanelWidth;
			int rest = Panel.ContainerExtent - dist;

			int splitWidth = sc.SplitterWidth;
			int fixedLineWidth = sc.FixedLineWidth;
			int collapsedSplitterWidth = sc.SplitSectionWidth + fixedLineWidth;

			var panels = sc.Panels;

			// find last visible panel
			int lastPanelIndex = panels.Count - 1;
			while (lastPanelIndex >= 0 && !panels[lastPanelIndex].Visible)
			{
				lastPanelIndex--;
			}

			var pos = Panel.Dock;
			bool gotSize = false;
			int start = panels.IndexOf(Panel) + 1;
			int i = start;
			while (i < lastPanelIndex)
			{
				var p = panels[i];
				if (!p.Visible)
				{
					// ignore collapsed panels
					if (p.Collapsible)
					{
						if (p.IsTopOrBottomDocked)
						{
							break;
						}
						// ignore collapsed panels
						rest -= collapsedSplitterWidth;
					}
				}
				else if (p.IsTopOrBottomDocked)
				{
					break;
				}
				else if (gotSize || p.Dock != pos || !p.Resizable)
				{
					// ignore collapsed panels
					int ow = this._iOtherPanelWidths[i - start];
					rest -= p.Resizable ? splitWidth : fixedLineWidth;
					if (p.KeepRelativeSize && rest > 0)
					{
						double ratio = (ow * 100.0 / rest);
						if (sizeRatioProp != null)
						{
							sizeRatioProp.SetValue(p, ratio);
						}
						else
						{
							p.SizeRatio = ratio;
						}
					}
					rest -= ow;

				}
				else
				{
					int w = this._iOtherPanelWidths[i - start] - diff;
					rest -= splitWidth;
					// can be not affected by panel resize
					if (p.KeepRelativeSize && rest > 0)
					{
						double ratio = (w * 100.0 / rest);
						if (sizeRatioProp != null)
						{
							sizeRatioProp.SetValue(p, ratio);
						}
						else
						{
							p.SizeRatio = ratio;
						}
					}
					else if (widthProp != null)
					{
						widthProp.SetValue(p, w);
					}
					else
					{
						p.Width = w;
					}
					rest -= w;
					gotSize = true;
				}
				i++;
			}
		}
	}

	#endregion

	#region EllipsizedTextElement

	/// <summary>
	/// Text element that replaces the end of its caption with an ellipsis until the measured text
	/// fits the element, when the controller asks for trimming.
	/// </summary>
	internal class EllipsizedTextElement : C1.Framework.TextElement
	{
		private readonly EllipsisController controller;

		internal EllipsizedTextElement(EllipsisController controller)
		{
			this.controller = controller;
		}

		public override void RenderContent(Graphics graphics, Rectangle clipRect)
		{
			string text = Text; // get text from element
			Style style = RenderStyle;
			bool textChanged = false;
			// Each pass measures the text, adds the style's spacing with Inflate and compares the
			// result with Width and Height. Text of one character or less is drawn as it is.
			if (controller.TrimCaption)
			{
				var sb = new StringBuilder(text);
				int pos = text.Length;
				// shrink text if needed or up to one char
				bool fit = false;
				while (pos > 1 && !fit)
				{
					var rect = Rectangle.Empty;
					rect.Size = base.Measure(style, graphics, text, -1);
					rect = style.Inflate(rect);
					fit = true;
					// Check if text exceeds the element bounds.
					if ((rect.Width > Width || rect.Height > Height) )
					{
						if (!textChanged)
						{
							// The untrimmed text is saved once, on the first cut. When nothing is
							// cut, an empty string is saved instead.
							controller.SavePrefix(text);
							textChanged = true;
						}	
						pos--;
						// detect mnemonic char
						bool mnemonic = true;
						// Counts the ampersands right before the character about to become the
						// ellipsis. For "Ab&Cd", a single '&' would underline the ellipsis, so it
						// is dropped as well and the result is "Ab…".
						for (int i = pos - 2; i >= 0 && sb[i] == '&'; i--)
						{
							mnemonic = !mnemonic;
						}
						if (!mnemonic)
						{
							pos--;
						}
						// remove spaces
						while (pos > 1 && char.IsWhiteSpace(sb[pos - 2]))
						{
							pos--;
						}
						// Replace last character with ellipsis . Since we cannot
						// truncate multiple characters so to adjust them we have
						// to loop again with fewer characters.
						sb.Length = pos;
						// Only one character is replaced per pass, so a long caption needs several
						// passes of the outer loop.
						sb[pos - 1] = '…';
						text = sb.ToString();
						fit = false;
					}
				}
			}
			// save original text
			if (!textChanged)
				controller.SavePrefix(string.Empty);
			base.RenderContent(style, graphics, text, clipRect);
		}

		/// <summary>
		/// Widens rect by each visible sibling that overlaps the element's rows, and heightens it
		/// by each visible sibling that overlaps its columns, adding the parent's child spacing
		/// each time. A lone child leaves rect unchanged.
		/// </summary>
		private static void IncreaseSize(Element e, ref Rectangle rect)
		{
			var parent = e.Parent;
			if (parent.Children.Count > 1)
			{
				var rect1 = e.Bounds;
				// collect sibling size
				var s = parent.RenderStyle.ChildSpacing;
				foreach (Element sibling in parent.Children)
				{
					if (sibling != e && sibling.Visible)
					{
						var rect2 = sibling.Bounds;
						if ((rect2.Width > 0) &&
							rect2.Bottom > rect1.Top && rect2.Top < rect1.Bottom)
						{
							rect.Width += rect2.Width + s.Width;
						}
						if ((rect2.Height > 0) &&
							rect2.Right > rect1.Left && rect2.Left < rect1.Right)
						{
							rect.Height += rect2.Height + s.Height;
						}
					}
				}
			}
		}
	}

	#endregion

}
