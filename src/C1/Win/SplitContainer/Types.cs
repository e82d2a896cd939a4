using System;
using System.ComponentModel;

namespace C1.Win.SplitContainer
{
	#region Enumerations

	/// <summary>
	/// Specifies the side of the <see cref="C1SplitContainer"/> a panel is docked to.
	/// </summary>
	public enum PanelDockStyle
	{
		/// <summary>The panel is docked to the top.</summary>
		Top,
		/// <summary>The panel is docked to the bottom.</summary>
		Bottom,
		/// <summary>The panel is docked to the left.</summary>
		Left,
		/// <summary>The panel is docked to the right.</summary>
		Right
	}

	/// <summary>
	/// Specifies the alignment of the panel caption.
	/// </summary>
	public enum PanelTextAlign
	{
		/// <summary>The caption is aligned to the left.</summary>
		Left,
		/// <summary>The caption is centred.</summary>
		Center,
		/// <summary>The caption is aligned to the right.</summary>
		Right
	}

	/// <summary>
	/// Specifies the colour preset of a <see cref="C1SplitContainer"/>.
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>The colours match no preset.</summary>
		Custom,
		/// <summary>The system colours.</summary>
		System,
		/// <summary>Office 2007 black.</summary>
		Office2007Black,
		/// <summary>Office 2007 blue.</summary>
		Office2007Blue,
		/// <summary>Office 2007 silver.</summary>
		Office2007Silver,
		/// <summary>Office 2010 black.</summary>
		Office2010Black,
		/// <summary>Office 2010 blue.</summary>
		Office2010Blue,
		/// <summary>Office 2010 silver.</summary>
		Office2010Silver,
		/// <summary>Windows 7.</summary>
		Windows7
	}

	/// <summary>
	/// Specifies the background gradient of the tooltips.
	/// </summary>
	public enum ToolTipGradient
	{
		/// <summary>A plain background in the tooltip back colour.</summary>
		None,
		/// <summary>A blue gradient.</summary>
		Blue,
		/// <summary>A silver gradient.</summary>
		Silver,
		/// <summary>A Vista style gradient.</summary>
		Vista
	}

	/// <summary>
	/// The container properties that are passed on to nested containers.
	/// </summary>
	internal enum SyncedProperty
	{
		BackColor,
		ForeColor,
		Font,
		BoldHeaderFont,
		BorderColor,
		CloseButtonToolTip,
		CollapsedToolTip,
		CollapsingAreaColor,
		CollapsingCueColor,
		CollapsingToolTip,
		EnlargeCollapsingHandle,
		FixedLineColor,
		FixedLineWidth,
		HeaderBackColor,
		HeaderForeColor,
		HeaderHeight,
		HeaderLineWidth,
		HeaderTextOffset,
		LineBelowHeader,
		SplitterColor,
		SplitterMovingColor,
		SplitterMovingOpacity,
		SplitterWidth,
		ToolTipGradient,
		ToolTipBackColor,
		ToolTipForeColor,
		ToolTipFont,
		ToolTipBorder,
		ToolTipBorderColor,
		ToolTipShadow,
		ToolTipRoundedCorners,
		ToolTipUseFading,
		UseSizingCursor
	}

	/// <summary>
	/// The keys of the shared element styles in the style set.
	/// </summary>
	internal enum ScStyles
	{
		ViewPanel,
		PanelHost,
		OuterPanel,
		PanelHeader,
		PanelHeaderText,
		PanelTextCell,
		CloseButtonCell,
		CloseButton,
		CollapsingArea,
		CollapsingHandle,
		Splitter,
		FixedLine
	}

	#endregion

	#region Delegates and interfaces

	/// <summary>
	/// Represents the method that handles the <see cref="C1SplitterPanel.DrawHeader"/> event.
	/// </summary>
	public delegate void DrawHeaderEventHandler(object sender, DrawHeaderEventArgs e);

	/// <summary>
	/// Represents the method that handles the <see cref="C1SplitterPanel.DrawSplitter"/> event.
	/// </summary>
	public delegate void DrawSplitterEventHandler(object sender, DrawSplitterEventArgs e);

	/// <summary>
	/// An element that shows a tooltip while the mouse rests on it.
	/// </summary>
	internal interface IToolTipElement
	{
		string ToolTipText { get; }
	}

	/// <summary>
	/// The owner of a caption that trims itself: it asks for the trimming and keeps the untrimmed
	/// caption as its tooltip.
	/// </summary>
	internal interface EllipsisController
	{
		bool TrimCaption { get; }
		void SavePrefix(string text);
		bool CanHover { get; }
		void SetToolTipText(string value);
	}

	#endregion

	#region Attributes

	/// <summary>
	/// The property grid category of a member.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1CategoryAttribute : CategoryAttribute
	{
		public C1CategoryAttribute(string category) : base(category)
		{
		}
	}

	/// <summary>
	/// The property grid description of a member, with the key it is known by.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1DescriptionAttribute : DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string text) : base(text)
		{
		}
	}

	#endregion
}
