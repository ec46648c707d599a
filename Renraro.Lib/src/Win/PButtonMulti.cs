/*
 * A WinForms button control, painted by hand, that shows a rounded gradient frame, an optional
 * image and text, and opens a drop-down menu to its right on a single left click. The mouse
 * handlers change the private butStyle field and call Invalidate; OnPaint then passes that style
 * to drawButton, which picks the colours, outlines the frame with getFramePath and places the
 * image and text. The clickMenuIsOpen flag is shared by the menu handlers and the mouse handlers,
 * so hover and release events do not change the style while a menu is open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Renraro.Win;

[ToolboxItem(true)]
public class PButtonMulti : Control
{
    /// <summary>
    /// Visual state read by drawButton and drawInteriorEdges to choose fill and edge colours; none
    /// of the shown handlers assign Selected.
    /// </summary>
    private enum ButtonStyle
    {
        Default,
        Hover,
        Selected,
        Pressed
    }

    private ContentAlignment textAlign = ContentAlignment.MiddleLeft;
    private Image image;
    private ContextMenuStrip clickMenuStrip;
    private ContextMenu clickMenu;
    /// <summary>
    /// Style saved in OnMouseDown so OnMouseUp can put back the state from before the press, for
    /// example Hover while the pointer is still over the button.
    /// </summary>
    private ButtonStyle butStyleOnMouseDown;
    /// <summary>
    /// True while either menu is open; the enter, leave and up handlers skip their style changes
    /// while it is set.
    /// </summary>
    private bool clickMenuIsOpen;
    private ButtonStyle butStyle;
    private IContainer components;

    /// <summary>
    ///     ------------------------------------------------------------------------------
    ///     Constructor
    ///     ------------------------------------------------------------------------------
    /// </summary>
    public PButtonMulti()
    {
        InitializeComponent();

        // The style must be enabled before the transparent BackColor is assigned, because WinForms
        // rejects a transparent back colour on a control that does not support it.
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        BackColor = Color.Transparent;
    }

    /// <summary>
    ///     ------------------------------------------------------------------------------
    ///     Properties
    ///     ------------------------------------------------------------------------------
    /// </summary>
    public override string Text
    {
        get => base.Text;
        set
        {
            // Overridden only so that a text change repaints the control at once.
            base.Text = value;
            Invalidate();
        }
    }

    [DefaultValue(ContentAlignment.MiddleLeft)]
    [Category("Appearance")]
    public ContentAlignment TextAlign
    {
        get => textAlign;
        set
        {
            // Skipping an equal value avoids a needless repaint.
            if (textAlign == value)
            {
                return;
            }

            textAlign = value;
            Invalidate();
        }
    }

    [DefaultValue(null)]
    [Category("Appearance")]
    [Description("An Image.")]
    public Image Image
    {
        get => image;
        set
        {
            // Repaints even when the same image is assigned again.
            image = value;
            Invalidate();
        }
    }

    [DefaultValue(null)]
    [Category("Behavior")]
    [Description("")]
    public ContextMenuStrip ClickMenuStrip
    {
        get => clickMenuStrip;
        set
        {
            if (clickMenuStrip == value)
            {
                return;
            }

            // The old strip's handlers are removed first, so a menu that is no longer attached
            // cannot reset this button's style or flag when it opens or closes.
            if (clickMenuStrip != null)
            {
                clickMenuStrip.Closed -= clickMenuStrip_Closed;
                clickMenuStrip.Opened -= clickMenuStrip_Opened;
            }

            clickMenuStrip = value;
            if (clickMenuStrip != null)
            {
                clickMenuStrip.Closed += clickMenuStrip_Closed;
                clickMenuStrip.Opened += clickMenuStrip_Opened;
            }
        }
    }

    public ContextMenu ClickMenu
    {
        get => clickMenu;
        set
        {
            if (clickMenu == value)
            {
                return;
            }

            // Unlike ClickMenuStrip, no events are hooked here; OnMouseDown sets the open flag
            // directly around the Show call.
            clickMenu = value;
        }
    }

    /// <summary>
    ///     ------------------------------------------------------------------------------
    ///     Methods
    ///     ------------------------------------------------------------------------------
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // Repainting on every resize keeps the rounded frame and the centred text in line with the
        // new client size.
        Invalidate();
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);

        if (!clickMenuIsOpen)
        {
            butStyle = ButtonStyle.Hover;
            Invalidate();
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        if (!clickMenuIsOpen)
        {
            butStyle = ButtonStyle.Default;
            Invalidate();
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Only a single left click reacts; a double click, with Clicks equal to 2, and any other
        // button are ignored.
        if (e.Button == MouseButtons.Left && e.Clicks == 1)
        {
            butStyleOnMouseDown = butStyle;
            butStyle = ButtonStyle.Pressed;
            Invalidate();
            if (ClickMenuStrip != null)
            {
                // The menu's top left corner is placed one pixel past the control's right edge,
                // level with its top.
                ClickMenuStrip.Show(this, new Point(ClientRectangle.Width + 1, 0));
            }
            else if (ClickMenu != null)
            {
                // The flag is set only for the length of the Show call, so mouse events raised
                // while it runs leave the Pressed look unchanged.
                clickMenuIsOpen = true;
                ClickMenu.Show(this, new Point(ClientRectangle.Width + 1, 0));
                clickMenuIsOpen = false;
            }
        }
    }

    private void clickMenuStrip_Opened(object sender, EventArgs e) => clickMenuIsOpen = true;

    /// <summary>
    /// Because OnMouseUp skips its restore while the strip is open, this handler is what returns
    /// the button to Default once the strip closes.
    /// </summary>
    private void clickMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
        clickMenuIsOpen = false;
        butStyle = ButtonStyle.Default;
        Invalidate();
    }

    /// <summary>
    /// When no menu is open, the style saved at mouse down comes back; otherwise the menu handlers
    /// decide the style.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (!clickMenuIsOpen)
        {
            butStyle = butStyleOnMouseDown;
            butStyleOnMouseDown = ButtonStyle.Default;
            Invalidate();
        }

        base.OnMouseUp(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var rect = ClientRectangle;
        drawButton(rect, e.Graphics, butStyle, image);
    }

    /// <summary>
    /// The frame is shrunk by one pixel on each side and filled with a vertical gradient, darker
    /// when pressed, then stroked with antialiasing, which is switched off again afterwards. Next
    /// come the interior edges and the image, then the text, placed after the returned image width.
    /// </summary>
    private void drawButton(Rectangle rect, Graphics graphics, ButtonStyle butStyle, Image image)
    {
        var edgeColor = Color.FromArgb(177, 177, 177);
        Color c1, c2;
        if (butStyle == ButtonStyle.Pressed)
        {
            c1 = Color.FromArgb(230, 230, 224);
            c2 = Color.FromArgb(224, 224, 215);
        }
        else
        {
            c1 = Color.FromArgb(252, 252, 251);
            c2 = Color.FromArgb(240, 240, 234);
        }

        rect.Inflate(-1, -1);
        rect.Location.Offset(1, 1);
        var fp = getFramePath(rect, 2);
        graphics.FillPath(
            new LinearGradientBrush(Rectangle.Inflate(rect, -2, -2), c1, c2, LinearGradientMode.Vertical), fp);
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        var path = getFramePath(rect, 2);
        graphics.DrawPath(new Pen(edgeColor, 1), path);
        graphics.SmoothingMode = SmoothingMode.Default;

        var margin = 4;

        var imageWidth = 0;
        // For Default and Pressed the edges are drawn under the image; for Hover and Selected the
        // image comes first, so the coloured edge lines paint over it where they overlap.
        if (butStyle == ButtonStyle.Default || butStyle == ButtonStyle.Pressed)
        {
            drawInteriorEdges(graphics, rect, butStyle);
            imageWidth = drawImage(image, graphics, rect, margin);
        }
        else
        {
            imageWidth = drawImage(image, graphics, rect, margin);
            drawInteriorEdges(graphics, rect, butStyle);
        }

        // A bitmask test on the alignment: any shared bit with the constant selects the centred
        // layout, and any other alignment puts the text at the left margin.
        var horisAlignCenter = ((uint)textAlign & 546) > 0;
        if (Text != null && Font != null)
        {
            var textSize = graphics.MeasureString(Text, Font);
            float textPosX;
            if (horisAlignCenter)
            {
                // Example: a client width of 100, text 40 wide and an image width of 20 give (100
                // - 40) / 2 = 30, plus 20 / 2 = 10, so the text starts at 40; the result is
                // clamped to the margin only when an image is present.
                textPosX = (rect.Width - textSize.Width) / 2;
                if (imageWidth > 0)
                {
                    textPosX += imageWidth / 2f;
                    if (textPosX < margin)
                    {
                        textPosX = margin;
                    }
                }
            }
            else
            {
                // In the left layout the text starts at 4, or at 24 after an image whose returned
                // width is 20.
                textPosX = 4;
                if (imageWidth > 0)
                {
                    textPosX += imageWidth;
                }
            }

            // The vertical position centres the font height, not the measured text height, inside
            // the shrunk rectangle.
            graphics.DrawString(Text, Font, Brushes.Black, textPosX, rect.Height / 2f - Font.Height / 2f);
        }
    }

    /// <summary>
    /// Draws the image at its own size at the left margin, centred vertically, and returns its
    /// width plus the margin, for example 16 + 4 = 20, or 0 when there is no image, so the caller
    /// can move the text.
    /// </summary>
    private int drawImage(Image image, Graphics graphics, Rectangle rect, int margin)
    {
        var imageWidth = 0;
        if (image != null)
        {
            var imagePosY = rect.Height / 2 - image.Height / 2;
            graphics.DrawImage(image, margin, imagePosY, image.Width, image.Height);
            imageWidth = image.Width + margin;
        }

        return imageWidth;
    }

    /// <summary>
    /// Draws two lines near the top and two near the bottom in the state's four colours, plus
    /// two-pixel vertical strips on each side shaded from the second to the third colour. Example:
    /// a height of 20 gives side strips 14 pixels tall starting three pixels below the top.
    /// </summary>
    private void drawInteriorEdges(Graphics graphics, Rectangle rect, ButtonStyle butStyle)
    {
        Color edgeColor1, edgeColor2, edgeColor3, edgeColor4;
        switch (butStyle)
        {
            case ButtonStyle.Hover:
                edgeColor1 = Color.FromArgb(255, 240, 207);
                edgeColor2 = Color.FromArgb(253, 216, 137);
                edgeColor3 = Color.FromArgb(248, 178, 48);
                edgeColor4 = Color.FromArgb(229, 151, 0);
                break;
            case ButtonStyle.Selected:
                edgeColor1 = Color.FromArgb(206, 231, 255);
                edgeColor2 = Color.FromArgb(188, 212, 246);
                edgeColor3 = Color.FromArgb(137, 173, 228);
                edgeColor4 = Color.FromArgb(105, 130, 238);
                break;
            case ButtonStyle.Pressed:
                edgeColor1 = Color.FromArgb(209, 204, 193);
                edgeColor2 = Color.FromArgb(220, 216, 207);
                edgeColor3 = Color.FromArgb(234, 233, 227);
                edgeColor4 = Color.FromArgb(242, 241, 238);
                break;
            default:
                edgeColor1 = Color.FromArgb(255, 255, 255);
                edgeColor2 = Color.FromArgb(254, 254, 254);
                edgeColor3 = Color.FromArgb(226, 223, 214);
                edgeColor4 = Color.FromArgb(214, 208, 197);

                break;
        }

        Pen edgeColor;
        edgeColor = new Pen(edgeColor1, 1);
        graphics.DrawLine(edgeColor, rect.X + 2, rect.Y + 1, rect.Right - 3, rect.Y + 1);
        edgeColor = new Pen(edgeColor2, 1);
        graphics.DrawLine(edgeColor, rect.X + 1, rect.Y + 2, rect.Right - 2, rect.Y + 2);
        edgeColor = new Pen(edgeColor4, 1);
        graphics.DrawLine(edgeColor, rect.X + 2, rect.Bottom - 2, rect.Right - 3, rect.Bottom - 2);
        edgeColor = new Pen(edgeColor3, 1);
        graphics.DrawLine(edgeColor, rect.X + 1, rect.Bottom - 3, rect.Right - 2, rect.Bottom - 3);
        Rectangle r = new Rectangle(rect.X + 1, rect.Y + 3, 2, rect.Height - 6);
        // The brush rectangle is one pixel taller at each end than the filled strip, so the whole
        // strip lies inside the gradient's bounds.
        graphics.FillRectangle(
            new LinearGradientBrush(Rectangle.Inflate(r, 0, 1), edgeColor2, edgeColor3, LinearGradientMode.Vertical),
            r);
        r = new Rectangle(rect.X + rect.Width - 3, rect.Y + 3, 2, rect.Height - 6);
        graphics.FillRectangle(
            new LinearGradientBrush(Rectangle.Inflate(r, 0, 1), edgeColor2, edgeColor3, LinearGradientMode.Vertical),
            r);
    }

    /// <summary>
    /// Builds a closed outline with four quarter-circle arcs, going clockwise from the upper right
    /// corner; a radius of 2 gives arcs of diameter 4. Right - 1 and Bottom - 1 keep the outline
    /// inside the rectangle's last pixel row and column.
    /// </summary>
    private GraphicsPath getFramePath(Rectangle rect, int cornerRadius)
    {
        var path = new GraphicsPath();

        try
        {
            // A zero radius, or any exception while the arcs are added, gives a plain rectangle
            // instead.
            if (cornerRadius == 0)
            {
                path.AddRectangle(rect);
            }
            else
            {
                var diameter = cornerRadius * 2;

                // X/Y origin is the upper left hand corner of rectangle. X points right. Y points down. This is the WinForms coordinate system.
                path.AddArc(rect.Right - 1 - diameter, rect.Top, diameter, diameter, 270, 90); // upper right corner
                path.AddArc(rect.Right - 1 - diameter, rect.Bottom - 1 - diameter, diameter, diameter, 0,
                    90); // lower right corner
                path.AddArc(rect.X, rect.Bottom - 1 - diameter, diameter, diameter, 90, 90); // lower left corner
                path.AddArc(rect.X, rect.Y, diameter, diameter, 180, 90); // upper left corner
                path.CloseFigure();
            }
        }
        catch (Exception)
        {
            path.AddRectangle(rect);
        }

        return path;
    }

    protected override void Dispose(bool disposing)
    {
        // The components container is created in InitializeComponent and is released only on an
        // explicit dispose, not from a finalizer.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
    }
}
