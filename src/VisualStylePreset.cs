/*
 * Holds a fixed table of colour presets, one for each listed VisualStyle, built once by the static
 * constructor. ApplyPreset copies the nine values of the matching preset onto a C1SplitContainer.
 * FindMatchingStyle works the other way, reporting which preset, if any, equals a container's
 * current values. Both search the table in the order the presets were added and stop at the first
 * match, so that order decides ties.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using C1.Win.SplitContainer;

// predefined style table
internal class VisualStylePreset
{
    /// <summary>
    /// The VisualStyle this preset stands for. ApplyPreset uses it as the lookup key, and
    /// FindMatchingStyle returns it as the result.
    /// </summary>
    private VisualStyle _style;

    /// <summary>
    /// Shared by every lookup and filled in the static constructor. It holds eight presets, and
    /// VisualStyle.Custom is not among them.
    /// </summary>
    private static List<VisualStylePreset> _tables = new List<VisualStylePreset>();

    // background
    private Color _backColor;
    // foreground color
    private Color _foreColor;

    /// <summary>
    /// The remaining fields are the values ApplyPreset writes to the container and
    /// FindMatchingStyle compares, each for the container property of the same name.
    /// </summary>
    private ToolTipGradient _toolTipGradient;
    private Color _collapsingAreaColor;
    private Color _collapsingCueColor;
    private Color _fixedLineColor;
    private Color _splitterColor;
    private Color _headerBackColor;
    private Color _headerForeColor;

    /// <summary>
    /// Every preset sets all nine values, so applying one preset fully overwrites the values of any
    /// preset applied before it.
    /// </summary>
    static VisualStylePreset()
    {
        VisualStylePreset table;

        table = new VisualStylePreset(VisualStyle.System);
        // Known system colours, so they match a container's default colours and follow later
        // theme changes.
        table._backColor = SystemColors.Control;
        table._foreColor = SystemColors.ControlText;
        table._toolTipGradient = ToolTipGradient.None;
        table._collapsingAreaColor = StyleSet.SystemCollapsingAreaColor;
        table._collapsingCueColor = StyleSet.SystemCollapsingCueColor;
        table._fixedLineColor = StyleSet.SystemFixedLineColor;
        table._splitterColor = StyleSet.SystemSplitterColor;
        // Empty header colours are stored as they are, so applying this preset sets the
        // container's header colours to Color.Empty.
        table._headerBackColor = Color.Empty;
        table._headerForeColor = Color.Empty;
        _tables.Add(table);

        table = new VisualStylePreset(VisualStyle.Office2007Black);
        table._backColor = Color.FromArgb(255, 70, 70, 70);
        table._foreColor = Color.FromArgb(255, 0, 0, 0);
        table._toolTipGradient = ToolTipGradient.Vista;
        table._collapsingAreaColor = Color.DimGray;
        table._collapsingCueColor = Color.Empty;
        table._fixedLineColor = Color.FromArgb(255, 197, 197, 197);
        // In every preset after System, the splitter colour is the same value as the fixed-line
        // colour.
        table._splitterColor = table._fixedLineColor;
        table._headerBackColor = Color.Empty;
        table._headerForeColor = Color.FromArgb(255, 255, 255, 255);
        _tables.Add(table);

        table = new VisualStylePreset(VisualStyle.Office2007Blue);
        table._backColor = Color.FromArgb(255, 164, 195, 235);
        table._foreColor = Color.FromArgb(255, 21, 66, 139);
        table._toolTipGradient = ToolTipGradient.Blue;
        table._collapsingAreaColor = Color.FromArgb(255, 221, 231, 238);
        table._collapsingCueColor = Color.Empty;
        table._fixedLineColor = Color.FromArgb(255, 119, 147, 185);
        table._splitterColor = table._fixedLineColor;
        table._headerBackColor = Color.Empty;
        table._headerForeColor = Color.Empty;
        _tables.Add(table);

        table = new VisualStylePreset(VisualStyle.Office2007Silver);
        table._backColor = Color.FromArgb(255, 170, 174, 181);
        table._foreColor = Color.FromArgb(255, 76, 83, 92);
        table._toolTipGradient = ToolTipGradient.Silver;
        table._collapsingAreaColor = Color.FromArgb(255, 156, 161, 168);
        table._collapsingCueColor = Color.Empty;
        table._fixedLineColor = Color.FromArgb(255, 235, 235, 235);
        table._splitterColor = table._fixedLineColor;
        table._headerBackColor = Color.Empty;
        table._headerForeColor = Color.Empty;
        _tables.Add(table);

        table = new VisualStylePreset(VisualStyle.Office2010Black);
        table._backColor = Color.FromArgb(255, 139, 139, 139);
        table._foreColor = Color.FromArgb(255, 0, 0, 0);
        table._toolTipGradient = ToolTipGradient.Vista;
        table._collapsingAreaColor = Color.FromArgb(255, 180, 180, 180);
        table._collapsingCueColor = Color.Empty;
        table._fixedLineColor = Color.FromArgb(255, 82, 82, 82);
        table._splitterColor = table._fixedLineColor;
        table._headerBackColor = Color.Empty;
        table._headerForeColor = Color.FromArgb(255, 226, 226, 226);
        _tables.Add(table);

        table = new VisualStylePreset(VisualStyle.Office2010Blue);
        table._backColor = Color.FromArgb(255, 207, 221, 238);
        table._foreColor = Color.FromArgb(255, 30, 57, 91);
        table._toolTipGradient = ToolTipGradient.Blue;
        table._collapsingAreaColor = Color.FromArgb(255, 240, 245, 250);
        table._collapsingCueColor = Color.Empty;
        table._fixedLineColor = Color.FromArgb(255, 145, 166, 194);
        table._splitterColor = table._fixedLineColor;
        table._headerBackColor = Color.Empty;
        table._headerForeColor = Color.Empty;
        _tables.Add(table);

        table = new VisualStylePreset(VisualStyle.Office2010Silver);
        table._backColor = Color.FromArgb(255, 233, 237, 241);
        table._foreColor = Color.FromArgb(255, 59, 59, 59);
        table._toolTipGradient = ToolTipGradient.Silver;
        table._collapsingAreaColor = Color.FromArgb(255, 248, 251, 255);
        table._collapsingCueColor = Color.FromArgb(255, 160, 164, 168);
        table._fixedLineColor = Color.FromArgb(255, 191, 195, 199);
        table._splitterColor = table._fixedLineColor;
        table._headerBackColor = Color.Empty;
        table._headerForeColor = Color.Empty;
        _tables.Add(table);

        table = new VisualStylePreset(VisualStyle.Windows7);
        table._backColor = Color.FromArgb(255, 197, 207, 223);
        table._foreColor = Color.FromArgb(255, 30, 57, 91);
        table._toolTipGradient = ToolTipGradient.None;
        table._collapsingAreaColor = Color.FromArgb(255, 225, 232, 237);
        table._collapsingCueColor = Color.FromArgb(255, 119, 136, 153);
        table._fixedLineColor = Color.FromArgb(255, 138, 156, 184);
        table._splitterColor = table._fixedLineColor;
        table._headerBackColor = Color.Empty;
        table._headerForeColor = Color.Empty;
        _tables.Add(table);
    }

    private VisualStylePreset(VisualStyle style)
    {
        _style = style;
    }

    /// <summary>
    /// These private properties only wrap the fields. ApplyPreset and FindMatchingStyle read the
    /// preset values through them.
    /// </summary>
    private VisualStyle Style
    {
        get { return _style; }
    }

    // docking area background color
    private Color BackColor
    {
        get { return _backColor; }
        set { _backColor = value; }
    }

    private Color ForeColor
    {
        get { return _foreColor; }
        set { _foreColor = value; }
    }

    private ToolTipGradient ToolTipGradient
    {
        get { return _toolTipGradient; }
        set { _toolTipGradient = value; }
    }

    // collapsing area color
    private Color CollapsingAreaColor
    {
        get { return _collapsingAreaColor; }
        set { _collapsingAreaColor = value; }
    }

    // collapsing cue color
    private Color CollapsingCueColor
    {
        get { return _collapsingCueColor; }
        set { _collapsingCueColor = value; }
    }

    // fixed line color
    private Color FixedLineColor
    {
        get { return _fixedLineColor; }
        set { _fixedLineColor = value; }
    }

    // splitter color
    private Color SplitterColor
    {
        get { return _splitterColor; }
        set { _splitterColor = value; }
    }

    // header back color
    private Color HeaderBackColor
    {
        get { return _headerBackColor; }
        set { _headerBackColor = value; }
    }

    // header fore color
    private Color HeaderForeColor
    {
        get { return _headerForeColor; }
        set { _headerForeColor = value; }
    }

    /// <summary>
    /// Applies the first preset whose Style equals style. If none matches, as with
    /// VisualStyle.Custom, the container is left unchanged.
    /// </summary>
    internal static void ApplyPreset(C1SplitContainer c, VisualStyle style)
    {
        VisualStylePreset table = null;
        // Linear search through the eight entries, stopping at the first match.
        foreach (VisualStylePreset t in _tables)
        {
            if (t.Style == style)
            {
                table = t;
                break;
            }
        }

        if (table != null)
        {
            // At run time the properties are set directly. At design time each value goes through
            // its PropertyDescriptor, so the designer receives a component change notification for
            // every property.
            if (!c.DesignTime)
            {
                c.BackColor = table.BackColor;
                c.ForeColor = table.ForeColor;
                c.ToolTipGradient = table.ToolTipGradient;
                c.CollapsingAreaColor = table.CollapsingAreaColor;
                c.CollapsingCueColor = table.CollapsingCueColor;
                c.SplitterColor = table.SplitterColor;
                c.FixedLineColor = table.FixedLineColor;
                c.HeaderBackColor = table.HeaderBackColor;
                c.HeaderForeColor = table.HeaderForeColor;
            }
            else
            {
                // Find is called with ignoreCase false, so each string must be the exact name of a
                // property on the container's type.
                System.ComponentModel.TypeDescriptor.GetProperties(c).Find("BackColor", false).SetValue(c, table.BackColor);
                System.ComponentModel.TypeDescriptor.GetProperties(c).Find("ForeColor", false).SetValue(c, table.ForeColor);
                System.ComponentModel.TypeDescriptor.GetProperties(c).Find("ToolTipGradient", false).SetValue(c, table.ToolTipGradient);
                System.ComponentModel.TypeDescriptor.GetProperties(c).Find("CollapsingAreaColor", false).SetValue(c, table.CollapsingAreaColor);
                System.ComponentModel.TypeDescriptor.GetProperties(c).Find("CollapsingCueColor", false).SetValue(c, table.CollapsingCueColor);
                System.ComponentModel.TypeDescriptor.GetProperties(c).Find("SplitterColor", false).SetValue(c, table.SplitterColor);
                System.ComponentModel.TypeDescriptor.GetProperties(c).Find("FixedLineColor", false).SetValue(c, table.FixedLineColor);
                System.ComponentModel.TypeDescriptor.GetProperties(c).Find("HeaderBackColor", false).SetValue(c, table.HeaderBackColor);
                System.ComponentModel.TypeDescriptor.GetProperties(c).Find("HeaderForeColor", false).SetValue(c, table.HeaderForeColor);
            }
        }
    }

    internal static VisualStyle FindMatchingStyle(C1SplitContainer c)
    {
        // Stays Custom unless some preset matches the container on all nine values.
        VisualStyle result = VisualStyle.Custom;

        foreach (VisualStylePreset t in _tables)
        {
            // This comparison uses Color equality, which checks whether a colour is a known or
            // named colour as well as its ARGB value. So the System preset matches only a
            // container holding the system colours themselves, not ARGB-equal copies.
            if (t.BackColor != c.BackColor)
                continue;
            if (t.ForeColor != c.ForeColor)
                continue;
            if (t.ToolTipGradient != c.ToolTipGradient)
                continue;
            if (t.CollapsingAreaColor != c.CollapsingAreaColor)
                continue;
            if (t.CollapsingCueColor != c.CollapsingCueColor)
                continue;
            if (t.SplitterColor != c.SplitterColor)
                continue;
            if (t.FixedLineColor != c.FixedLineColor)
                continue;
            if (t.HeaderBackColor != c.HeaderBackColor)
                continue;
            if (t.HeaderForeColor != c.HeaderForeColor)
                continue;

            result = t.Style;
            break;
        }
        return result;
    }
}
