/*
 * Implements one panel of a split container. It stores the panel's requested size, size ratio,
 * docking side, header settings and border settings, and it passes every change that affects
 * geometry or drawing to the owning container's DoLayout or Adjust; these requests are skipped
 * while layout is suspended. Size is kept in two linked forms: a pixel Height or Width, and a
 * SizeRatio percentage of the container's available extent. Each of those setters converts into
 * the other under a reentrancy flag. Header and border colours fall back to container-wide values
 * through the GetEffective methods. When a split container is placed Fill-docked inside the panel,
 * the panel copies the outer container's styling onto it, going through property descriptors and
 * change notifications when that nested control is on a design surface.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using C1.Framework;
using C1.Win.SplitContainer.Localization;

using Keys = System.Windows.Forms.Keys;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace C1.Win.SplitContainer
{
	/// <summary>
	/// Encapsulates a panel of a C1SplitContainer control.
	/// </summary>
	[ToolboxItem(false)]
	[Designer("C1.Win.SplitContainer.Design.C1SplitterPanelDesigner")]
	public class C1SplitterPanel : ThemeScrollableControl
	{
		#region Fields

		/// <summary>
		/// Standard Win32 window style bits. CreateParams ORs one of them in when BorderStyle asks
		/// for a single-line border or a sunken client edge.
		/// </summary>
		private const int WS_BORDER = 0x00800000;
		private const int WS_EX_CLIENTEDGE = 0x00000200;

		/// <summary>
		/// Reflection handles to Control's non-public ShouldSerialize methods, looked up once for
		/// the type in the static constructor. PropagateOnAdd uses them to tell whether a nested
		/// container has an explicitly set BackColor, ForeColor or Font. If a lookup returns null,
		/// that property is never copied.
		/// </summary>
		private static readonly MethodInfo MethodShouldSerializeBackColor;
		private static readonly MethodInfo MethodShouldSerializeForeColor;
		private static readonly MethodInfo MethodShouldSerializeFont;

		static C1SplitterPanel()
		{
			MethodShouldSerializeBackColor = typeof(Control).GetMethod("ShouldSerializeBackColor", BindingFlags.NonPublic | BindingFlags.Instance);			
			MethodShouldSerializeForeColor = typeof(Control).GetMethod("ShouldSerializeForeColor", BindingFlags.NonPublic | BindingFlags.Instance);
			MethodShouldSerializeFont = typeof(Control).GetMethod("ShouldSerializeFont", BindingFlags.NonPublic | BindingFlags.Instance);
		}

		/// <summary>
		/// Layout host built in the constructor around this panel. EffectiveHeight and
		/// EffectiveWidth read its laid-out size when the panel keeps a relative size and the
		/// extent is known.
		/// </summary>
		private PanelHost element;
		/// <summary>
		/// Not bound at construction, because no container exists yet. The CloseButtonStyle getter
		/// binds it on a read once it still has no owner.
		/// </summary>
		private CloseButtonStyle closeButtonStyle = new CloseButtonStyle();
				
		/// <summary>
		/// Owning container. It is null until SetContainer runs and again after Dispose, and while
		/// it is null IsLayoutSuspended is true, so every setter only stores its value.
		/// </summary>
		private C1SplitContainer container;
		private PanelDockStyle dockStyle = PanelDockStyle.Top;
		/// <summary>
		/// Kept in 0..ScaledSmallSize by the BorderWidth setter, and counted on both sides by the
		/// Height and Width getters.
		/// </summary>
		private int borderWidth = 0;
		private Color headerBackColor = Color.Empty;
		private Color headerForeColor = Color.Empty;
		private PanelTextAlign headerTextAlign = PanelTextAlign.Left;
		private Color lineBelowHeaderColor = Color.Empty;
		private Color headerButtonBackColor = Color.Empty;
		/// <summary>
		/// Percentage of the container's available extent. The setter keeps it between MinRatio and
		/// MaxRatio and rounds it to three decimals.
		/// </summary>
		private double sizeRatio = LayoutConstants.DefaultRatio;
		/// <summary>
		/// Pixel sizes asked for by callers. The setters compare against and store these, not
		/// base.Height or base.Width. KeepRelativeSize sets them to -1 so that the next Height or
		/// Width assignment is always seen as a change.
		/// </summary>
		private int requestedHeight = 100;
		private int requestedWidth = 200;
		private int minHeight = LayoutConstants.DefaultMinSize;
		private int minWidth = LayoutConstants.DefaultMinSize;
		private string collapsedToolTip = string.Empty;
		private string collapsingToolTip = string.Empty;
		private string closeButtonToolTip = string.Empty;

		/// <summary>
		/// Layout bookkeeping exposed through internal properties. This class only stores
		/// excessSize, reclaimedSize and layoutSize. containerExtent is the container's available
		/// length along the docking axis; a value of 0 means it is unknown, and the size
		/// conversions are then skipped.
		/// </summary>
		private int excessSize = 0;
		private int reclaimedSize = 0;
		private int containerExtent = 0;
		private int layoutSize = 0;
		private bool collapsible = false;
		private bool showCloseButton = false;
		/// <summary>
		/// Reentrancy guard that is set while SizeRatio and Height or Width write into each other.
		/// </summary>
		private bool updatingSize = false;
		private bool keepRelativeSize = true;
		/// <summary>
		/// True exactly when Text is non-empty. It decides whether HeaderHeight is added by the
		/// Height getter, and it is reported as HasHeader.
		/// </summary>
		private bool showHeaderText = false;
		private bool resizeWhileDragging = false;
		private bool resizable = true;
		/// <summary>
		/// Visibility snapshot maintained by SetVisibleCore and OnVisibleChanged. Collapsed reports
		/// its inverse instead of reading Visible.
		/// </summary>
		private bool wasVisible;

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Constructs a new <see cref="C1SplitterPanel"/>
		/// </summary>
		public C1SplitterPanel()
		{
			// The panel is created without a container, so size and style values set before
			// SetContainer are stored without clamping to the minimum sizes and without layout.
			this.element = new PanelHost(this);

			//Initialize control style
			this.SetStyle(ControlStyles.Selectable, false);
			// Panels never take focus: Selectable is turned off here, and the TabStop property
			// below always returns false and ignores assignments.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			base.Padding = this.DefaultPadding;
			base.Text = string.Empty;
			base.TabStop = false;

			// Seeds the snapshot so that Collapsed gives an answer before any visibility change is
			// seen.
			this.wasVisible = this.Visible;
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// On managed disposal, the close button style is disposed and the panel removes itself
			// from the container's Panels collection, so that collection no longer holds a
			// disposed panel.
			if (disposing)
			{
				if (this.CloseButtonStyle != null)
					this.CloseButtonStyle.Dispose();

				if (this.container != null)
				{
					PanelCollection panels = this.container.Panels;
					if (panels != null && panels.Count > 0)
						panels.Remove(this);

					// Clearing the reference makes IsLayoutSuspended true, so any property change
					// made during teardown no longer reaches the container.
					this.container = null;
				}
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Public Properties
		// collapse
		/// <summary>
		/// Gets or sets the close button styles.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitContainer.CloseButtonStyle", "The close button styles.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CloseButtonStyle CloseButtonStyle
		{
			get
			{
				// If the style still has no owner, each read tries to bind it to the current
				// container; before SetContainer runs, that container is null.
				if (this.closeButtonStyle.Owner == null)
				{
					this.closeButtonStyle.Bind(this.container);
				}
				return this.closeButtonStyle;
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeCloseButtonStyle()
		{
			// Whether the nested style object is written is left to its own NeedsSerialize;
			// ResetCloseButtonStyle likewise delegates to ResetAll.
			return this.CloseButtonStyle.NeedsSerialize();
		}

		/// <exclude/>
		protected void ResetCloseButtonStyle()
		{
			this.CloseButtonStyle.ResetAll();
		}		

		/// <summary>
		/// Gets the C1SplitContainer that the panel belongs to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1SplitContainer SplitContainer
		{
			get { return this.container; }
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool DoubleBuffered
		{
			get { return base.DoubleBuffered; }
			set { base.DoubleBuffered = value; }
		}

		/// <summary>
		/// Specifies the border color of a <see cref="C1SplitterPanel"/>.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitterPanel.BorderColor", "Specifies the border color of a C1SplitterPanel.")]
		[Localizable(true)]
		public override Color BorderColor
		{
			get
			{
				return base.BorderColor;
			}
			set
			{
				// Adjust is requested only when BorderWidth is above 0. With a width of 0, a new
				// colour is just stored with no redraw.
				if (base.BorderColor != value)
				{
					base.BorderColor = value;
					if (this.borderWidth > 0)
						this.Adjust();
				}
			}
		}

		internal Color GetEffectiveBorderColor()
		{
			// An empty BorderColor falls back to the container's FixedLineColor. It stays empty
			// when there is no container.
			Color result = this.BorderColor;
			if (result.IsEmpty && this.container != null)
				result = this.container.FixedLineColor;

			return result;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBorderColor()
		{
			// Empty means the fallback colour is used, so only an explicitly set colour is
			// serialized.
			return !this.BorderColor.IsEmpty;
		}

		/// <exclude/>
		public void ResetBorderColor()
		{
			this.BorderColor = Color.Empty;
		}		

		/// <summary>
		/// Specifies the border width of a <see cref="C1SplitterPanel"/>.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1SplitterPanel.BorderWidth", "Specifies the border width of a C1SplitterPanel.")]
		[DefaultValue(0)]
		[Localizable(true)]
		public int BorderWidth
		{
			get
			{
				return this.borderWidth;
			}
			set
			{
				// Clamped into 0..ScaledSmallSize: -3 becomes 0, and anything larger becomes
				// ScaledSmallSize. The width enters the Height and Width getters, so a change
				// needs a full layout rather than Adjust.
				if (value < 0)
					value = 0;
				else if (value > LayoutConstants.ScaledSmallSize)
					value = LayoutConstants.ScaledSmallSize;

				if (this.borderWidth != value)
				{
					this.borderWidth = value;
					this.DoLayout();
				}
			}
		}

		/// <summary>
		/// The interior spacing of the <see cref="C1SplitterPanel"/>.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1SplitterPanel.Padding", "The interior spacing of the C1SplitterPanel.")]
		[Localizable(true)]
		public new Padding Padding
		{
			get { return base.Padding; }
			set
			{
				base.Padding = value;
			}
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializePadding()
		{
			// DefaultPadding is applied in the constructor, so Padding counts as modified only
			// when it differs from that value.
			return this.Padding != this.DefaultPadding;
		}

		/// <exclude />
		public void ResetPadding()
		{
			this.Padding = this.DefaultPadding;
		}

		/// <summary>
		/// Indicates whether the Close button should appear in the panel header.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitterPanel.ShowCloseButton", "Indicates whether the Close button should appear in the panel header.")]
		[DefaultValue(false)]
		public bool ShowCloseButton
		{
			get
			{
				return this.showCloseButton;
			}
			set
			{
				if (this.showCloseButton != value)
				{
					this.showCloseButton = value;
					this.DoLayout();
				}
			}
		}

		/// <summary>
		/// Tooltip text for the Close button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitterPanel.CloseButtonToolTip", "Tooltip text for the Close button.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CloseButtonToolTip
		{
			get { return this.closeButtonToolTip; }
			set
			{
				// Null is stored as an empty string, so the getter never returns null; the other
				// tooltip properties follow the same rule.
				if (value == null)
					value = string.Empty;

				this.closeButtonToolTip = value;
			}
		}

		/// <summary>
		/// Indicates whether the panel can be collapsed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitterPanel.Collapsible", "Indicates whether the panel can be collapsed.")]
		[DefaultValue(false)]
		public bool Collapsible
		{
			get
			{
				return this.collapsible;
			}
			set
			{
				if (this.collapsible != value)
				{
					// A full layout follows, because collapsibility also decides whether
					// HasVisiblePrecedingPanel can return true, and that affects the Height and
					// Width getters.
					this.collapsible = value;
					this.DoLayout();
				}
			}
		}

		/// <summary>
		/// Occurs when the Close button is clicked in the panel header.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1SplitterPanel.CloseButtonClick", "Occurs when the Close button is clicked in the panel header.")]
		public event System.EventHandler CloseButtonClick;

		/// <summary>
		/// Raises the <see cref="CloseButtonClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnCloseButtonClick(System.EventArgs e)
		{
			if (this.CloseButtonClick != null)
				this.CloseButtonClick(this, e);
		}

		/// <summary>
		/// The internal Raise methods let other types in the assembly fire the protected virtual On
		/// methods, so a subclass that overrides an On method sees every raise.
		/// </summary>
		internal void RaiseCloseButtonClick()
		{
			this.OnCloseButtonClick(System.EventArgs.Empty);
		}

		/// <summary>
		/// Runs the close button: raises <see cref="CloseButtonClick"/> and hides the panel.
		/// </summary>
		internal void DoHide()
		{
			// The event fires while the panel is still visible. Setting Visible to false
			// afterwards goes through SetVisibleCore and OnVisibleChanged, which update the
			// snapshot and request a layout.
			this.RaiseCloseButtonClick();
			this.Visible = false;
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Collapsed
		{
			// Reads the visibility snapshot rather than Visible. The setter writes base.Visible,
			// which updates that snapshot through SetVisibleCore.
			get { return !this.wasVisible; }
			set { base.Visible = !value; }
		}

		/// <summary>
		/// Tooltip text for the expanding handle of the panel in collapsed state.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitterPanel.CollapsedToolTip", "Tooltip text for the expanding handle of the panel in collapsed state.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CollapsedToolTip
		{
			get { return this.collapsedToolTip; }
			set
			{
				if (value == null)
					value = string.Empty;

				this.collapsedToolTip = value;
			}
		}

		/// <summary>
		/// Tooltip text for the collapsing handle of the expanded panel.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitterPanel.CollapsingToolTip", "Tooltip text for the collapsing handle of the expanded panel.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CollapsingToolTip
		{
			get { return this.collapsingToolTip; }
			set
			{
				if (value == null)
					value = string.Empty;

				this.collapsingToolTip = value;
			}
		}

		/// <summary>
		/// Indicates whether the panel should be resized while the user is dragging the splitter.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitterPanel.ResizeWhileDragging", "Indicates whether the panel should be resized while the user is dragging the splitter.")]
		[DefaultValue(false)]
		[Localizable(true)]
		public bool ResizeWhileDragging
		{
			get { return this.resizeWhileDragging; }
			// Stored only; changing it causes no layout.
			set { this.resizeWhileDragging = value; }
		}

		/// <summary>
		/// Specifies which panel border is docked to its parent <see cref="C1SplitContainer"/>.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1SplitterPanel.Dock", "Specifies which panel border is docked to its parent C1SplitContainer.")]
		[DefaultValue(PanelDockStyle.Top)]
		[Localizable(true)]
		public PanelDockStyle Dock
		{
			get
			{
				return this.dockStyle;
			}
			set
			{
				if (this.dockStyle != value)
				{
					// OnDockChanged is raised before the layout request, so handlers see the new
					// Dock value while the old geometry is still in place.
					this.dockStyle = value;

					this.OnDockChanged(EventArgs.Empty);
					this.DoLayout();
				}
			}
		}

		/// <summary>
		/// Specifies the size of a panel as percentage of the whole remaining area.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1SplitterPanel.SizeRatio", "Specifies the size of a panel as percentage of the whole remaining area.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public double SizeRatio
		{
			get
			{
				return this.sizeRatio;
			}
			set
			{
				// The value is clamped and rounded to three decimals before the comparison. For
				// example, 33.33349 becomes 33.333, and if the stored ratio is already 33.333 the
				// assignment does nothing.
				if (value < LayoutConstants.MinRatio)
					value = LayoutConstants.MinRatio;
				else if (value > LayoutConstants.MaxRatio)
					value = LayoutConstants.MaxRatio;

				value = Math.Round(value, 3);

				if (sizeRatio != value)
				{
					sizeRatio = value;
					// While layout is suspended, only the ratio is stored; no pixel size is
					// derived and no layout is requested.
					if (!this.IsLayoutSuspended)
					{

						// updatingSize breaks the cycle between SizeRatio and Height/Width. Each
						// of those setters writes the other, and each skips its own conversion
						// while the flag is set. A containerExtent of 0 means the available length
						// is not known yet, so no pixel size is derived.
						if (!this.updatingSize && this.containerExtent > 0)
						{
							this.updatingSize = true;
							// Example: a ratio of 25 in a 480-pixel extent gives round(25 * 480 *
							// 0.01) = 120. That is written to Height for top or bottom panels and
							// to Width for side panels, and those setters then clamp it to the
							// minimum size.
							int newSize = (int)Math.Round(value * this.containerExtent * 0.01);
							if (this.IsTopOrBottomDocked)
								this.Height = newSize;
							else
								this.Width = newSize;

							this.updatingSize = false;
						}

						// Only relative-size panels lay out here. For fixed-size panels, the
						// Height or Width setter called above has already requested the layout,
						// because it tests keepRelativeSize the opposite way.
						if (this.keepRelativeSize)
							this.DoLayout();
					}
				}
			}
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeSizeRatio()
		{
			// The field is compared exactly with DefaultRatio; every value the setter stores is
			// rounded to three decimals.
			return !(this.sizeRatio == LayoutConstants.DefaultRatio);
		}

		/// <exclude />
		public void ResetSizeRatio()
		{
			this.SizeRatio = LayoutConstants.DefaultRatio;
		}

		/// <summary>
		/// Indicates whether the panel tries to keep its relative size when the owner container is resized.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1SplitterPanel.KeepRelativeSize", "Indicates whether the panel tries to keep its relative size when the owner container is resized.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool KeepRelativeSize
		{
			get { return this.keepRelativeSize; }
			set
			{
				if (this.keepRelativeSize != value)
				{
					// Without an active layout only the flag changes, and no size conversion is
					// attempted.
					if (this.IsLayoutSuspended)
					{
						this.keepRelativeSize = value;
						return;
					}

					double currentSizeRatio;
					int currentHeight;
					int currentWidth;

					if (value)
					{
						// Switching to relative size reapplies the current ratio. sizeRatio is set
						// to -1 first so that the SizeRatio setter sees a change, recomputes the
						// pixel size and lays out, now that keepRelativeSize is already true.
						currentSizeRatio = this.SizeRatio;

						this.keepRelativeSize = true;
						this.sizeRatio = -1d;
						this.SizeRatio = currentSizeRatio;
					}
					else
					{
						if (this.IsTopOrBottomDocked)
						{
							// Switching to a fixed size freezes the laid-out size. EffectiveHeight
							// is read while the panel is still relative (the host height, when the
							// extent is known). requestedHeight is then set to -1 so the Height
							// setter treats the value as new and lays out, since keepRelativeSize
							// is already false. Example: a panel shown at 137 pixels stays at 137
							// unless MinHeight is larger.
							currentHeight = this.EffectiveHeight;

							this.keepRelativeSize = false;
							this.requestedHeight = -1;
							this.Height = currentHeight;
						}
						else
						{
							currentWidth = this.EffectiveWidth;

							this.keepRelativeSize = false;
							this.requestedWidth = -1;
							this.Width = currentWidth;
						}
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the panel can be resized with a splitter.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitterPanel.Resizable", "Indicates whether the panel can be resized with a splitter.")]
		[DefaultValue(true)]
		public bool Resizable
		{
			get { return this.resizable; }
			set
			{
				if (this.resizable != value)
				{
					this.resizable = value;
					this.DoLayout();
				}
			}
		}

		/// <summary>
		/// Specifies the height of the panel.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1SplitterPanel.Height", "Specifies the height of the panel.")]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public new int Height
		{
			get
			{
				// Reports the outer height: the base height, plus the border on both sides, plus
				// the splitter width for a top or bottom panel whose HasVisiblePrecedingPanel is
				// true, plus HeaderHeight when Text is non-empty. Example: base 80, border 2,
				// splitter 4 and header 20 give 80 + 4 + 4 + 20 = 108.
				int height = base.Height + this.borderWidth * 2;
				if (this.container != null)
				{
					if (this.IsTopOrBottomDocked && this.HasVisiblePrecedingPanel())
						height += this.container.SplitterWidth;

					if (this.showHeaderText)
						height += this.container.HeaderHeight;
				}

				return height;
			}
			set
			{
				// Negative values become 0. MinHeight is enforced only while layout is active, so
				// heights loaded before the panel has a container are kept even when they are
				// below the minimum.
				if (value < 0)
					value = 0;

				if (value < this.minHeight && !this.IsLayoutSuspended)
					value = this.minHeight;

				if (this.requestedHeight != value)
				{
					this.requestedHeight = value;

					if (!this.IsLayoutSuspended)
					{
						if (this.IsTopOrBottomDocked)
						{
							// Top or bottom panels turn pixels into a ratio: 120 in a 480 extent
							// gives 120 * 100 / 480 = 25, which the SizeRatio setter then clamps
							// and rounds. Side panels only store the height.
							if (!this.updatingSize && this.containerExtent > 0)
							{
								this.updatingSize = true;
								this.SizeRatio = value * 100.0 / this.containerExtent;
								this.updatingSize = false;
							}

							if (!this.keepRelativeSize)
								this.DoLayout();
						}
					}
				}
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHeight()
		{
			// Written when it differs from the default of 100, and also whenever the panel is
			// docked top or bottom, where height is the size along the docking axis.
			return this.requestedHeight != 100 || this.IsTopOrBottomDocked;
		}

		/// <exclude/>
		public void ResetHeight()
		{
			this.Height = 100;
		}

		internal int EffectiveHeight
		{
			get
			{
				// For a top or bottom panel that keeps a relative size and has a known extent,
				// this is the height the layout host holds. In every other case it is the
				// requested pixel height.
				if (this.IsTopOrBottomDocked)
				{
					if (this.keepRelativeSize && this.containerExtent > 0)
						return this.element.Height;
					else
						return this.requestedHeight;
				}
				else
				{
					return this.requestedHeight;
				}
			}
		}

		/// <summary>
		/// Specifies the width of the panel.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1SplitterPanel.Width", "Specifies the width of the panel.")]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public new int Width
		{
			get
			{
				// Unlike Height, no header height is added. The splitter width counts only for
				// side-docked panels whose HasVisiblePrecedingPanel is true.
				int width = base.Width + this.borderWidth * 2;
				if (this.container != null && this.IsHorizontallyDocked && this.HasVisiblePrecedingPanel())
					width += this.container.SplitterWidth;

				return width;
			}
			set
			{
				if (value < 0)
					value = 0;

				if (value < this.minWidth && !this.IsLayoutSuspended)
					value = this.minWidth;

				if (this.requestedWidth != value)
				{
					this.requestedWidth = value;

					if (!this.IsLayoutSuspended)
					{
						// Mirrors the Height setter along the horizontal axis. Panels docked top
						// or bottom only store the width.
						if (this.IsHorizontallyDocked)
						{
							if (!this.updatingSize && this.containerExtent > 0)
							{
								this.updatingSize = true;
								this.SizeRatio = value * 100.0 / this.containerExtent;
								this.updatingSize = false;
							}

							if (!this.keepRelativeSize)
								this.DoLayout();
						}
					}
				}
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeWidth()
		{
			// Written when it differs from the default of 200, and also whenever the panel is
			// docked left or right.
			return this.requestedWidth != 200 || this.IsHorizontallyDocked;
		}

		/// <exclude/>
		public void ResetWidth()
		{
			this.Width = 200;
		}

		internal int EffectiveWidth
		{
			get
			{
				if (this.IsHorizontallyDocked)
				{
					if (this.keepRelativeSize && this.containerExtent > 0)
						return this.element.Width;
					else
						return this.requestedWidth;
				}
				else
				{
					return this.requestedWidth;
				}
			}
		}

		/// <summary>
		/// Specifies the minimum height of the panel.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1SplitterPanel.MinHeight", "Specifies the minimum height of the panel.")]
		[DefaultValue(LayoutConstants.DefaultMinSize)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public int MinHeight
		{
			get
			{
				return this.minHeight;
			}
			set
			{
				// Negative minima become 0. If the effective height is now below the minimum,
				// fixed-size panels and side panels raise Height to it; relative top or bottom
				// panels instead rely on a layout pass.
				this.minHeight = Math.Max(0, value);

				if (this.EffectiveHeight < this.minHeight)
				{
					if (!this.keepRelativeSize || this.IsHorizontallyDocked)
						this.Height = this.minHeight;
					else
						this.DoLayout();
				}
			}
		}

		/// <summary>
		/// Specifies the minimum width of the panel.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1SplitterPanel.MinWidth", "Specifies the minimum width of the panel.")]
		[DefaultValue(LayoutConstants.DefaultMinSize)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public int MinWidth
		{
			get
			{
				return this.minWidth;
			}
			set
			{
				// Mirror of MinHeight with the axes swapped: relative side panels rely on a layout
				// pass, and every other panel raises Width to the new minimum.
				this.minWidth = Math.Max(0, value);

				if (this.EffectiveWidth < this.minWidth)
				{
					if (!this.keepRelativeSize || this.IsTopOrBottomDocked)
						this.Width = this.minWidth;
					else
						this.DoLayout();
				}
			}
		}

		/// <summary>
		/// Specifies the panel caption.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitterPanel.Text", "Specifies the panel caption.")]
		[Browsable(true)]
		[DefaultValue("")]
		[Localizable(true)]
		[Bindable(true)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				if (value == null)
					value = string.Empty;

				// Comparing first means that assigning the same caption again triggers neither
				// layout nor Adjust.
				if (this.Text != value)
				{
					base.Text = value;

					bool hadHeader = this.showHeaderText;
					this.showHeaderText = value.Length > 0;

					// The XOR is true only when the header appears or disappears. That changes
					// Height by HeaderHeight and needs a full layout; changing the caption of an
					// existing header only needs Adjust.
					if (hadHeader ^ this.showHeaderText)
						this.DoLayout();
					else
						this.Adjust();
				}
			}
		}

		/// <summary>
		/// The background color of the panel header.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitterPanel.HeaderBackColor", "The background color of the panel header.")]
		[Localizable(true)]
		public Color HeaderBackColor
		{
			get
			{
				return this.headerBackColor;
			}
			set
			{
				if (this.headerBackColor != value)
				{
					this.headerBackColor = value;

					// When layout is active, the container is known to be non-null here. If the
					// container enables UpdateNestedContainers, the colour is also pushed to
					// Fill-docked nested containers before the redraw.
					if (!this.IsLayoutSuspended)
					{
						if (this.container.UpdateNestedContainers)
							this.ApplyPropertyToNestedContainers(SyncedProperty.HeaderBackColor);

						this.Adjust();
					}
				}
			}
		}

		/// <summary>
		/// An empty panel colour falls back to the container's HeaderBackColor. PropagateStyleTo
		/// and Restore send this resolved value, not the raw field, to nested containers.
		/// </summary>
		internal Color GetEffectiveHeaderBackColor()
		{
			Color result = this.headerBackColor;
			if (result.IsEmpty && this.container != null)
				result = this.container.HeaderBackColor;

			return result;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHeaderBackColor()
		{
			return !this.HeaderBackColor.IsEmpty;
		}

		/// <exclude/>
		public void ResetHeaderBackColor()
		{
			this.HeaderBackColor = Color.Empty;
		}

		/// <summary>
		/// The foreground color of the panel header.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitterPanel.HeaderForeColor", "The foreground color of the panel header.")]
		[Localizable(true)]
		public Color HeaderForeColor
		{
			get { return this.headerForeColor; }
			set
			{
				if (this.headerForeColor != value)
				{
					this.headerForeColor = value;

					if (!this.IsLayoutSuspended)
					{
						if (this.container.UpdateNestedContainers)
							this.ApplyPropertyToNestedContainers(SyncedProperty.HeaderForeColor);

						this.Adjust();
					}
				}
			}
		}

		internal Color GetEffectiveHeaderForeColor()
		{
			Color result = this.headerForeColor;
			if (result.IsEmpty && this.container != null)
				result = this.container.HeaderForeColor;

			return result;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHeaderForeColor()
		{
			return !this.HeaderForeColor.IsEmpty;
		}

		/// <exclude/>
		public void ResetHeaderForeColor()
		{
			this.HeaderForeColor = Color.Empty;
		}

		/// <summary>
		/// Specifies alignment of the panel caption text.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitterPanel.HeaderTextAlign", "Specifies alignment of the panel caption text.")]
		[DefaultValue(PanelTextAlign.Left)]
		[Localizable(true)]
		public PanelTextAlign HeaderTextAlign
		{
			get { return this.headerTextAlign; }
			set
			{
				if (this.headerTextAlign != value)
				{
					this.headerTextAlign = value;

					if (!this.IsLayoutSuspended)
						this.Adjust();
				}
			}
		}

		/// <summary>
		/// Specifies the color of a horizontal line that appears below the panel header.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitterPanel.HeaderLineColor", "Specifies the color of a horizontal line that appears below the panel header.")]
		[Localizable(true)]
		public Color HeaderLineColor
		{
			get { return this.lineBelowHeaderColor; }
			set
			{
				if (this.lineBelowHeaderColor != value)
				{
					this.lineBelowHeaderColor = value;
					// A redraw is requested only when the container draws the line below headers;
					// otherwise the colour is just stored.
					if (this.container != null && this.container.LineBelowHeader)
						this.Adjust();
				}
			}
		}

		/// <summary>
		/// Falls back to FixedLineColor, the same fallback that GetEffectiveBorderColor uses.
		/// </summary>
		internal Color GetEffectiveHeaderLineColor()
		{
			Color result = this.lineBelowHeaderColor;
			if (result.IsEmpty && this.container != null)
				result = this.container.FixedLineColor;

			return result;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHeaderLineColor()
		{
			return !this.HeaderLineColor.IsEmpty;
		}

		/// <exclude/>
		public void ResetHeaderLineColor()
		{
			this.HeaderLineColor = Color.Empty;
		}

		/// <summary>
		/// The background color of a close button area of the <see cref="C1SplitterPanel"/> header.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitContainer.HeaderButtonBackColor", "The background color of a close button area of the C1SplitterPanel header.")]
		[Localizable(true)]
		public Color HeaderButtonBackColor
		{
			get { return this.headerButtonBackColor; }
			set
			{
				if (this.headerButtonBackColor != value)
				{
					this.headerButtonBackColor = value;

					if (this.container != null)
						this.Adjust();
				}
			}
		}

		/// <summary>
		/// An empty panel value falls back to the container's HeaderButtonBackColor. The result
		/// stays empty only when neither is set or there is no container.
		/// </summary>
		internal Color GetEffectiveHeaderButtonBackColor()
		{
			Color result = this.headerButtonBackColor;
			if (result.IsEmpty && this.container != null)
				result = this.container.HeaderButtonBackColor;

			return result;
		}

		/// <exclude/>
		protected bool ShouldSerializeHeaderButtonBackColor()
		{
			return !this.HeaderButtonBackColor.IsEmpty;
		}

		/// <exclude/>
		public void ResetHeaderButtonBackColor()
		{
			this.HeaderButtonBackColor = Color.Empty;
		}

		/// <exclude/>
		[Browsable(false)]
		[Localizable(false)]
		public new Point Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}

		/// <exclude/>
		[Browsable(false)]
		[Localizable(false)]
		public new Size Size
		{
			get { return base.Size; }
			set { base.Size = value; }
		}

		#endregion

		#region Control overrides
		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			// Assignments are dropped, so the value stays whatever base.RightToLeft reports.
			// IsRightToLeft reads that value.
			set
			{
				//ignore
			}
		}

		/// <exclude/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(false)]
		public new Padding Margin
		{
			get { return base.Margin; }
			// Margin, Anchor, AutoSize, MaximumSize and MinimumSize below ignore assignments and
			// are hidden from the designer, so they keep their base values whatever is assigned.
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override AnchorStyles Anchor
		{
			get { return base.Anchor; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Size MaximumSize
		{
			get { return base.MaximumSize; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Size MinimumSize
		{
			get { return base.MinimumSize; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool TabStop
		{
			get
			{
				// Always false, matching the constructor, which turns off Selectable and TabStop.
				return false;
			}
			set
			{
				//ignore
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs when the panel header is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1SplitterPanel.HeaderClick", "Occurs when the panel header is clicked.")]
		public event EventHandler HeaderClick;

		/// <summary>
		/// Raises the <see cref="HeaderClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnHeaderClick(EventArgs e)
		{
			if (this.HeaderClick != null)
				this.HeaderClick(this, e);
		}

		internal void RaiseHeaderClick()
		{
			this.OnHeaderClick(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the panel header is double-clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1SplitterPanel.HeaderDoubleClick", "Occurs when the panel header is double-clicked.")]
		public event EventHandler HeaderDoubleClick;

		/// <summary>
		/// Raises the <see cref="HeaderDoubleClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnHeaderDoubleClick(EventArgs e)
		{
			if (this.HeaderDoubleClick != null)
				this.HeaderDoubleClick(this, e);
		}

		internal void RaiseHeaderDoubleClick()
		{
			this.OnHeaderDoubleClick(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when background of the panel header should be repainted.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitterPanel.DrawHeader", "Occurs when background of the panel header should be repainted.")]
		public event DrawHeaderEventHandler DrawHeader;

		/// <summary>
		/// Raises the <see cref="DrawHeader"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DrawHeaderEventArgs"/> that contains the event data.</param>
		protected virtual void OnDrawHeader(DrawHeaderEventArgs e)
		{
			if (this.DrawHeader != null)
				this.DrawHeader(this, e);
		}

		internal void RaiseDrawHeader(DrawHeaderEventArgs e)
		{
			this.OnDrawHeader(e);
		}

		/// <summary>
		/// Occurs when the panel splitter should be repainted.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitterPanel.DrawSplitter", "Occurs when the panel splitter should be repainted.")]
		public event DrawSplitterEventHandler DrawSplitter;

		/// <summary>
		/// Raises the <see cref="DrawSplitter"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DrawSplitterEventArgs"/> that contains the event data.</param>
		protected virtual void OnDrawSplitter(DrawSplitterEventArgs e)
		{
			if (this.DrawSplitter != null)
				this.DrawSplitter(this, e);
		}

		internal void RaiseDrawSplitter(DrawSplitterEventArgs e)
		{
			this.OnDrawSplitter(e);
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler LocationChanged;

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ParentChanged;

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler RegionChanged;
		#endregion

		#region Control virtual methods and events

		#region CreateParams methods & events
		protected override CreateParams CreateParams
		{
			get
			{
				// Starts from the base parameters and adds one border bit chosen by BorderStyle;
				// any other style adds nothing. These parameters are read when the window handle
				// is created.
				CreateParams cp = base.CreateParams;

				switch (this.BorderStyle)
				{
					case System.Windows.Forms.BorderStyle.FixedSingle:
						cp.Style |= WS_BORDER;
						break;

					case System.Windows.Forms.BorderStyle.Fixed3D:
						cp.ExStyle |= WS_EX_CLIENTEDGE;
						break;
				}

				return cp;
			}
		}
		#endregion

		#region OnVisibleChanged and SetVisibleCore methods & events
		/// <exclude/>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			// The layout request comes first. The snapshot then takes Visible, which is also false
			// when an ancestor is hidden.
			this.DoLayout();
			this.wasVisible = this.Visible;
		}

		/// <exclude/>
		protected override void SetVisibleCore(bool value)
		{
			// base.SetVisibleCore may already have raised VisibleChanged and updated the snapshot
			// there; the requested value then overwrites it.
			base.SetVisibleCore(value);

			this.wasVisible = value;
		}
		#endregion

		#region OnControlAdded methods & events
		/// <exclude/>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			// Only runs with active layout and UpdateNestedContainers enabled. Otherwise added
			// controls are left untouched and the region is not rebuilt.
			if (!this.IsLayoutSuspended && container.UpdateNestedContainers)
			{
				C1SplitContainer nested = e.Control as C1SplitContainer;
				if (nested != null)
				{
					if (nested.DesignTime)
					{
						// At design time, Dock is set through its property descriptor so the
						// designer sees a normal property change, and the nested container is then
						// styled whatever its previous docking was.
						TypeDescriptor.GetProperties(nested)["Dock"].SetValue(nested, DockStyle.Fill);

						this.Restore(nested);
					}
					else
					{
						// A nested container outside a designer only inherits the
						// panel's styles when it already fills the panel.
						if (nested.Dock == DockStyle.Fill)
							this.Restore(nested);
					}
				}

				// The region is rebuilt for every control added while this branch runs, whether or
				// not the control is a nested container.
				this.AdjustRegion();
			}
		}
		#endregion

		#region OnSizeChanged methods & events
		/// <exclude/>
        protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);

			// The corner region depends on the control size, so it is rebuilt and the panel
			// repainted on every size change.
			this.AdjustRegion();
			base.Invalidate();
		}
		#endregion

		private void AdjustRegion()
		{
			// The old Region is disposed and cleared first, so with no container or a Corners
			// value of 0 the panel ends up with no clipping region.
			if (this.Region != null)
			{
				this.Region.Dispose();
				this.Region = null;
			}

			if (this.SplitContainer != null && this.SplitContainer.Corners > 0)
			{
				// Keeps the client origin but uses the full control size. The container's Corners
				// value is passed for two of the four corner arguments, and 0 for the other two.
				Rectangle r = this.ClientRectangle;
				r.Width = this.Size.Width;
				r.Height = this.Size.Height;

				// The path is disposed once the Region has been built from it.
				using (GraphicsPath gp = DrawUtil.CreatePath(new Corners(0, 0, this.SplitContainer.Corners, this.SplitContainer.Corners), false, r))
					this.Region = new Region(gp);
			}
		}
		#endregion

		#region Internal methods
		internal bool IsLayoutSuspended
		{
			get
			{
				// True without a container or while the container's isResizing flag is set.
				// Setters then store values without clamping to minimum sizes, converting between
				// size forms, or laying out.
				return this.container == null || this.container.isResizing;
			}
		}

		internal bool IsInDesignMode
		{
			get
			{
				return this.DesignMode;
			}
		}

		internal PanelHost LayoutHostInstance
		{
			get
			{
				return this.element;
			}
		}

		internal bool HasHeader
		{
			get
			{
				return this.showHeaderText;
			}
		}

		/// <summary>
		/// Reads the panel's own base RightToLeft, whereas EffectiveDockStyle checks the
		/// container's setting.
		/// </summary>
		internal bool IsRightToLeft
		{
			get
			{
				return base.RightToLeft == RightToLeft.Yes;
			}
		}

		internal bool IsHorizontallyDocked
		{
			get
			{
				return this.dockStyle == PanelDockStyle.Left || this.dockStyle == PanelDockStyle.Right;
			}
		}

		internal bool IsTopOrBottomDocked
		{
			get
			{
				// At most one of this and IsHorizontallyDocked holds. Any dock value other than
				// Top, Bottom, Left or Right makes both false.
				return this.dockStyle == PanelDockStyle.Top || this.dockStyle == PanelDockStyle.Bottom;
			}
		}

		internal PanelDockStyle EffectiveDockStyle
		{
			get
			{
				// Example: Dock = Left in a right-to-left container yields Right, and Right yields
				// Left. Top and Bottom are never mirrored.
				PanelDockStyle realDock = this.dockStyle;
				if (realDock == PanelDockStyle.Left || realDock == PanelDockStyle.Right)
				{
					if (this.container != null && this.container.IsRightToLeft)
					{
						realDock = (realDock == PanelDockStyle.Left ? PanelDockStyle.Right : PanelDockStyle.Left);
					}
				}
				return realDock;
			}
		}

		internal int ExcessSize
		{
			get { return this.excessSize; }
			set { this.excessSize = value; }
		}

		internal int ReclaimedSize
		{
			get { return this.reclaimedSize; }
			set { this.reclaimedSize = value; }
		}

		internal int ContainerExtent
		{
			get { return this.containerExtent; }
			set { this.containerExtent = value; }
		}

		internal int LayoutSize
		{
			get { return this.layoutSize; }
			set { this.layoutSize = value; }
		}

		/// <summary>
		/// Walks the container's panels from the highest index down. It returns true only when this
		/// panel is collapsible, is found in the collection, and some panel with a higher index is
		/// visible. Example: with panels A, B and C and only C visible, A and B get true and C gets
		/// false.
		/// </summary>
		internal bool HasVisiblePrecedingPanel()
		{
			if (this.collapsible && this.container != null)
			{
				bool visible = false;
				PanelCollection panels = this.container.Panels;
				for (int i = panels.Count - 1; i >= 0; i--)
				{
					C1SplitterPanel panel = panels[i];
					if (panel == this)
						return visible; // if it's the last panel, visible == false

					if (panel.Visible)
						visible = true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the panel to the container's Controls only when it is not already parented there,
		/// then builds the corner region. Passing null only clears the reference; the panel stays
		/// in its current parent.
		/// </summary>
		internal void SetContainer(C1SplitContainer container)
		{
			this.container = container;
			if (container != null && this.Parent != container)
			{
				container.Controls.Add(this);
				this.AdjustRegion();
			}
		}

		/// <summary>
		/// Full layout request, dropped while suspended. Adjust below is the lighter request used
		/// for colour and caption changes, and it also rebuilds the corner region.
		/// </summary>
		private void DoLayout()
		{
			if (!this.IsLayoutSuspended)
				this.container.DoLayout();
		}

		private void Adjust()
		{
			if (!this.IsLayoutSuspended)
			{
				this.container.Adjust();
				this.AdjustRegion();
			}
		}

		/// <summary>
		/// Only direct child split containers docked Fill receive the property. Other children and
		/// differently docked containers are skipped.
		/// </summary>
		internal void ApplyPropertyToNestedContainers(SyncedProperty s)
		{
			foreach (Control c in this.Controls)
			{
				C1SplitContainer nested = c as C1SplitContainer;
				if (nested != null && nested.Dock == DockStyle.Fill)
				{
					this.PropagateStyleTo(s, nested);
				}
			}
		}

		/// <summary>
		/// Three patterns by property. BackColor, ForeColor and Font are reset on the nested
		/// container rather than copied. The header colours send this panel's resolved values. The
		/// other properties copy the outer container's value. Any value with no case of its own
		/// does nothing.
		/// </summary>
		private void PropagateStyleTo(SyncedProperty s, C1SplitContainer nested)
		{
			C1SplitContainer parentContainer = this.container;
			bool designTime = nested.DesignTime;

			IComponentChangeService cService = null;
			PropertyDescriptor nestedPropDesc;

			switch (s)
			{
				case SyncedProperty.BackColor:
					// The designer change service is only looked up for nested containers on a
					// design surface. Without it, the reset happens with no change notification.
					if (designTime)
						cService = (IComponentChangeService)nested.Site.GetService(typeof(IComponentChangeService));

					if (cService == null)
					{
						// Resetting clears the nested container's explicit colour, so it takes the
						// ambient colour from this panel.
						nested.ResetBackColor();
					}
					else
					{
						// The Changing and Changed calls bracket the reset so the designer records
						// it; both pass null as the old and new values.
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["BackColor"];
						cService.OnComponentChanging(nested, nestedPropDesc);
						nested.ResetBackColor();
						cService.OnComponentChanged(nested, nestedPropDesc, null, null);
					}
					return;

				case SyncedProperty.ForeColor:
					if (designTime)
						cService = (IComponentChangeService)nested.Site.GetService(typeof(IComponentChangeService));

					if (cService == null)
					{
						nested.ResetForeColor();
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["ForeColor"];
						cService.OnComponentChanging(nested, nestedPropDesc);
						nested.ResetForeColor();
						cService.OnComponentChanged(nested, nestedPropDesc, null, null);
					}
					return;

				case SyncedProperty.Font:
					if (designTime)
						cService = (IComponentChangeService)nested.Site.GetService(typeof(IComponentChangeService));

					if (cService == null)
					{
						nested.ResetFont();
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["Font"];
						cService.OnComponentChanging(nested, nestedPropDesc);
						nested.ResetFont();
						cService.OnComponentChanged(nested, nestedPropDesc, null, null);
					}
					return;

				case SyncedProperty.BoldHeaderFont:
					if (!designTime)
					{
						// At runtime the setter is used directly. At design time the property
						// descriptor is used, so the designer is notified of the change and
						// serializes it; the cases below follow the same split.
						nested.BoldHeaderFont = parentContainer.BoldHeaderFont;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["BoldHeaderFont"];
						nestedPropDesc.SetValue(nested, parentContainer.BoldHeaderFont);
					}
					return;

				case SyncedProperty.BorderColor:
					if (!designTime)
					{
						nested.BorderColor = parentContainer.BorderColor;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["BorderColor"];
						nestedPropDesc.SetValue(nested, parentContainer.BorderColor);
					}
					return;

				case SyncedProperty.CloseButtonToolTip:
					if (!designTime)
					{
						nested.CloseButtonToolTip = parentContainer.CloseButtonToolTip;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["CloseButtonToolTip"];
						nestedPropDesc.SetValue(nested, parentContainer.CloseButtonToolTip);
					}
					return;

				case SyncedProperty.CollapsedToolTip:
					if (!designTime)
					{
						nested.CollapsedToolTip = parentContainer.CollapsedToolTip;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["CollapsedToolTip"];
						nestedPropDesc.SetValue(nested, parentContainer.CollapsedToolTip);
					}
					return;

				case SyncedProperty.CollapsingAreaColor:
					if (!designTime)
					{
						nested.CollapsingAreaColor = parentContainer.CollapsingAreaColor;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["CollapsingAreaColor"];
						nestedPropDesc.SetValue(nested, parentContainer.CollapsingAreaColor);
					}
					return;

				case SyncedProperty.CollapsingCueColor:
					if (!designTime)
					{
						nested.CollapsingCueColor = parentContainer.CollapsingCueColor;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["CollapsingCueColor"];
						nestedPropDesc.SetValue(nested, parentContainer.CollapsingCueColor);
					}
					return;

				case SyncedProperty.CollapsingToolTip:
					if (!designTime)
					{
						nested.CollapsingToolTip = parentContainer.CollapsingToolTip;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["CollapsingToolTip"];
						nestedPropDesc.SetValue(nested, parentContainer.CollapsingToolTip);
					}
					return;

				case SyncedProperty.EnlargeCollapsingHandle:
					if (!designTime)
					{
						nested.EnlargeCollapsingHandle = parentContainer.EnlargeCollapsingHandle;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["EnlargeCollapsingHandle"];
						nestedPropDesc.SetValue(nested, parentContainer.EnlargeCollapsingHandle);
					}
					return;

				case SyncedProperty.FixedLineColor:
					if (!designTime)
					{
						nested.FixedLineColor = parentContainer.FixedLineColor;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["FixedLineColor"];
						nestedPropDesc.SetValue(nested, parentContainer.FixedLineColor);
					}
					return;

				case SyncedProperty.FixedLineWidth:
					if (!designTime)
					{
						nested.FixedLineWidth = parentContainer.FixedLineWidth;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["FixedLineWidth"];
						nestedPropDesc.SetValue(nested, parentContainer.FixedLineWidth);
					}
					return;

				case SyncedProperty.HeaderBackColor:
					if (!designTime)
					{
						nested.HeaderBackColor = this.GetEffectiveHeaderBackColor();
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["HeaderBackColor"];
						nestedPropDesc.SetValue(nested, this.GetEffectiveHeaderBackColor());
					}
					return;

				case SyncedProperty.HeaderForeColor:
					if (!designTime)
					{
						nested.HeaderForeColor = this.GetEffectiveHeaderForeColor();
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["HeaderForeColor"];
						nestedPropDesc.SetValue(nested, this.GetEffectiveHeaderForeColor());
					}
					return;

				case SyncedProperty.HeaderHeight:
					if (!designTime)
					{
						nested.HeaderHeight = parentContainer.HeaderHeight;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["HeaderHeight"];
						nestedPropDesc.SetValue(nested, parentContainer.HeaderHeight);
					}
					return;

				case SyncedProperty.HeaderLineWidth:
					if (!designTime)
					{
						nested.HeaderLineWidth = parentContainer.HeaderLineWidth;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["HeaderLineWidth"];
						nestedPropDesc.SetValue(nested, parentContainer.HeaderLineWidth);
					}
					return;

				case SyncedProperty.HeaderTextOffset:
					if (!designTime)
					{
						nested.HeaderTextOffset = parentContainer.HeaderTextOffset;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["HeaderTextOffset"];
						nestedPropDesc.SetValue(nested, parentContainer.HeaderTextOffset);
					}
					return;

				case SyncedProperty.LineBelowHeader:
					if (!designTime)
					{
						nested.LineBelowHeader = parentContainer.LineBelowHeader;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["LineBelowHeader"];
						nestedPropDesc.SetValue(nested, parentContainer.LineBelowHeader);
					}
					return;

				case SyncedProperty.SplitterColor:
					if (!designTime)
					{
						nested.SplitterColor = parentContainer.SplitterColor;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["SplitterColor"];
						nestedPropDesc.SetValue(nested, parentContainer.SplitterColor);
					}
					return;

				case SyncedProperty.SplitterMovingColor:
					if (!designTime)
					{
						nested.SplitterMovingColor = parentContainer.SplitterMovingColor;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["SplitterMovingColor"];
						nestedPropDesc.SetValue(nested, parentContainer.SplitterMovingColor);
					}
					return;

				case SyncedProperty.SplitterMovingOpacity:
					if (!designTime)
					{
						nested.SplitterMovingOpacity = parentContainer.SplitterMovingOpacity;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["SplitterMovingOpacity"];
						nestedPropDesc.SetValue(nested, parentContainer.SplitterMovingOpacity);
					}
					return;

				case SyncedProperty.SplitterWidth:
					if (!designTime)
					{
						nested.SplitterWidth = parentContainer.SplitterWidth;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["SplitterWidth"];
						nestedPropDesc.SetValue(nested, parentContainer.SplitterWidth);
					}
					return;

				case SyncedProperty.ToolTipGradient:
					if (!designTime)
					{
						nested.ToolTipGradient = parentContainer.ToolTipGradient;
					}
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["ToolTipGradient"];
						nestedPropDesc.SetValue(nested, parentContainer.ToolTipGradient);
					}
					return;

				case SyncedProperty.ToolTipBackColor:
					// Tooltip colour, font, border, shadow, corner and fading settings are
					// assigned directly in both modes, so no designer change notification is
					// raised for them.
					nested.ToolTipBackColor = parentContainer.ToolTipBackColor;
					return;

				case SyncedProperty.ToolTipForeColor:
					nested.ToolTipForeColor = parentContainer.ToolTipForeColor;
					return;

				case SyncedProperty.ToolTipFont:
					nested.ToolTipFont = parentContainer.ToolTipFont;
					return;

				case SyncedProperty.ToolTipBorder:
					nested.ToolTipBorder = parentContainer.ToolTipBorder;
					return;

				case SyncedProperty.ToolTipBorderColor:
					nested.ToolTipBorderColor = parentContainer.ToolTipBorderColor;
					return;

				case SyncedProperty.ToolTipShadow:
					nested.ToolTipShadow = parentContainer.ToolTipShadow;
					return;

				case SyncedProperty.ToolTipRoundedCorners:
					nested.ToolTipRoundedCorners = parentContainer.ToolTipRoundedCorners;
					return;

				case SyncedProperty.ToolTipUseFading:
					nested.ToolTipUseFading = parentContainer.ToolTipUseFading;
					return;

				case SyncedProperty.UseSizingCursor:
					if (!designTime)
						nested.UseSizingCursor = parentContainer.UseSizingCursor;
					else
					{
						nestedPropDesc = TypeDescriptor.GetProperties(nested)["UseSizingCursor"];
						nestedPropDesc.SetValue(nested, parentContainer.UseSizingCursor);
					}
					return;

				default:
					return;
			}
		}

		#region Backup & Restore
		/// <summary>
		/// Runs PropagateOnAdd for every Fill-docked child split container. Without a container it
		/// does nothing.
		/// </summary>
		internal void ApplyDefaultColorsToNested()
		{
			if (this.container != null)
			{
				foreach (Control c in this.Controls)
				{
					C1SplitContainer nested = c as C1SplitContainer;
					if (nested != null && nested.Dock == DockStyle.Fill)
					{
						this.PropagateOnAdd(nested);
					}
				}
			}
		}

		private void PropagateOnAdd(C1SplitContainer nested)
		{
			bool designTime = nested.DesignTime;

			#region BackColor, ForeColor, Font initial values
			bool backColor = false;
			bool foreColor = false;
			bool font = false;

			// Control's ShouldSerialize returns false when the nested control has no explicit
			// value, and that marks the property for copying. Example: a nested container with its
			// own ForeColor keeps it, while an unset BackColor and Font take the outer container's
			// values.
			if (MethodShouldSerializeBackColor != null)
				if (!(bool)MethodShouldSerializeBackColor.Invoke(nested, null))
					backColor = true;
			if (MethodShouldSerializeForeColor != null)
				if (!(bool)MethodShouldSerializeForeColor.Invoke(nested, null))
					foreColor = true;
			if (MethodShouldSerializeFont != null)
				if (!(bool)MethodShouldSerializeFont.Invoke(nested, null))
					font = true;

			if (!designTime)
			{
				if (backColor)
					nested.BackColor = this.container.BackColor;
				if (foreColor)
					nested.ForeColor = this.container.ForeColor;
				if (font)
					nested.Font = this.container.Font;
			}
			else
			{
				// Design-time copies go through descriptors so the designer records them as
				// property changes.
				if (backColor)
					TypeDescriptor.GetProperties(nested)["BackColor"].SetValue(nested, this.container.BackColor);
				if (foreColor)
					TypeDescriptor.GetProperties(nested)["ForeColor"].SetValue(nested, this.container.ForeColor);
				if (font)
					TypeDescriptor.GetProperties(nested)["Font"].SetValue(nested, this.container.Font);

				// Nested containers on a design surface stop following the parent visual style,
				// so the copied colours stay in effect.
				TypeDescriptor.GetProperties(nested)["UseParentVisualStyle"].SetValue(nested, false);
			}
			#endregion

		}
		#endregion

		#region Restore
		/// <summary>
		/// Reapplies the full style copy to every Fill-docked child split container. Without a
		/// container it does nothing.
		/// </summary>
		internal void ResetNestedContainers()
		{
			if (this.container != null)
			{
				foreach (Control c in this.Controls)
				{
					C1SplitContainer nested = c as C1SplitContainer;
					if (nested != null && nested.Dock == DockStyle.Fill)
					{
						this.Restore(nested);
					}
				}
			}
		}

		/// <summary>
		/// Copies the container's look onto a nested container. Direct setters are used when the
		/// nested container is not on a design surface; property descriptors are used when it is.
		/// </summary>
		private void Restore(C1SplitContainer nested)
		{
			C1SplitContainer parentContainer = this.container;

			// At runtime, colours and font are reset so they follow this panel. The remaining
			// properties are copied from the outer container, and header colours go through this
			// panel's fallbacks.
			if (!nested.DesignTime)
			{
				nested.ResetBackColor();
				nested.ResetForeColor();
				nested.ResetFont();

				nested.BoldHeaderFont = parentContainer.BoldHeaderFont;
				nested.BorderColor = parentContainer.BorderColor;
				nested.CloseButtonToolTip = parentContainer.CloseButtonToolTip;
				nested.CollapsedToolTip = parentContainer.CollapsedToolTip;
				nested.CollapsingAreaColor = parentContainer.CollapsingAreaColor;
				nested.CollapsingCueColor = parentContainer.CollapsingCueColor;
				nested.CollapsingToolTip = parentContainer.CollapsingToolTip;
				nested.EnlargeCollapsingHandle = parentContainer.EnlargeCollapsingHandle;
				nested.FixedLineColor = parentContainer.FixedLineColor;
				nested.FixedLineWidth = parentContainer.FixedLineWidth;
				nested.HeaderBackColor = this.GetEffectiveHeaderBackColor();
				nested.HeaderForeColor = this.GetEffectiveHeaderForeColor();
				nested.HeaderHeight = parentContainer.HeaderHeight;
				nested.HeaderLineWidth = parentContainer.HeaderLineWidth;
				nested.HeaderTextOffset = parentContainer.HeaderTextOffset;
				nested.LineBelowHeader = parentContainer.LineBelowHeader;
				nested.SplitterColor = parentContainer.SplitterColor;
				nested.SplitterMovingColor = parentContainer.SplitterMovingColor;
				nested.SplitterMovingOpacity = parentContainer.SplitterMovingOpacity;
				nested.SplitterWidth = parentContainer.SplitterWidth;
				nested.ToolTipGradient = parentContainer.ToolTipGradient;
				nested.UseSizingCursor = parentContainer.UseSizingCursor;
			}
			else
			{
				PropertyDescriptor descriptor;
				// If the change service lookup returns null, the first notification call throws,
				// and the catch block then performs the three resets without notifications.
				IComponentChangeService cService = (IComponentChangeService)nested.Site.GetService(typeof(IComponentChangeService));
				try
				{
					descriptor = TypeDescriptor.GetProperties(nested)["BackColor"];
					cService.OnComponentChanging(nested, descriptor);
					nested.ResetBackColor();
					cService.OnComponentChanged(nested, descriptor, null, null);

					descriptor = TypeDescriptor.GetProperties(nested)["ForeColor"];
					cService.OnComponentChanging(nested, descriptor);
					nested.ResetForeColor();
					cService.OnComponentChanged(nested, descriptor, null, null);

					descriptor = TypeDescriptor.GetProperties(nested)["Font"];
					cService.OnComponentChanging(nested, descriptor);
					nested.ResetFont();
					cService.OnComponentChanged(nested, descriptor, null, null);
				}
				catch
				{
					nested.ResetBackColor();
					nested.ResetForeColor();
					nested.ResetFont();
				} 

				// Each descriptor SetValue goes through the designer so that every copied property
				// is recorded.
				descriptor = TypeDescriptor.GetProperties(nested)["BoldHeaderFont"];
				descriptor.SetValue(nested, parentContainer.BoldHeaderFont);

				descriptor = TypeDescriptor.GetProperties(nested)["BorderColor"];
				descriptor.SetValue(nested, parentContainer.BorderColor);

				descriptor = TypeDescriptor.GetProperties(nested)["CloseButtonToolTip"];
				descriptor.SetValue(nested, parentContainer.CloseButtonToolTip);

				descriptor = TypeDescriptor.GetProperties(nested)["CollapsedToolTip"];
				descriptor.SetValue(nested, parentContainer.CollapsedToolTip);

				descriptor = TypeDescriptor.GetProperties(nested)["CollapsingAreaColor"];
				descriptor.SetValue(nested, parentContainer.CollapsingAreaColor);

				descriptor = TypeDescriptor.GetProperties(nested)["CollapsingCueColor"];
				descriptor.SetValue(nested, parentContainer.CollapsingCueColor);

				descriptor = TypeDescriptor.GetProperties(nested)["CollapsingToolTip"];
				descriptor.SetValue(nested, parentContainer.CollapsingToolTip);

				descriptor = TypeDescriptor.GetProperties(nested)["EnlargeCollapsingHandle"];
				descriptor.SetValue(nested, parentContainer.EnlargeCollapsingHandle);

				descriptor = TypeDescriptor.GetProperties(nested)["FixedLineColor"];
				descriptor.SetValue(nested, parentContainer.FixedLineColor);

				descriptor = TypeDescriptor.GetProperties(nested)["FixedLineWidth"];
				descriptor.SetValue(nested, parentContainer.FixedLineWidth);

				descriptor = TypeDescriptor.GetProperties(nested)["HeaderBackColor"];
				descriptor.SetValue(nested, this.GetEffectiveHeaderBackColor());

				descriptor = TypeDescriptor.GetProperties(nested)["HeaderForeColor"];
				descriptor.SetValue(nested, this.GetEffectiveHeaderForeColor());

				descriptor = TypeDescriptor.GetProperties(nested)["HeaderHeight"];
				descriptor.SetValue(nested, parentContainer.HeaderHeight);

				descriptor = TypeDescriptor.GetProperties(nested)["HeaderLineWidth"];
				descriptor.SetValue(nested, parentContainer.HeaderLineWidth);

				descriptor = TypeDescriptor.GetProperties(nested)["HeaderTextOffset"];
				descriptor.SetValue(nested, parentContainer.HeaderTextOffset);

				descriptor = TypeDescriptor.GetProperties(nested)["LineBelowHeader"];
				descriptor.SetValue(nested, parentContainer.LineBelowHeader);

				descriptor = TypeDescriptor.GetProperties(nested)["SplitterColor"];
				descriptor.SetValue(nested, parentContainer.SplitterColor);

				descriptor = TypeDescriptor.GetProperties(nested)["SplitterMovingColor"];
				descriptor.SetValue(nested, parentContainer.SplitterMovingColor);

				descriptor = TypeDescriptor.GetProperties(nested)["SplitterMovingOpacity"];
				descriptor.SetValue(nested, parentContainer.SplitterMovingOpacity);

				descriptor = TypeDescriptor.GetProperties(nested)["SplitterWidth"];
				descriptor.SetValue(nested, parentContainer.SplitterWidth);

				descriptor = TypeDescriptor.GetProperties(nested)["ToolTipGradient"];
				descriptor.SetValue(nested, parentContainer.ToolTipGradient);

				descriptor = TypeDescriptor.GetProperties(nested)["UseSizingCursor"];
				descriptor.SetValue(nested, parentContainer.UseSizingCursor);
			}

			// Tooltip appearance is copied after either branch by direct assignment, so it takes
			// effect in both modes without designer notifications.
			nested.ToolTipBackColor = parentContainer.ToolTipBackColor;
			nested.ToolTipForeColor = parentContainer.ToolTipForeColor;
			nested.ToolTipFont = parentContainer.ToolTipFont;
			nested.ToolTipBorder = parentContainer.ToolTipBorder;
			nested.ToolTipBorderColor = parentContainer.ToolTipBorderColor;
			nested.ToolTipShadow = parentContainer.ToolTipShadow;
			nested.ToolTipRoundedCorners = parentContainer.ToolTipRoundedCorners;
			nested.ToolTipUseFading = parentContainer.ToolTipUseFading;
		}
		#endregion

		#endregion
	}
}
