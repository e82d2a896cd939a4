/*
 * Turns a C1SplitContainer's panel collection into a flat sequence of layout elements and places
 * them. RebuildChildren emits a host and then a splitter or fixed line for each panel before the
 * last visible one, then the last panel's host. LayoutChildren walks that sequence and cuts
 * rectangles off the remaining area, each from the edge its panel is docked to. Before placing,
 * AdjustAllLayout decides each panel's LayoutSize along its dock axis. When space runs short, it
 * takes pixels back from earlier panels that are above their minimum, using two per-axis lists and
 * the ExcessSize and ReclaimedSize fields that all these methods share.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using C1.Framework;
using C1.Win.SplitContainer;

internal class SplitContainerLayout : BasePanel
{
    private C1SplitContainer _sc;
    private int _splitterWidth;
    private int _fixedLineWidth;
    private int _splitSectionWidth;
    /// <summary>
    /// Container size minus the border on both sides, set at the start of each LayoutChildren call.
    /// It is the starting point whenever the available space is summed again.
    /// </summary>
    private int _totWidth;
    private int _totHeight;
    /// <summary>
    /// Space still unassigned along each axis during AdjustAllLayout. AdjustFirstPanelsHeight and
    /// AdjustFirstPanelsWidth overwrite it when they recompute it after taking space back.
    /// </summary>
    private int _totAvailableWidth;
    private int _totAvailableHeight;
    /// <summary>
    /// Panels that can give up space, one list per axis, kept in descending ExcessSize order by
    /// Insert. Both lists are cleared and refilled on every AdjustAllLayout pass.
    /// </summary>
    private List<C1SplitterPanel> _percentSizePanelsW = new List<C1SplitterPanel>();
    private List<C1SplitterPanel> _percentSizePanelsH = new List<C1SplitterPanel>();

    internal SplitContainerLayout(C1SplitContainer container)
    {
        _sc = container;
    }

    internal C1SplitContainer Owner
    {
        get { return _sc; }
    }

    /// <summary>
    /// Rebuilding and relayout happen only when the element is dirty and the container's
    /// ignoreChange flag is clear; otherwise the previous children and bounds stay in place.
    /// </summary>
    public override void Layout(Graphics g)
    {
        if (!_sc.ignoreChange && IsDirty)
        {
            RebuildChildren();
            base.Layout(g);
        }
    }

    /// <summary>
    /// The children must run host, separator, host, and so on, ending with the last visible panel's
    /// host. LayoutChildren relies on this order because it sizes each separator from the panel
    /// host just before it.
    /// </summary>
    internal void RebuildChildren()
    {
        Children.Clear();

        PanelCollection panels = _sc.Panels;
        int last = panels.Count - 1;

        // Finds the last visible panel. Panels after it are dropped entirely. When no panel is
        // visible, last ends at -1 and no children are added.
        for (; last >= 0; --last)
        {
            if (panels[last].Visible)
                break;
        }

        for (int i = 0; i < last; ++i)
        {
            C1SplitterPanel p = panels[i];
            bool isCollapsed = false;

            // A hidden panel appears as a collapsed strip only if it is collapsible. A hidden
            // panel that is not collapsible adds neither a host nor a separator.
            if (!p.Visible)
            {
                if (!p.Collapsible)
                    continue;
                isCollapsed = true;
            }

            // add splitter panel container
            Children.Add(p.LayoutHostInstance);

            // add splitter
            Element splitter = null;
            // Top and Bottom docking gets a separator placed along the height axis; Left and Right
            // get one flagged true. A collapsed or non-resizable panel gets a FixedLinePanel
            // instead of a drag element.
            switch (p.Dock)
            {
                case PanelDockStyle.Top:
                case PanelDockStyle.Bottom:
                    {
                        if (!isCollapsed && p.Resizable)
                            splitter = new HeightSplitterDrag(p);
                        else
                            splitter = new FixedLinePanel(p, false);
                    }
                    break;
                case PanelDockStyle.Left:
                case PanelDockStyle.Right:
                    {
                        if (!isCollapsed && p.Resizable)
                            splitter = new WidthSplitterDrag(p);
                        else
                            splitter = new FixedLinePanel(p, true);
                    }
                    break;
            }
            Children.Add(splitter);
        }
        // last container
        if (last >= 0)
            Children.Add(panels[last].LayoutHostInstance);

        // Called only after the last host is added, so the container is notified once the whole
        // sequence is in place.
        _sc.OnLayoutUpdated();
    }

    /// <summary>
    /// Builds this element's style from the ViewPanel entry of the shared StyleSet, using the
    /// container's font and colours. It then restyles each child whose panel belongs to this
    /// container.
    /// </summary>
    internal void ApplyStyle()
    {
        var vs = StyleSet.Instance;
        C1SplitContainer container = _sc;

        RightToLeft = container.IsRightToLeft;

        var style = vs[ScStyles.ViewPanel].Clone();

        style.Font = container.Font;

        // splitter color
        var barColor = container.BorderColor;
        // When BorderColor is empty, the fixed-line colour is used for the border instead.
        if (barColor.IsEmpty)
            barColor = container.FixedLineColor;
        // When Corners is positive, the background uses the bar colour; otherwise it uses the
        // container's own BackColor.
        style.BackColor = container.Corners > 0 ? barColor : container.BackColor;
        style.BorderColor = barColor;
        style.Border = new Thickness(container.BorderWidth);
        style.Corners = (Corners)container.Corners;

        Style = style;

        foreach (Element elem in Children)
        {
            PanelHost host;
            SplitterElement splt;
            FixedLinePanel fixedline;

            // Each kind of child is restyled only if its panel belongs to this container. Elements
            // of other types, and panels of another container, are left as they are.
            if ((host = elem as PanelHost) != null && host.Panel.SplitContainer == container)
                host.ApplyStyle(vs);
            else if ((splt = elem as SplitterElement) != null && splt.Panel.SplitContainer == container)
                splt.ApplyStyle(vs);
            else if ((fixedline = elem as FixedLinePanel) != null && fixedline.Panel.SplitContainer == container)
                fixedline.ApplyStyle(vs);
        }
    }

    /// <summary>
    /// left and top mark the near edges of the unused area, and availWidth and availHeight give its
    /// size. Top and Left items move the near edge forward. Bottom and Right items are placed at
    /// the far edge (near edge + available − size) and only shrink the available size. Example: top
    /// 0, availHeight 300, and a Bottom panel of 80 gets Y = 220, leaving availHeight 220 with top
    /// still 0.
    /// </summary>
    protected override void LayoutChildren(Graphics g)
    {
        C1SplitContainer container = _sc;

        _splitterWidth = container.SplitterWidth;
        _fixedLineWidth = container.FixedLineWidth;
        _splitSectionWidth = container.SplitSectionWidth;

        int headerHeight = container.HeaderHeight;
        int borderWidth = container.BorderWidth;
        // The border is removed from both sides: a 200-wide container with BorderWidth 2 leaves
        // 196 to share out.
        _totWidth = container.Width - borderWidth * 2;
        _totHeight = container.Height - borderWidth * 2;

        // Must run before placement, because it fills LayoutSize, the size of each panel along
        // its dock axis.
        AdjustAllLayout();

        int left = borderWidth;
        int top = borderWidth;
        int availWidth = _totWidth;
        int availHeight = _totHeight;

        int lastIndex = Children.Count - 1;
        C1SplitterPanel lastPanel = null;
        // Width of the separator that follows the current host. It is set while handling a host
        // and read by the next, non-host child.
        int separatorWidth = 0;
        for (int i = 0; i <= lastIndex; ++i)
        {
            Element displayElem = Children[i];
            Rectangle rect = new Rectangle(left, top, 0, 0);

            // adjust rect
            PanelHost host;
            if ((host = displayElem as PanelHost) != null)
            {
                lastPanel = host.Panel;

                // invisible
                if (!lastPanel.Visible)
                {
                    // A collapsed panel reports no extent, and the separator after it is a fixed
                    // line. Its host takes a strip of SplitSectionWidth, clipped so it never
                    // exceeds the space left.
                    lastPanel.ContainerExtent = 0;
                    separatorWidth = _fixedLineWidth;

                    switch (lastPanel.EffectiveDockStyle)
                    {
                        case PanelDockStyle.Top:
                            rect.Height = Math.Min(_splitSectionWidth, availHeight);
                            rect.Width = availWidth;
                            availHeight -= rect.Height;
                            top += rect.Height;
                            break;
                        case PanelDockStyle.Bottom:
                            rect.Height = Math.Min(_splitSectionWidth, availHeight);
                            rect.Y = top + availHeight - rect.Height;
                            rect.Width = availWidth;
                            availHeight -= rect.Height;
                            break;
                        case PanelDockStyle.Left:
                            rect.Width = Math.Min(_splitSectionWidth, availWidth);
                            rect.Height = availHeight;
                            availWidth -= rect.Width;
                            left += rect.Width;
                            break;
                        case PanelDockStyle.Right:
                            rect.Width = Math.Min(_splitSectionWidth, availWidth);
                            rect.X = left + availWidth - rect.Width;
                            rect.Height = availHeight;
                            availWidth -= rect.Width;
                            break;
                    }
                    displayElem.SetBounds(g, rect);
                    continue;
                }

                // adjust collapsable bar size.
                int containerExtent = 0;
                int firstBarWidth = 0, secondBarWidth = 0;
                int topBarHeight = 0, bottomBarHeight = 0;

                // adjust rect
                if (i != lastIndex)
                {
                    // Resizable panels are followed by a splitter of SplitterWidth and others by a
                    // fixed line of FixedLineWidth. These must match the widths AdjustAllLayout
                    // subtracted.
                    separatorWidth = lastPanel.Resizable ? _splitterWidth : _fixedLineWidth;

                    switch (lastPanel.EffectiveDockStyle)
                    {
                        case PanelDockStyle.Top:
                            {
                                // ContainerExtent is the space left before this panel is placed,
                                // minus its separator, and never below 0.
                                containerExtent = Math.Max(availHeight - separatorWidth, 0);
                                rect.Height = lastPanel.LayoutSize;
                                rect.Width = availWidth;

                                availHeight -= rect.Height;
                                top += rect.Height;

                                // The collapse bar sits on the panel's inner side, facing the rest
                                // of the layout: below a Top panel, above a Bottom panel, right of
                                // a Left panel and left of a Right panel.
                                if (lastPanel.Collapsible)
                                    bottomBarHeight = _splitSectionWidth;
                            }
                            break;
                        case PanelDockStyle.Bottom:
                            {
                                containerExtent = Math.Max(availHeight - separatorWidth, 0);
                                rect.Height = lastPanel.LayoutSize;
                                rect.Y = top + availHeight - rect.Height;
                                rect.Width = availWidth;

                                availHeight -= rect.Height;

                                if (lastPanel.Collapsible)
                                    topBarHeight = _splitSectionWidth;
                            }
                            break;
                        case PanelDockStyle.Left:
                            {
                                containerExtent = Math.Max(availWidth - separatorWidth, 0);
                                rect.Width = lastPanel.LayoutSize;
                                rect.Height = availHeight;

                                availWidth -= rect.Width;
                                left += rect.Width;

                                if (lastPanel.Collapsible)
                                    secondBarWidth = _splitSectionWidth;
                            }
                            break;
                        case PanelDockStyle.Right:
                            {
                                containerExtent = Math.Max(availWidth - separatorWidth, 0);
                                rect.Width = lastPanel.LayoutSize;
                                rect.X = left + availWidth - rect.Width;
                                rect.Height = availHeight;

                                availWidth -= rect.Width;

                                if (lastPanel.Collapsible)
                                    firstBarWidth = _splitSectionWidth;
                            }
                            break;
                    }
                }
                else // last panel
                {
                    // The last panel takes whatever area is left, has no separator, and keeps
                    // ContainerExtent 0.
                    rect.Width = availWidth;
                    rect.Height = availHeight;
                }

                lastPanel.ContainerExtent = containerExtent;

                // set border real size
                Rectangle containerRect = rect;
                // The host keeps the full rect. The panel's own Bounds is that rect shrunk first
                // by its collapse bar, then by its border, then by its header.
                containerRect.X += firstBarWidth;
                containerRect.Width -= firstBarWidth + secondBarWidth;
                containerRect.Y += topBarHeight;
                containerRect.Height -= topBarHeight + bottomBarHeight;

                if (lastPanel.BorderWidth > 0)
                {
                    // Each border is capped at half the current dimension so the size cannot go
                    // negative: a width of 10 with BorderWidth 8 gives an offset of 5 and a width
                    // of 0.
                    int borderOffset = Math.Min(lastPanel.BorderWidth, containerRect.Width >> 1);
                    containerRect.X += borderOffset;
                    containerRect.Width -= borderOffset + borderOffset;

                    borderOffset = Math.Min(lastPanel.BorderWidth, containerRect.Height >> 1);
                    containerRect.Y += borderOffset;
                    containerRect.Height -= borderOffset + borderOffset;
                }

                // remove header bar height
                if (lastPanel.HasHeader)
                {
                    // The header is clipped to the height that is left, so a short panel ends with
                    // height 0 rather than a negative height.
                    int headerOffset = Math.Min(headerHeight, containerRect.Height);
                    containerRect.Y += headerOffset;
                    containerRect.Height -= headerOffset;
                }

                lastPanel.Bounds = containerRect;
            }
            else if (lastPanel != null)
            {
                // A separator uses the dock side of the panel before it and is clipped to the
                // remaining space. This relies on RebuildChildren putting each separator right
                // after its panel host.
                switch (lastPanel.EffectiveDockStyle)
                {
                    case PanelDockStyle.Top:
                        rect.Height = Math.Min(separatorWidth, availHeight);
                        rect.Width = availWidth;
                        availHeight -= rect.Height;
                        top += rect.Height;
                        break;
                    case PanelDockStyle.Bottom:
                        rect.Height = Math.Min(separatorWidth, availHeight);
                        rect.Y = top + availHeight - rect.Height;
                        rect.Width = availWidth;
                        availHeight -= rect.Height;
                        break;
                    case PanelDockStyle.Left:
                        rect.Width = Math.Min(separatorWidth, availWidth);
                        rect.Height = availHeight;
                        availWidth -= rect.Width;
                        left += rect.Width;
                        break;
                    case PanelDockStyle.Right:
                        rect.Width = Math.Min(separatorWidth, availWidth);
                        rect.X = left + availWidth - rect.Width;
                        rect.Height = availHeight;
                        availWidth -= rect.Width;
                        break;
                }
            }

            displayElem.SetBounds(g, rect);
        }
    }

    /// <summary>
    /// Computes LayoutSize for each panel before the last visible one. During the pass,
    /// ExcessSize holds a panel's size above its minimum that could be given up. ReclaimedSize
    /// holds the amount actually taken from it.
    /// </summary>
    private void AdjustAllLayout()
    {
        // init layout info
        PanelCollection panels = _sc.Panels;
        // After this loop, lastIndex is the last visible panel, or -1 if there is none. At -1 both
        // the main loop and the last-panel checks are skipped.
        int lastIndex = panels.Count - 1;

        // Trailing hidden panels and the last visible panel get LayoutSize 0. The last panel is
        // sized later from what remains.
        for (; lastIndex >= 0; --lastIndex)
        {
            C1SplitterPanel panel = panels[lastIndex];

            panel.LayoutSize = 0;
            if (panel.Visible)
                break;
        }

        // set availabile size to total size.
        _totAvailableWidth = _totWidth;
        _totAvailableHeight = _totHeight;

        _percentSizePanelsW.Clear();
        _percentSizePanelsH.Clear();

        // Panels are processed in collection order, so a shortage found at panel i can only be met
        // by taking space from panels before i.
        for (int i = 0; i < lastIndex; ++i)
        {
            C1SplitterPanel panel = panels[i];

            if (!panel.Visible)
            {
                // default size - not visible
                panel.LayoutSize = 0;

                // A collapsed panel still needs its minimum on the other axis, and it takes its
                // collapse strip plus a fixed line from its dock axis.
                if (panel.Collapsible)
                {
                    // adjust the available size.
                    if (panel.IsTopOrBottomDocked)
                    {
                        // The argument is the shortfall as a negative number: an available width
                        // of 30 against a MinWidth of 50 asks earlier width-list panels for 20.
                        if (_totAvailableWidth < panel.MinWidth)
                            AdjustFirstPanelsWidth(i, _totAvailableWidth - panel.MinWidth);

                        _totAvailableHeight -= _splitSectionWidth + _fixedLineWidth;
                    }
                    else
                    {
                        if (_totAvailableHeight < panel.MinHeight)
                            AdjustFirstPanelsHeight(i, _totAvailableHeight - panel.MinHeight);

                        _totAvailableWidth -= _splitSectionWidth + _fixedLineWidth;
                    }
                }

                continue;
            }

            // Cleared so that only space taken during this pass counts when
            // AdjustFirstPanelsHeight or AdjustFirstPanelsWidth applies it.
            panel.ReclaimedSize = 0;
            int barWidth = panel.Resizable ? _splitterWidth : _fixedLineWidth;

            if (panel.IsTopOrBottomDocked)
            {
                // adjust available size
                if (_totAvailableWidth < panel.MinWidth)
                    AdjustFirstPanelsWidth(i, _totAvailableWidth - panel.MinWidth);

                // Space for this panel once its separator is taken out. If this is zero or
                // negative it is left unscaled, and the minimum check below asks for more.
                int tmpAvail = _totAvailableHeight - barWidth; // pre-layout available
                int sizeOffset = 0;
                if (tmpAvail > 0)
                {
                    // With KeepRelativeSize the size is SizeRatio percent of that space, rounded:
                    // a ratio of 30 on 401 gives 120.
                    if (panel.KeepRelativeSize)
                    {
                        // percent size.
                        tmpAvail = (int)System.Math.Round(panel.SizeRatio * 0.01 * tmpAvail);
                    }
                    else
                    {
                        // A fixed-size panel that doesn't fit starts from the space it has and
                        // asks earlier panels for half the shortfall. With 100 available and an
                        // EffectiveHeight of 160 it asks for 30, and whatever it gets back is
                        // added to 100. If it fits, it gets exactly EffectiveHeight.
                        if (tmpAvail < panel.EffectiveHeight)
                            sizeOffset = (tmpAvail - panel.EffectiveHeight) / 2;
                        else
                            tmpAvail = panel.EffectiveHeight;
                    }
                }

                // adjust available size
                if (sizeOffset < 0)
                    tmpAvail += AdjustFirstPanelsHeight(i, sizeOffset);

                // check min size
                sizeOffset = tmpAvail - panel.MinHeight; // adjust with min height
                // Only panels above their minimum go into the list, together with the amount they
                // could give up. A panel below its minimum asks earlier panels for the difference,
                // and its size never drops below 0.
                if (sizeOffset > 0)
                {
                    panel.ExcessSize = sizeOffset;
                    Insert(_percentSizePanelsH, panel);
                }
                else if (sizeOffset < 0)
                {
                    sizeOffset = AdjustFirstPanelsHeight(i, sizeOffset);
                    tmpAvail = Math.Max(tmpAvail + sizeOffset, 0);
                }

                panel.LayoutSize = tmpAvail;
                // Charges the panel and its separator against the height left for later panels.
                _totAvailableHeight -= tmpAvail + barWidth;
            }
            else
            {
                // adjust available size
                if (_totAvailableHeight < panel.MinHeight)
                    AdjustFirstPanelsHeight(i, _totAvailableHeight - panel.MinHeight);

                // Same steps as the Top/Bottom branch, applied to the width axis with MinWidth and
                // EffectiveWidth.
                int tmpAvail = _totAvailableWidth - barWidth; // pre-layout available
                int sizeOffset = 0;
                if (tmpAvail > 0)
                {
                    if (panel.KeepRelativeSize)
                    {
                        // percent size.
                        tmpAvail = (int)System.Math.Round(panel.SizeRatio * 0.01 * tmpAvail);
                    }
                    else
                    {
                        if (tmpAvail < panel.EffectiveWidth)
                            sizeOffset = (tmpAvail - panel.EffectiveWidth) / 2;
                        else
                            tmpAvail = panel.EffectiveWidth;
                    }
                }

                // adjust available size
                if (sizeOffset < 0)
                    tmpAvail += AdjustFirstPanelsWidth(i, sizeOffset);

                // check min size
                sizeOffset = tmpAvail - panel.MinWidth; // adjust with min
                if (sizeOffset > 0)
                {
                    // The width list also keeps its excess in ExcessSize, because
                    // AdjustPercentSize reads only that field.
                    panel.ExcessSize = sizeOffset;
                    Insert(_percentSizePanelsW, panel);
                }
                else if (sizeOffset < 0)
                {
                    sizeOffset = AdjustFirstPanelsWidth(i, sizeOffset);
                    tmpAvail = Math.Max(tmpAvail + sizeOffset, 0);
                }

                panel.LayoutSize = tmpAvail;
                _totAvailableWidth -= tmpAvail + barWidth;
            }
        }

        // set last container's min size
        if (lastIndex >= 0)
        {
            // The last panel gets no LayoutSize here. It only makes earlier panels give up space
            // so that its minimum height and width fit in what LayoutChildren leaves it.
            C1SplitterPanel lastPanel = panels[lastIndex];

            // adjust available size
            if (_totAvailableHeight < lastPanel.MinHeight)
                AdjustFirstPanelsHeight(lastIndex, _totAvailableHeight - lastPanel.MinHeight);

            if (_totAvailableWidth < lastPanel.MinWidth)
                AdjustFirstPanelsWidth(lastIndex, _totAvailableWidth - lastPanel.MinWidth);
        }
    }

    // keeps the list ordered by descending excess size
    static void Insert(List<C1SplitterPanel> lstPanel, C1SplitterPanel panel)
    {
        // Binary search for the first entry with a smaller ExcessSize, so equal sizes keep their
        // insertion order: inserting 10 into [30, 10, 4] gives [30, 10, 10, 4].
        int low = 0;
        int high = lstPanel.Count;
        int size = panel.ExcessSize;
        while (low < high)
        {
            int mid = (low + high) >> 1;
            if (lstPanel[mid].ExcessSize >= size)
                low = mid + 1;
            else
                high = mid;
        }
        lstPanel.Insert(low, panel);
    }

    /// <summary>
    /// Takes up to available pixels from the listed panels. Each panel's share goes into
    /// ReclaimedSize and is subtracted from its ExcessSize, and panels left with no excess are
    /// removed. Returns the lesser of the demand and the total listed excess, or 0 for an empty
    /// list or a demand that isn't positive.
    /// </summary>
    static int AdjustPercentSize(List<C1SplitterPanel> lstPanel, int available)
    {
        int result = 0;
        int count = lstPanel.Count;
        while (count > 0 && available > 0)
        {
            C1SplitterPanel p = lstPanel[count - 1];
            int realSize = p.ExcessSize;

            // Works from the end of the list, where the excess is smallest. A panel whose whole
            // excess fits within an even share of the demand gives all of it and drops out.
            int avg = available / count;

            // there's no reason to keep this panel in the list
            if (realSize <= avg)
            {
                --count;
                p.ReclaimedSize = realSize;
                p.ExcessSize = 0;
                result += realSize;
                available -= realSize;
                lstPanel.RemoveAt(count);
            }
            else
            {
                // Otherwise every remaining panel can cover the even share, so the full demand is
                // met. Each panel gives avg, and the remainder (less than count) is taken one
                // pixel at a time from the smallest panels upward. Example: excess [30, 10, 4]
                // with demand 21 takes the 4 whole; the remaining 17 over two panels gives 8 each
                // plus 1 more from the 10, so the amounts taken are 8, 9 and 4.
                result += available; // can't be more than available

                if (avg > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        p = lstPanel[i];
                        p.ReclaimedSize = avg;
                        p.ExcessSize -= avg;
                    }

                    available -= avg * count;
                }

                // Removing at count - i while i increases only shifts entries that were already
                // visited, so the indexes still in use stay valid.
                for (int i = 1; i <= available; i++)
                {
                    p = lstPanel[count - i];
                    p.ReclaimedSize += 1;
                    if (--p.ExcessSize == 0)
                        lstPanel.RemoveAt(count - i);
                }

                break;
            }
        }
        return result;
    }

    // check whole space of collection are big enough,
    // otherwise adjust total height vertically.
    private int AdjustFirstPanelsHeight(int idxSep, int available)
    {
        // available arrives as a negative shortfall and is negated into the demand. The return
        // value is the positive amount actually taken back, which callers add to their own size.
        int decrement = AdjustPercentSize(_percentSizePanelsH, -available);

        if (decrement > 0)
        {
            // Available height is re-summed from the total over the panels before idxSep only,
            // applying each cut to LayoutSize.
            _totAvailableHeight = _totHeight;

            PanelCollection panels = _sc.Panels;
            for (int i = 0; i < idxSep; i++)
            {
                C1SplitterPanel p = panels[i];
                // Panels flagged IsHorizontallyDocked are skipped, so they are not counted against
                // the available height.
                if (p.IsHorizontallyDocked)
                    continue;

                if (p.Visible)
                {
                    int realSize = p.LayoutSize;
                    // ReclaimedSize is cleared after use so a cut is never applied twice.
                    if (p.ReclaimedSize > 0)
                    {
                        realSize -= p.ReclaimedSize;
                        p.ReclaimedSize = 0;
                        p.LayoutSize = realSize;
                    }
                    // Visible panels subtract their size plus separator, and collapsed collapsible
                    // panels subtract their strip plus a fixed line, matching what AdjustAllLayout
                    // charged. Hidden panels that are not collapsible count nothing.
                    _totAvailableHeight -= realSize + (p.Resizable ? _splitterWidth : _fixedLineWidth);
                }
                else if (p.Collapsible)
                    _totAvailableHeight -= _splitSectionWidth + _fixedLineWidth;
            }
        }
        return decrement;
    }

    private int AdjustFirstPanelsWidth(int idxSep, int available)
    {
        // Width counterpart of AdjustFirstPanelsHeight: it draws on the width list and sums the
        // available width again, skipping top- and bottom-docked panels.
        int decrement = AdjustPercentSize(_percentSizePanelsW, -available);

        if (decrement > 0)
        {
            _totAvailableWidth = _totWidth;

            PanelCollection panels = _sc.Panels;
            for (int i = 0; i < idxSep; i++)
            {
                C1SplitterPanel p = panels[i];
                if (p.IsTopOrBottomDocked)
                    continue;

                if (p.Visible)
                {
                    int realSize = p.LayoutSize;
                    if (p.ReclaimedSize > 0)
                    {
                        realSize -= p.ReclaimedSize;
                        p.ReclaimedSize = 0;
                        p.LayoutSize = realSize;
                    }
                    _totAvailableWidth -= realSize + (p.Resizable ? _splitterWidth : _fixedLineWidth);
                }
                else if (p.Collapsible)
                    _totAvailableWidth -= _splitSectionWidth + _fixedLineWidth;
            }
        }
        return decrement;
    }
}
