/*
 * Draws a custom-painted WinForms button whose caption, image and right-pointing arrow sit in a
 * top row, and lays out an array of child buttons stacked beneath it. Mouse events move a small
 * visual state (default, hover, pressed) that OnPaint turns into one of two drawing routines
 * chosen by PresentationStyle. Child layout happens during painting: each draw routine computes a
 * placement rectangle and hands it to PButCol. PButCol adds the children to this control's
 * Controls if needed and sizes them into equal vertical slices. A left click can also open an
 * attached ContextMenuStrip or ContextMenu to the right of the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Renraro.Win
{
	/// <summary>
	/// Renraro Multi Button with dynamic children: a button that can hold descending buttons
	/// </summary>
	[ToolboxItem(true)]
	public class PButtonMultiMaster : System.Windows.Forms.Control
	{
		/// <summary>
		/// Button selects the gradient, rounded-frame look drawn with Image. Flat and FlatNAV2009
		/// both use the flat routine with ImageSmall and differ only in the background fill.
		/// </summary>
		public enum PButtonStyle
		{
			Button,
			Flat,
			FlatNAV2009,
		}
		/// <summary>
		/// Visual state read by the draw routines. Only the mouse handlers and the strip-closed
		/// handler change it.
		/// </summary>
		private enum ButtonStyle
		{
			Default,
			Hover,
			Selected,
			Pressed
		}

		/// <summary>
		/// Owns the child button array and its layout. It is created in the constructor with this
		/// control as the parent that children are added to.
		/// </summary>
		private PButCol Buttons;
		public PButtonMulti[] buttons2;
		private Image image = null;
		private Image imageSmall = null;
		private ContextMenuStrip clickMenuStrip = null;
		private ContextMenu clickMenu = null;
		private PButtonStyle presentationStyle = PButtonStyle.Button;
		/// <summary>
		/// Remembers the state before a press (usually Hover) so OnMouseUp can return to it instead
		/// of Default.
		/// </summary>
		private ButtonStyle butStyleOnMouseDown = ButtonStyle.Default;
		/// <summary>
		/// While true, mouse enter, leave and up leave butStyle alone, so the button keeps its
		/// pressed look while a menu is showing.
		/// </summary>
		private bool clickMenuIsOpen = false;
		private ButtonStyle butStyle = ButtonStyle.Default;
		private System.ComponentModel.IContainer components = null; // Required designer variable.
		private System.Drawing.ContentAlignment textAlign = ContentAlignment.MiddleLeft;

		public PButtonMultiMaster()
		{
			InitializeComponent();

			Buttons = new PButCol(this);
		}
		/// <summary>
		/// Replacing the array removes the old children from Controls but does not add the new
		/// ones. They are parented on the next paint when Placement is set, and only if the array
		/// is non-empty. Assigning the same array reference does nothing.
		/// </summary>
		public PButtonMulti[] Buttons2 { 
			get { return Buttons.Buttons; }
			set {
				if (Buttons.Buttons == value) return;
				if (Buttons.Buttons != null) {
					foreach (PButtonMulti pb in Buttons.Buttons) {
						this.Controls.Remove(pb);
					}
				}
				Buttons.Buttons = value;
				Invalidate();
			}
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
		}
		/// <summary>
		/// The caption is drawn in OnPaint rather than by the base control, so a change has to
		/// trigger a repaint.
		/// </summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Painting only checks whether the value is one of the three Center alignments. Vertical
		/// position always comes from the first row, and Left and Right alignments both place the
		/// text at the left.
		/// </summary>
		[Category("Appearance"), DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment TextAlign
		{
			get { return textAlign; }
			set
			{
				if (textAlign == value) return;
				textAlign = value;
				Invalidate();
			}
		}
		[Category("Appearance"), Description("An Image."), DefaultValue(null)]
		public Image Image
		{
			get { return this.image; }
			set
			{
				this.image = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Drawn only by the Flat styles, vertically centred. Image is drawn only by the Button
		/// style, at the top-left margin.
		/// </summary>
		[Category("Appearance"), Description("The smaller Image used with the Button style Flat."), DefaultValue(null)]
		public Image ImageSmall
		{
			get { return this.imageSmall; }
			set
			{
				this.imageSmall = value;
				Invalidate();
			}
		}
		/// <summary>
		/// The old strip is unhooked before the new one is hooked, and the early return on the same
		/// value avoids subscribing twice. As a result, only the current strip's Opened and Closed
		/// events drive clickMenuIsOpen.
		/// </summary>
		[Category("Behavior"), Description(""), DefaultValue(null)]
		public ContextMenuStrip ClickMenuStrip
		{
			get { return this.clickMenuStrip; }
			set
			{
				if (this.clickMenuStrip == value) return;
				if (this.clickMenuStrip != null) {
					this.clickMenuStrip.Closed -= new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.clickMenuStrip_Closed);
					this.clickMenuStrip.Opened -= new System.EventHandler(this.clickMenuStrip_Opened);
				}
				this.clickMenuStrip = value;
				if (this.clickMenuStrip != null) {
					this.clickMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.clickMenuStrip_Closed);
					this.clickMenuStrip.Opened += new System.EventHandler(this.clickMenuStrip_Opened);
				}
			}
		}
		/// <summary>
		/// No events are hooked here. OnMouseDown sets clickMenuIsOpen itself around the Show call.
		/// </summary>
		public ContextMenu ClickMenu
		{
			get { return this.clickMenu; }
			set
			{
				if (this.clickMenu == value) return;
				this.clickMenu = value;
			}
		}
		[Category("Appearance"), DefaultValue(PButtonStyle.Button)]
		public PButtonStyle PresentationStyle
		{
			get { return presentationStyle; }
			set
			{
				if (presentationStyle == value) return;
				presentationStyle = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Child placement is computed inside the paint routines, so a resize must repaint to
		/// re-lay out the children.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}

		/// <summary>
		/// If a menu is open, the pressed look is kept until the menu closes.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);			
			if (!clickMenuIsOpen) {
				this.butStyle = ButtonStyle.Hover;
				Invalidate();
			}
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (!clickMenuIsOpen) {
				this.butStyle = ButtonStyle.Default;
				Invalidate();
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Only a single left press reacts; the second press of a double-click has Clicks == 2
			// and is ignored. The strip takes precedence if both menus are set.
			if ((e.Button == MouseButtons.Left) && (e.Clicks == 1)) {
				this.butStyleOnMouseDown = this.butStyle;
				this.butStyle = ButtonStyle.Pressed;
				Invalidate();

				if (this.ClickMenuStrip != null) {
					// The menu opens just past the right edge, aligned with the control's top.
					// clickMenuIsOpen is set later by the strip's Opened event.
					this.ClickMenuStrip.Show(this, new Point(ClientRectangle.Width + 1, 0));
				} else if (this.ClickMenu != null) {
					// The flag is true only for the duration of the Show call, so mouse events
					// handled during that call do not change the style.
					clickMenuIsOpen = true;
					this.ClickMenu.Show(this, new Point(ClientRectangle.Width + 1, 0));
					clickMenuIsOpen = false;
				}
			}
		}
		private void clickMenuStrip_Opened(object sender, EventArgs e)
		{
			clickMenuIsOpen = true;
		}
		/// <summary>
		/// Closing resets to Default rather than the state saved on mouse down. The pending
		/// OnMouseUp was skipped while the flag was set.
		/// </summary>
		private void clickMenuStrip_Closed(object sender, System.Windows.Forms.ToolStripDropDownClosedEventArgs e)
		{
			clickMenuIsOpen = false;
			this.butStyle = ButtonStyle.Default;
			Invalidate();
		}
		/// <summary>
		/// State is restored before the base call, so MouseUp subscribers already see the restored
		/// state and a repainted control is pending.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!clickMenuIsOpen) {
				this.butStyle = this.butStyleOnMouseDown;
				this.butStyleOnMouseDown = ButtonStyle.Default;
				Invalidate();
			}

			base.OnMouseUp(e);
		}
		/// <summary>
		/// Any style value not named in the enum falls back to the Button drawing.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rect = ClientRectangle;
			switch (presentationStyle) {
				case PButtonStyle.Button:
					drawButton_ButtonStyle(rect, e.Graphics, butStyle, image);
					break;
				case PButtonStyle.Flat:
				case PButtonStyle.FlatNAV2009:
					drawButton_FlatStyle(rect, e.Graphics, butStyle, imageSmall);
					break;
				default:
					goto case PButtonStyle.Button;
			}
		}

		/// <summary>
		/// Divides the height into count + 1 equal rows, keeps the first for the caption and gives
		/// the rest to the children, right of the image. Example: rect height 98 with 2 children
		/// gives a row height of 32 and a top of rect.Y + 32. The placement height is 98 - 32 - 2 =
		/// 64, so PButCol makes each child 32 high.
		/// </summary>
		private void placeChildButtons(Rectangle rect, int imageSpace)
		{
			int count = Buttons.Count;
			int childabuttonheight = rect.Height / (count + 1);
			int childbuttonleft = imageSpace + 4;
			int childbuttonwidth = rect.Width - childbuttonleft - 1;
			int childbuttontop;
			childbuttontop = rect.Y + childabuttonheight;

			Rectangle placement = new Rectangle(
				childbuttonleft,
				childbuttontop,
				childbuttonwidth,
				rect.Height - childabuttonheight - 2);

			Buttons.Placement = placement;
		}
		/// <summary>
		/// Unlike the Button style, no caption row is reserved. Children span from 2 px below the
		/// top to 3 px above the bottom, 8 px right of the image space and 10 px short of the right
		/// edge.
		/// </summary>
		private void placeChildButtons_Flat(Rectangle rect, int imageSpace)
		{
			int count = Buttons.Count;
			int childabuttonheight = rect.Height / (count + 1);
			int childbuttonleft = imageSpace + 8;
			int childbuttonwidth = rect.Width - childbuttonleft - (10);
			int childbuttontop;
			childbuttontop = rect.Y;

			Rectangle placement = new Rectangle(
				childbuttonleft,
				childbuttontop + 2,
				childbuttonwidth,
				rect.Height - 5);

			Buttons.Placement = placement;
		}

		/// <summary>
		/// Fills a rounded frame with a vertical gradient that is darker when pressed, then
		/// outlines it and adds the state's edge lines and the image. It then places the children
		/// and draws the caption and arrow centred in the first row.
		/// </summary>
		private void drawButton_ButtonStyle(Rectangle rect, Graphics graphics, ButtonStyle butStyle, Image image)
		{
			Color frameColor = Color.FromArgb(0, 60, 116); // for enabled and disabled
			Color topColorGradient;
			Color botColorGradient;

			if (butStyle == ButtonStyle.Pressed) {
				topColorGradient = Color.FromArgb(230, 230, 224);
				botColorGradient = Color.FromArgb(224, 224, 215);
			} else {
				topColorGradient = Color.FromArgb(252, 252, 251);
				botColorGradient = Color.FromArgb(240, 240, 234);
			}

			// Shrinks the rectangle by one pixel on every side; all later drawing and child
			// placement use this inset rectangle.
			rect.Inflate(-1, -1);
			rect.Location.Offset(1, 1);
			GraphicsPath path = this.getFramePath(rect, 2);

			graphics.FillPath(
					new LinearGradientBrush(
										Rectangle.Inflate(rect, -2, -2),
										topColorGradient,
										botColorGradient,
										LinearGradientMode.Vertical),
					path);

			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.DrawPath(new Pen(frameColor, 1.0F), path);
			graphics.SmoothingMode = SmoothingMode.Default;

			int margin = 4;
			Size imageSize;
			// For Default and Pressed the image is drawn over the edge lines; for Hover and
			// Selected the edge lines are drawn over the image.
			if (butStyle == ButtonStyle.Default || butStyle == ButtonStyle.Pressed) {
				drawInteriorEdges(graphics, rect, butStyle);
				imageSize = drawImage(image, graphics, rect, margin);
			} else {
				imageSize = drawImage(image, graphics, rect, margin);
				drawInteriorEdges(graphics, rect, butStyle);
			}

			// Placement is set on every paint, which also parents any children that lack a parent.
			if (this.Buttons.Count > 0) placeChildButtons(rect, imageSize.Width);

			// ContentAlignment values are single bit flags, so a non-zero AND means the alignment
			// is TopCenter, MiddleCenter or BottomCenter.
			bool orgCenter = ((textAlign & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) > 0);
			if (this.Text != null && this.Font != null) {
				SizeF orgSize = graphics.MeasureString(this.Text, this.Font);
				float x;
				// Centred text is shifted right by half the image space and kept at least margin
				// from the left. Example: width 98, text 40, image space 36 gives x = 29 + 18 =
				// 47. Left alignment with the same image gives 4 + 36 = 40.
				if (orgCenter) {
					x = (rect.Width - orgSize.Width) / 2;
					if (imageSize.Width > 0) {
						x += imageSize.Width / 2f;
						if (x < margin) x = margin;
					}
				} else {
					x = 4;
					if (imageSize.Width > 0) x += imageSize.Width;
				}


				// The vertical centre of the first row plus 2 px. Example: height 98 with 2
				// children gives 98 / 3 / 2 + 2 ≈ 18.3, and the text's height is centred on it.
				float centerunitvalue = (float)rect.Height / (float)(this.Buttons.Count + 1) / 2 + 2;
				graphics.DrawString(this.Text, this.Font, Brushes.Black, x, centerunitvalue - orgSize.Height / 2);

				// The arrow sits 7 px from the right edge at the same height as the caption. It is
				// drawn only when Text and Font are non-null.
				drawArrow(graphics, new Point(rect.Width - 7, (int)centerunitvalue));
			}
		}
		/// <summary>
		/// Fills the whole area with a background, then draws a frame inset 8 px on each side only
		/// for Hover (outline plus two bottom shade lines) and Pressed (outline then a solid fill).
		/// The Default state shows no frame.
		/// </summary>
		private void drawButton_FlatStyle(Rectangle rect, Graphics graphics, ButtonStyle butStyle, Image image)
		{
			Color frameColor = Color.FromArgb(0, 60, 116); // for enabled and disabled
			Color topColorGradient;
			Color botColorGradient;

			if (butStyle == ButtonStyle.Pressed) {
				topColorGradient = Color.FromArgb(230, 230, 224);
				botColorGradient = Color.FromArgb(224, 224, 215);
			} else {
				topColorGradient = Color.FromArgb(252, 252, 251);
				botColorGradient = Color.FromArgb(240, 240, 234);
			}

			switch (presentationStyle) {
				case PButtonStyle.FlatNAV2009:
					graphics.FillRectangle(
						new SolidBrush(Color.FromArgb(211, 218, 237)),
						rect);
					break;
				default:
					graphics.FillRectangle(SystemBrushes.Control,
						rect);
					break;
			}
			// Inset 8 px left and right, full height; only the frame uses it, while the edges,
			// image and text use the full rect.
			Rectangle innerRect = new Rectangle(rect.X + 8, rect.Y, rect.Width - 16, rect.Height);
			GraphicsPath path = this.getFramePath(innerRect, 2);

			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Pen penframe = new Pen(frameColor, 1.0F);
			if (butStyle == ButtonStyle.Hover) {
				penframe.Color = Color.FromArgb(206, 206, 195);
				graphics.DrawPath(penframe, path);
				penframe.Color = Color.FromArgb(215, 210, 198);
				graphics.DrawLine(penframe, innerRect.X + 1, innerRect.Bottom - 2, innerRect.Right - 1, innerRect.Bottom - 2);
				penframe.Color = Color.FromArgb(228, 225, 214);
				graphics.DrawLine(penframe, innerRect.X + 1, innerRect.Bottom - 3, innerRect.Right - 1, innerRect.Bottom - 3);
			} else if (butStyle == ButtonStyle.Pressed) {
				penframe.Color = Color.FromArgb(157, 157, 146);
				graphics.DrawPath(penframe, path);
				graphics.FillPath(new SolidBrush(Color.FromArgb(227, 227, 220)), path);
			}
			graphics.SmoothingMode = SmoothingMode.Default;

			int margin = 12;
			int imageSpace;
			// Same ordering as the Button style: for Default and Pressed the image covers the edge
			// columns; for Hover the edge columns are drawn over the image.
			if (butStyle == ButtonStyle.Default || butStyle == ButtonStyle.Pressed) {
				drawFlatEdges(graphics, rect, butStyle);
				imageSpace = this.drawImageVerticalCentered(image, graphics, rect, margin);
			} else {
				imageSpace = this.drawImageVerticalCentered(image, graphics, rect, margin);
				drawFlatEdges(graphics, rect, butStyle);
			}

			if (this.Buttons.Count > 0) placeChildButtons_Flat(rect, imageSpace);

			bool orgCenter = ((textAlign & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) > 0);
			if (this.Text != null && this.Font != null) {
				SizeF orgSize = graphics.MeasureString(this.Text, this.Font);
				float x;
				if (orgCenter) {
					x = (rect.Width - orgSize.Width) / 2;
					if (imageSpace > 0) {
						x += imageSpace / 2f;
						if (x < margin) x = margin;
					}
				} else {
					x = 4;
					if (imageSpace > 0) x += imageSpace;
				}

				// Placed like the Button style's caption, but no arrow is drawn in the flat
				// styles.
				float centerunitvalue = (float)rect.Height / (float)(this.Buttons.Count + 1) / 2 + 2;
				Font textFont = Font;
				graphics.DrawString(this.Text, textFont, Brushes.Black, x, centerunitvalue - orgSize.Height / 2);
			}
		}
		/// <summary>
		/// Draws at (margin, margin) at natural size, ignoring rect's position. It returns the
		/// image size plus margin, or 0 by 0 without an image. Example: a 32 px wide image with
		/// margin 4 reports a width of 36.
		/// </summary>
		private Size drawImage(Image image, Graphics graphics, Rectangle rect, int margin)
		{
			Size size = new Size(0, 0);
			if (image != null) {
				int imageTopPos = margin;
				graphics.DrawImage(image, margin, imageTopPos, image.Width, image.Height);
				size.Width = image.Width + margin;
				size.Height = image.Height + margin;
			}
			return size;
		}
		/// <summary>
		/// Centres by halving each height with integer division and returns the image width plus
		/// margin. Example: height 40 and a 16 px image give a top of 20 - 8 = 12 and, with margin
		/// 12, a returned space of 16 + 12.
		/// </summary>
		private int drawImageVerticalCentered(Image image, Graphics graphics, Rectangle rect, int margin)
		{
			int imageSpace = 0;
			if (image != null) {
				int imageTopPos = rect.Height / 2 - image.Height / 2;
				graphics.DrawImage(image, margin, imageTopPos, image.Width, image.Height);
				imageSpace = image.Width + margin;
			}
			return imageSpace;
		}
		/// <summary>
		/// Paints two one-pixel columns at each side, each skipping the top and bottom pixel. On
		/// the left a gray gradient is drawn at rect.X and white at X + 1; on the right gray is at
		/// Right - 2 and white at Right - 1. The brush rectangles only set the gradient span.
		/// </summary>
		private void drawFlatEdges(Graphics graphics, Rectangle rect, ButtonStyle butStyle)
		{
			Color topColor = Color.FromArgb(181, 181, 181);
			Color bottomColor = Color.FromArgb(191, 191, 191);
			Rectangle r1 = new Rectangle(rect.X, rect.Y + 1, 1, rect.Height - 2);
			Rectangle r2 = new Rectangle(rect.X + 1, rect.Y + 1, 1, rect.Height - 2);
			graphics.FillRectangle(
						new LinearGradientBrush(
											Rectangle.Inflate(r1, 0, 0),
											topColor,
											bottomColor,
											LinearGradientMode.Vertical),
											r1);
			graphics.FillRectangle(
						new LinearGradientBrush(
											Rectangle.Inflate(r2, 0, 0),
											Color.White,
											Color.White,
											LinearGradientMode.Vertical),
											r2);

			r1 = new Rectangle(rect.Right - 2, rect.Y + 1, 1, rect.Height - 2);
			r2 = new Rectangle(rect.Right - 1, rect.Y + 1, 1, rect.Height - 2);
			graphics.FillRectangle(
						new LinearGradientBrush(
											Rectangle.Inflate(r1, 0, 1),
											topColor,
											bottomColor,
											LinearGradientMode.Vertical),
											r1);
			graphics.FillRectangle(
						new LinearGradientBrush(
											Rectangle.Inflate(r2, 0, 1),
											Color.White,
											Color.White,
											LinearGradientMode.Vertical),
											r2);
		}
		/// <summary>
		/// Picks four colours for the state and draws two lines near the top and two near the
		/// bottom, the outer ones inset 2 px and the inner ones 1 px. It then adds 2 px vertical
		/// gradient strips along each side.
		/// </summary>
		private void drawInteriorEdges(Graphics graphics, Rectangle rect, ButtonStyle butStyle)
		{
			Color topColor;
			Color midLightColor;
			Color midShadowColor;
			Color bottomColor;
			switch (butStyle) {
				case ButtonStyle.Hover:
					topColor = Color.FromArgb(255, 240, 207);
					midLightColor = Color.FromArgb(253, 216, 137);
					midShadowColor = Color.FromArgb(248, 178, 48);
					bottomColor = Color.FromArgb(229, 151, 0);
					break;
				case ButtonStyle.Selected:
					topColor = Color.FromArgb(206, 231, 255);
					midLightColor = Color.FromArgb(188, 212, 246);
					midShadowColor = Color.FromArgb(137, 173, 228);
					bottomColor = Color.FromArgb(105, 130, 238);
					break;
				case ButtonStyle.Pressed:
					topColor = Color.FromArgb(209, 204, 193);
					midLightColor = Color.FromArgb(220, 216, 207);
					midShadowColor = Color.FromArgb(234, 233, 227);
					bottomColor = Color.FromArgb(242, 241, 238);
					break;
				case ButtonStyle.Default:
				default:
					topColor = Color.FromArgb(255, 255, 255);
					midLightColor = Color.FromArgb(254, 254, 254);
					midShadowColor = Color.FromArgb(226, 223, 214);
					bottomColor = Color.FromArgb(214, 208, 197);
					break;
			}
			Pen pen = new Pen(topColor, 1.0F);
			graphics.DrawLine(pen, rect.X + 2, rect.Y + 1, rect.Right - 3, rect.Y + 1);
			pen = new Pen(midLightColor, 1.0F);
			graphics.DrawLine(pen, rect.X + 1, rect.Y + 2, rect.Right - 2, rect.Y + 2);

			pen = new Pen(bottomColor, 1.0F);
			graphics.DrawLine(pen, rect.X + 2, rect.Bottom - 2, rect.Right - 3, rect.Bottom - 2);
			pen = new Pen(midShadowColor, 1.0F);
			graphics.DrawLine(pen, rect.X + 1, rect.Bottom - 3, rect.Right - 2, rect.Bottom - 3);

			// The strips start below the top lines and end above the bottom lines (height - 6).
			// The brush is inflated 1 px vertically, so the gradient runs slightly beyond the
			// painted strip.
			Rectangle r = new Rectangle(rect.X + 1, rect.Y + 3, 2, rect.Height - 6);
			graphics.FillRectangle(
						new LinearGradientBrush(
											Rectangle.Inflate(r, 0, 1),
											midLightColor,
											midShadowColor,
											LinearGradientMode.Vertical),
											r);

			r = new Rectangle(rect.X + rect.Width - 3, rect.Y + 3, 2, rect.Height - 6);
			graphics.FillRectangle(
						new LinearGradientBrush(
											Rectangle.Inflate(r, 0, 1),
											midLightColor,
											midShadowColor,
											LinearGradientMode.Vertical),
											r);
		}
		/// <summary>
		/// Builds a rounded rectangle from four corner arcs, clockwise from the top right, then
		/// closes the figure. A radius of 0 gives a plain rectangle.
		/// </summary>
		private GraphicsPath getFramePath(Rectangle rect, int cornerRadius)
		{
			GraphicsPath path = new GraphicsPath();
			try {
				if (cornerRadius == 0) {
					path.AddRectangle(rect);
				} else {
					int diameter = cornerRadius * 2;

					//	topright
					path.AddArc(rect.Right - 1 - diameter, rect.Top, diameter, diameter, 270, 90);
					// bottomright
					path.AddArc(rect.Right - 1 - diameter, rect.Bottom - 1 - diameter, diameter, diameter, 0, 90);
					// bottomleft
					path.AddArc(rect.X, rect.Bottom - 1 - diameter, diameter, diameter, 90, 90);
					// topleft
					path.AddArc(rect.X, rect.Y, diameter, diameter, 180, 90);

					path.CloseFigure();
				}
			} catch (Exception) {
				path.AddRectangle(rect);
			}
			return path;
		}
		/// <summary>
		/// Draws a right-pointing triangle from four line segments. It is 7 px tall at x, narrowing
		/// to a single row that reaches x + 3 at location.Y.
		/// </summary>
		private void drawArrow(Graphics graphics, Point location)
		{
			Pen pen = new Pen(Color.Black, 1.0F);
			int x = location.X;
			int y = location.Y;

			graphics.DrawLine(pen, x, y - 3, x, y + 3);
			graphics.DrawLine(pen, x + 1, y - 2, x + 1, y + 2);
			graphics.DrawLine(pen, x + 2, y - 1, x + 2, y + 1);
			graphics.DrawLine(pen, x + 2, y, x + 3, y);
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			// 
			// PButtonMultiMaster
			// 
			this.components = new System.ComponentModel.Container();
		}
	}
	/// <summary>
	/// Holds the child buttons and lays them out as a vertical stack. Its setter-only properties
	/// apply one value to every button. Count is the only member that tolerates a null array; the
	/// others iterate Buttons directly.
	/// </summary>
	public class PButCol
	{
		private Control parent;
		public PButtonMulti[] Buttons;
		public PButCol(Control parent)
		{
			this.parent = parent;
		}
		/// <summary>
		/// If any child lacks a parent, every child is detached and the array is added through
		/// AddRange to the owner's Controls. If all already have parents, nothing changes.
		/// </summary>
		private void ensureAllButtonsParented()
		{
			bool allButtonsHaveParent = true;
			foreach (PButtonMulti pb in Buttons) {
				if (pb.Parent == null) {
					allButtonsHaveParent = false;
					break;
				}
			}
			if (!allButtonsHaveParent) {
				foreach (PButtonMulti pb in Buttons) {
					pb.Parent = null;
				}
				foreach (PButtonMulti pb in Buttons) {
					parent.Controls.AddRange(Buttons);
				}
			}
		}
		/// <summary>
		/// Top is set last because it stacks the children using each one's Height, which must
		/// already be set.
		/// </summary>
		public Rectangle Placement
		{
			set {
				ensureAllButtonsParented();
				this.Left = value.Left;
				this.Width = value.Width;
				this.Height = value.Height;
				this.Top = value.Top;
			}
		}
		/// <summary>
		/// Splits the height equally with integer division, dropping the remainder. Example: 100
		/// over 3 buttons gives 33 each, leaving 1 px unused. An empty array would divide by zero;
		/// the owner sets Placement only when Count &gt; 0.
		/// </summary>
		public int Height
		{
			set {
				int height = value / Buttons.Length;
				foreach (PButtonMulti p in Buttons) {
					p.Height = height;
				}
			}
		}
		/// <summary>
		/// Example: top 25 with three 30 px buttons gives tops of 25, 55 and 85.
		/// </summary>
		public int Top
		{
			set {
				int top = value;
				foreach (PButtonMulti p in Buttons) {
					p.Top = top;
					top += p.Height;
				}
			}
		}
		public int Left
		{
			set {
				foreach (PButtonMulti p in Buttons) {
					p.Left = value;
				}
			}
		}
		public int Width
		{
			set {
				foreach (PButtonMulti p in Buttons) {
					p.Width = value;
				}
			}
		}
		/// <summary>
		/// Returns 0 for a null array, which the draw routines check before placing children.
		/// </summary>
		public int Count
		{
			get {
				if (Buttons == null) return 0;
				return Buttons.Length;
			}
		}
	}

}
