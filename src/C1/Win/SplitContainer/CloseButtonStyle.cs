/*
 * Holds the colors and border width used to paint a panel's close button, and produces the close
 * image recolored from those colors. Each ButtonStyle keeps its own values beside defaults set
 * through SetDefaults, and serialization and reset compare against those defaults. Getters such as
 * GetBackColor fall back to an attached parent style when the own value is empty or zero, looking
 * one level up to the parent's stored value. CloseButtonStyle adds Hot and Pressed sub-styles for
 * the hover and pressed states, and Bind attaches all three to the matching styles of a container.
 * Changing an image color drops the cached image and asks the attached container to repaint.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.SplitContainer.Localization;
namespace C1.Win.SplitContainer {
	#region CloseButtonStyle
	/// <include file='Strings/CloseButtonStyle.xml' path='doc/CloseButtonStyle/*'/>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CloseButtonStyle : ButtonStyle, IDisposable {
		/// <include file='Strings/CloseButtonStyle.xml' path='doc/ctr/*'/>
		internal CloseButtonStyle() {
			// Both state styles exist from construction on and are never replaced, since Hot and
			// Pressed are get-only; Bind later gives them parents.
			Hot = new ButtonStyle();
			Pressed = new ButtonStyle();
		}
		#region IDisposable Members
		/// <include file='Strings/CloseButtonStyle.xml' path='doc/Dispose/*'/>
		public override void Dispose() {
			// The base call releases this style's cached close image, and the state styles then
			// release their own.
			base.Dispose();
			Hot.Dispose();
			Pressed.Dispose();
		}
		#endregion

		/// <summary>
		/// Each of the three styles gets the container as owner and the container's matching style
		/// as parent, so an empty color here resolves to the container's value. With a null
		/// container the null-conditional chain yields null for every parent, so owner and parents
		/// are all cleared.
		/// </summary>
		internal void Bind(C1SplitContainer container) {
			Attach(container, container?.CloseButtonStyle);
			Hot.Attach(container, container?.CloseButtonStyle.Hot);
			Pressed.Attach(container, container?.CloseButtonStyle.Pressed);
		}

		/// <include file='Strings/CloseButtonStyle.xml' path='doc/Hot/*'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("CloseButtonStyle.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
		public ButtonStyle Hot { get; }

		/// <summary>
		/// Indicates whether the <see cref="Hot"/> property should persist.
		/// </summary>
		/// <returns>True if the property should be persisted, False if not.</returns>
		protected bool ShouldSerializeHot() {
			// True when any of the Hot style's five values differs from its default.
			return Hot.NeedsSerialize();
		}
		/// <summary>
		/// Resets the <see cref="Hot"/> property to its default value.
		/// </summary>
		protected void ResetHot() {
			Hot.ResetAll();
		}

		/// <include file='Strings/CloseButtonStyle.xml' path='doc/Pressed/*'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("CloseButtonStyle.Pressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen.")]
		public ButtonStyle Pressed { get; }

		/// <summary>
		/// Indicates whether the <see cref="Pressed"/> property should persist.
		/// </summary>
		/// <returns>True if the property should be persisted, False if not.</returns>
		protected bool ShouldSerializePressed() {
			return Pressed.NeedsSerialize();
		}
		/// <summary>
		/// Resets the <see cref="Pressed"/> property to its default value.
		/// </summary>
		protected void ResetPressed() {
			Pressed.ResetAll();
		}

		/// <summary>
		/// The close button style needs persisting if the normal state or either state style
		/// differs from its defaults; ResetAll likewise resets all three.
		/// </summary>
		internal override bool NeedsSerialize() { return base.NeedsSerialize() || Hot.NeedsSerialize() || Pressed.NeedsSerialize(); }
		internal override void ResetAll() { base.ResetAll(); Hot.ResetAll(); Pressed.ResetAll(); }

	}
	#endregion
	#region ButtonStyle
	/// <include file='Strings/ButtonStyle.xml' path='doc/ButtonStyle/*'/>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ButtonStyle : IDisposable {
		/// <summary>
		/// Owner container; repaint requests go to it and are skipped while it is null.
		/// </summary>
		private C1SplitContainer _cont;
		/// <summary>
		/// Style consulted by the Get methods when a value of this one is unset.
		/// </summary>
		private ButtonStyle _parentStyle;
		/// <summary>
		/// Cached recolored close image, built on the first read of CloseImage and disposed
		/// whenever an image color changes or the style is disposed.
		/// </summary>
		private Image _img;
		private int _border;
		/// <summary>
		/// Border value restored by ResetBorder and compared by ShouldSerializeBorder.
		/// </summary>
		private int _defBorder;

		internal ButtonStyle ParentStyle {
			get {
				return _parentStyle;
			}
			private set {
				_parentStyle = value;
			}
		}

		/// <summary>
		/// Each default is stored first and the matching Reset then copies it into the current
		/// value, so afterward the ShouldSerialize methods return false. The setters act only on a
		/// real change, so a value already equal to its default causes no image rebuild or repaint.
		/// </summary>
		internal void SetDefaults(Color backColor, Color borderColor, int border, Color normalImageColor, Color normalInnerImageColor) {
			_defBackColor = backColor;
			ResetBackColor();
			_defBorderColor = borderColor;
			ResetBorderColor();
			_defBorder = border;
			ResetBorder();
			_defImgColor = normalImageColor;
			ResetImageColor();
			_defImgInnerColor = normalInnerImageColor;
			ResetInnerImageColor();
		}

		/// <summary>
		/// The container given to Attach; null until the style is bound.
		/// </summary>
		internal C1SplitContainer Owner {
			get {
				return _cont;
			}
		}

		internal void Attach(C1SplitContainer container, ButtonStyle style) {
			_cont = container;
			ParentStyle = style;
		}

		/// <summary>
		/// The image is recolored from the resolved colors, so an empty ImageColor uses the
		/// parent's value. The result is reused until InvalidateImage clears it.
		/// </summary>
		internal Image CloseImage {
			get {
				if (_img == null)
					_img = ScUtil.Replace2Colors(StyleSet.CloseButtonImage, GetImageColor(), GetInnerImageColor());
				return _img;
			}
		}


		private Color _imgColor = Color.Empty;
		private Color _defImgColor = Color.Empty;
		/// <include file='Strings/ButtonStyle.xml' path='doc/ImageColor/*'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("ButtonStyle.ImageColor", "The Color used to paint the close image.")]
		public Color ImageColor {
			get {
				return _imgColor;
			} set {
				// Equal values return early, keeping the cached image and avoiding a repaint.
				if (_imgColor != value) {
					_imgColor = value;
					// The cached image carries the old color, so it is dropped here and the next
					// CloseImage read rebuilds it.
					InvalidateImage();
					_cont?.Repaint();
				}
			}
		}

		/// <include file='Strings/ButtonStyle.xml' path='doc/ShouldSerializeImageColor/*'/>
		#region Serialization
		protected internal bool ShouldSerializeImageColor() { return ImageColor != _defImgColor; }
		/// <include file='Strings/ButtonStyle.xml' path='doc/ResetImageColor/*'/>
		protected internal void ResetImageColor() { ImageColor = _defImgColor; }
		#endregion Serialization
		/// <summary>
		/// Resolves one level only: an empty own color yields the parent's stored ImageColor, which
		/// may itself be empty, and with no parent the empty color is returned. For example, own
		/// Empty and parent Red give Red, while own Blue gives Blue whatever the parent holds.
		/// </summary>
		internal Color GetImageColor() {
			return ((ImageColor.IsEmpty) ? ((_parentStyle == null) ? ImageColor : _parentStyle.ImageColor) : ImageColor);
		}

		private Color _imgInnerColor = Color.Empty;
		private Color _defImgInnerColor = Color.Empty;
		/// <include file='Strings/ButtonStyle.xml' path='doc/InnerImageColor/*'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("ButtonStyle.InnerImageColor", "The Color used to paint the inner part of the close image.")]
		public Color InnerImageColor {
			get {
				return _imgInnerColor;
			} set {
				if (_imgInnerColor != value) {
					_imgInnerColor = value;
					InvalidateImage();
					_cont?.Repaint();
				}
			}
		}
		/// <summary>
		/// Sets only the default without touching the current value; ResetInnerImageColor or
		/// SetDefaults applies it.
		/// </summary>
		internal Color DefaultInnerImageColor {
			get { return _defImgInnerColor; }
			set {
				_defImgInnerColor = value;
			}
		}

		/// <include file='Strings/ButtonStyle.xml' path='doc/ShouldSerializeInnerImageColor/*'/>
		#region Serialization
		protected internal bool ShouldSerializeInnerImageColor() { return InnerImageColor != _defImgInnerColor; }
		/// <include file='Strings/ButtonStyle.xml' path='doc/ResetInnerImageColor/*'/>
		protected internal void ResetInnerImageColor() { InnerImageColor = _defImgInnerColor; }
		#endregion Serialization
		/// <summary>
		/// Same one-level fallback as GetImageColor, for the inner part of the image.
		/// </summary>
		internal Color GetInnerImageColor() {
			return ((InnerImageColor.IsEmpty) ? ((_parentStyle == null) ? InnerImageColor : _parentStyle.InnerImageColor) : InnerImageColor);
		}


		private Color _backColor = Color.Empty;
		private Color _defBackColor = Color.Empty;
		/// <include file='Strings/ButtonStyle.xml' path='doc/BackColor/*'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("ButtonStyle.BackColor", "The Color used to paint the button background.")]
		public Color BackColor {
			get {
				return _backColor;
			} set {
				// Background changes do not affect the close image, so only a repaint is
				// requested.
				if (_backColor != value) {
					_backColor = value;
					_cont?.Repaint();
				}
			}
		}

		/// <include file='Strings/ButtonStyle.xml' path='doc/ShouldSerializeBackColor/*'/>
		#region Serialization
		protected internal bool ShouldSerializeBackColor() { return BackColor != _defBackColor; }
		/// <include file='Strings/ButtonStyle.xml' path='doc/ResetBackColor/*'/>
		protected internal void ResetBackColor() { BackColor = _defBackColor; }
		#endregion Serialization
		/// <summary>
		/// An empty own back color falls back to the parent's stored BackColor.
		/// </summary>
		internal Color GetBackColor() {
			return ((BackColor.IsEmpty) ? ((_parentStyle == null) ? BackColor : _parentStyle.BackColor) : BackColor);
		}


		private Color _borderColor = Color.Empty;
		private Color _defBorderColor = Color.Empty;
		/// <include file='Strings/ButtonStyle.xml' path='doc/BorderColor/*' />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("ButtonStyle.BorderColor", "The Color used to draw the button border.")]
		public Color BorderColor {
			get {
				return _borderColor;
			} set {
				if (_borderColor != value) {
					_borderColor = value;
					_cont?.Repaint();
				}
			}
		}

		/// <include file='Strings/ButtonStyle.xml' path='doc/ShouldSerializeBorderColor/*'/>
		#region Serialization
		protected internal bool ShouldSerializeBorderColor() { return BorderColor != _defBorderColor; }
		/// <include file='Strings/ButtonStyle.xml' path='doc/ResetBorderColor/*'/>
		protected internal void ResetBorderColor() { BorderColor = _defBorderColor; }
		#endregion Serialization
		/// <summary>
		/// An empty own border color falls back to the parent's stored BorderColor.
		/// </summary>
		internal Color GetBorderColor() {
			return ((BorderColor.IsEmpty) ? ((_parentStyle == null) ? BorderColor : _parentStyle.BorderColor) : BorderColor);
		}

		/// <include file='Strings/ButtonStyle.xml' path='doc/Border/*' />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("ButtonStyle.Border", "The border around the button.")]
		public int Border {
			get {
				return _border;
			} set {
				if (_border != value) {
					_border = value;
					_cont?.Repaint();
				}
			}
		}

		/// <include file='Strings/ButtonStyle.xml' path='doc/ShouldSerializeBorder/*'/>
		#region Serialization
		protected internal bool ShouldSerializeBorder() { return Border != _defBorder; }
		/// <include file='Strings/ButtonStyle.xml' path='doc/ResetBorder/*'/>
		protected internal void ResetBorder() { Border = _defBorder; }
		#endregion Serialization
		/// <summary>
		/// Zero counts as unset: with Border 0 and a parent, the parent's Border is used, so a zero
		/// here always defers to the parent. Without a parent, 0 is returned as is.
		/// </summary>
		internal int GetBorder() {
			return ((Border == 0 && _parentStyle != null) ? _parentStyle.Border : Border);
		}

		/// <summary>
		/// Persistence is needed when any of the five values differs from its default.
		/// </summary>
		internal virtual bool NeedsSerialize() { return ShouldSerializeBorder() || ShouldSerializeBorderColor() || ShouldSerializeBackColor() || ShouldSerializeImageColor() || ShouldSerializeInnerImageColor(); }
		internal virtual void ResetAll() { ResetBackColor(); ResetBorder(); ResetBorderColor(); ResetImageColor(); ResetInnerImageColor(); }

		#region IDisposable Members
		/// <include file='Strings/ButtonStyle.xml' path='doc/Dispose/*' />
		public virtual void Dispose() {
			// The cached image is released; the style stays usable, and a later CloseImage read
			// builds a new image.
			InvalidateImage();
		}
		/// <include file='Strings/ButtonStyle.xml' path='doc/_InvalidateImg/*' />
		private void InvalidateImage() {
			// The null-conditional dispose makes repeated invalidation harmless.
			_img?.Dispose();
			_img = null;
		}
		#endregion

	}
	#endregion
}
