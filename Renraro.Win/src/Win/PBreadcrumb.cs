/*
 * Draws a breadcrumb trail from a self-referencing DataTable. It starts at the row whose key is
 * BaseValue and follows ParentMember links up to a row whose parent is not positive, then shows
 * that path root-first, styling the row matching Value as selected. Four steps run in a fixed
 * order: build the Crumb stack and context menu, measure icon and text bounds along one horizontal
 * line, interleave delimiter tiles, and pick the window of tiles around the selected crumb that
 * fits the visible area. Painting, the cursor and click handling all use the same shift to map
 * that window into crumbBounds. Clicking another crumb or a menu item sets Value, raises
 * CrumbClick and reruns all four steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace Renraro.Win
{
	public partial class PBreadcrumb : UserControl
	{
		/// <summary>
		/// Filled root-last, so enumerating the stack yields the root first and the BaseValue crumb
		/// last; every later step relies on that left-to-right order.
		/// </summary>
		Stack<Crumb> breadCrumbs = new Stack<Crumb>();
		/// <summary>
		/// Every crumb in display order, with a delimiter tile between neighbours when a delimiter
		/// is drawn; it is rebuilt from breadCrumbs by buildCrumbTiles.
		/// </summary>
		LinkedList<CrumbTile> crumbTiles = new LinkedList<CrumbTile>();
		/// <summary>
		/// The DataSource setter forwards here; its DataSourceChanged event is what triggers a
		/// rebuild.
		/// </summary>
		PBindingSource BSrc = new PBindingSource();
		
		/// <summary>
		/// The contiguous run of crumbTiles actually shown, grown outward from the selected tile by
		/// layoutCrumbTiles.
		/// </summary>
		class TileSelection : LinkedList<CrumbTile>
		{
			public RectangleF LocalBound
			{
				get
				{
					// The first tile seeds the union so that the Empty start value at the origin
					// is not merged in and does not stretch the result.
					RectangleF aggregatedBounds = RectangleF.Empty;
					foreach (CrumbTile ct in this)
					{
						if (aggregatedBounds == RectangleF.Empty)
							aggregatedBounds = ct.BoundsF;
						aggregatedBounds = RectangleF.Union(aggregatedBounds, ct.BoundsF);
					}
					// Only the size is kept, so the check in layoutCrumbTiles compares the span of
					// the run with crumbBounds moved to the origin, wherever the tiles sit in
					// layout space.
					aggregatedBounds.X = aggregatedBounds.Y = 0;
					return aggregatedBounds;
				}
			}
		}
		/// <summary>
		/// Read by Cursor, paint and click; it is empty until layoutCrumbTiles finds the selected
		/// crumb, and while it is empty nothing but the background is drawn.
		/// </summary>
		TileSelection tileSelection = new TileSelection();

		public PBreadcrumb()
		{
			this.InitializeComponent();
			// The handler rebuilds and repaints the whole trail whenever the binding source
			// reports a new data source.
			this.BSrc.DataSourceChanged += new EventHandler(BSrc_DataSourceChanged);
			this.backgroundPane.Click += new EventHandler(this.paneCaption1_Click);
			this.Resize += new EventHandler(this.PBreadcrumb_Resize);
			// The handler is hooked on the pane, not on this control, because the docked pane
			// covers the whole client area and receives the mouse events.
			this.backgroundPane.MouseMove += new MouseEventHandler(this.PBreadcrumb_MouseMove);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The four steps must run in this order, because each reads what the previous one
			// produced: crumbs, then their bounds, then tiles, then the visible run.
			this.buildInternalRepresentation();
			this.layoutInternalRepresentation();
			this.buildCrumbTiles();
			this.layoutCrumbTiles();
		}

		/// <summary>
		/// Shows the hand cursor only over crumbs that can be clicked, which excludes the selected
		/// one and the delimiters.
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
				Point screenMousePos = Control.MousePosition;
				Point local = PointToClient(screenMousePos);
				float localBoundsX = 0;
				if (tileSelection.Count > 0)
				{
					if (tileSelection.First.Value.Crumb != null)
						localBoundsX = tileSelection.First.Value.Crumb.CrumbBoundsF.X;
					else
						localBoundsX = tileSelection.First.Value.InterCrumb.BoundsF.X;
					// Every tile is shifted left by this amount so the first visible tile starts
					// at crumbBounds.X. For example, a first tile at 450 with crumbBounds.X of 19
					// gives 431, so a tile laid out at 530 is drawn at 99.
					localBoundsX -= crumbBounds.X;

					foreach (CrumbTile ct in tileSelection)
					{
						RectangleF tileBoundsF = RectangleF.Empty;
						if (ct.Crumb != null && Convert.ToInt32(ct.Crumb.ID) != Convert.ToInt32(Value))
							tileBoundsF = ct.Crumb.CrumbBoundsF;
						tileBoundsF.X -= localBoundsX;
						if (tileBoundsF.Contains(local))
							return Cursors.Hand;
					}
				}
				return base.Cursor;
			}
		}

		private void PBreadcrumb_MouseMove(object sender, MouseEventArgs e)
		{
			// Repaints just the info chevron area, grown by 1 pixel, so its hover highlight
			// appears and disappears as the mouse moves.
			RectangleF b = this.infoChevronBounds;
			b.Inflate(1, 1);
			this.Invalidate(Rectangle.Round(b), true);
		}

		#region Public Properties
		[Category("Renraro")]
		[DefaultValue("")]
		[Description("Name of the column which yields the icon index within IconImages of the crumb")]
		public string IconMember { get; set; } = "";

		[Category("Renraro")]
		[DefaultValue(typeof(Font), "Microsoft Sans Serif, 8.25pt")]
		[Description("The text font used for the selected crumb")]
		public Font SelectedFont { get; set; } = new Font("Microsoft Sans Serif", 8.25F);

		[Category("Renraro")]
		[DefaultValue(typeof(Color), "Black")]
		[Description("The text color for the selected crumb")]
		public Color SelectedColor { get; set; } = Color.Black;

		[Category("Renraro")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("The background color for the selected crumb")]
		public Color SelectedBackgroundColor { get; set; } = Color.Transparent;

		[Category("Renraro")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("The border color for the selected crumb")]
		public Color SelectedBorderColor { get; set; } = Color.Transparent;

		[Category("Renraro")]
		[DefaultValue(typeof(Font), "Microsoft Sans Serif, 8.25pt")]
		[Description("The text forn used for the crumbs that are not selected")]
		public Font NotSelectedFont { get; set; } = new Font("Microsoft Sans Serif", 8.25F);

		[Category("Renraro")]
		[DefaultValue(typeof(Color), "Black")]
		[Description("The text color for the crumbs that are not selected")]
		public Color NotSelectedColor { get; set; } = Color.Black;

		/// <summary>
		/// The starting row of the upward walk in buildInternalRepresentation; it must be a key
		/// that DataTable.Rows.Find can locate.
		/// </summary>
		[Category("Renraro")]
		[DefaultValue(null)]
		[Description("ID of the crumb in the datasource that marks the bottom of the crumb list")]
		public object BaseValue { get; set; }

		[Category("Renraro")]
		[DefaultValue(null)]
		[Description("ImageList for the texticons")]
		public DevExpress.Utils.ImageCollection IconImages { get; set; } = null;

		[Category("Renraro")]
		[DefaultValue("Value")]
		[Description("Name of the column which yields the name of the crumb")]
		public string DisplayMember { get; set; } = "Value";

		[Category("Renraro")]
		[DefaultValue("ParentID")]
		[Description("Name of the column which yields the ID of the crumbs parent")]
		public string ParentMember { get; set; } = "ParentID";

		[Category("Renraro")]
		[DefaultValue("ID")]
		[Description("Name of the column which yields the ID of the crumb")]
		public string ValueMember { get; set; } = "ID";

		/// <summary>
		/// It is compared with crumb IDs through Convert.ToInt32, so it must be convertible to an
		/// integer; a null converts to 0.
		/// </summary>
		[Category("Renraro")]
		[DefaultValue(null)]
		[Description("The ID of the currently selected crumb")]
		public object Value { get; set; }

		[Category("Renraro")]
		[DefaultValue(null)]
		[Description("The data that drives this control. This must be either a DataTable or DataView.")]
		public object DataSource 
		{ 
			get
			{
				return this.datasource;
			}
			set
			{
				this.datasource = value;
				// Keeps its own copy and also hands the value to BSrc, whose change event drives
				// the rebuild.
				this.BSrc.DataSource = this.DataSource;
			}
		}
		object datasource;

		/// <summary>
		/// A positive value is used as the width limit passed to MeasureString, which wraps longer
		/// captions onto more lines.
		/// </summary>
		[Category("Renraro")]
		[DefaultValue(0)]
		[Description("0 = any Length. +ve = The length in pixels before text is broken into multi lines.")]
		public int MaxCrumbLength { get; set; } = 0;

		[Category("Renraro")]
		[DefaultValue(10)]
		[Description("The gap in pexels between each crumb.")]
		public int InterCrumbGap { get; set; } = 10;

		[Category("Renraro")]
		[DefaultValue("|")]
		public string CrumbDelimiter { get; set; } = "|";

		[Category("Renraro")]
		[DefaultValue(typeof(Font), "Microsoft Sans Serif, 8.25pt")]
		public Font CrumbDelimiterFont { get; set; } = new Font("Microsoft Sans Serif", 8.25F);

		[Category("Renraro")]
		[DefaultValue(typeof(Color), "Black")]
		public Color CrumbDelimiterColor { get; set; } = Color.Black;
		/// <summary>
		/// A new brush is created on each read.
		/// </summary>
		Brush crumbDelimiterBrush { get { return new SolidBrush(CrumbDelimiterColor); } }

		/// <summary>
		/// Replacing the pane here does not move the Paint, Click and MouseMove handlers, which
		/// were attached to the original pane.
		/// </summary>
		[Category("Renraro")]
		public PaneCaption BackgroundPane
		{
			get
			{
				return this.backgroundPane;
			}
			set
			{
				this.backgroundPane = value;
			}
		}
		#endregion

		#region Painting Area
		/// <summary>
		/// This leaves 19 pixels on each side for the chevrons and 3 at top and bottom. For a 930
		/// by 35 control it gives (19, 3, 892, 29), and centerLine lies at Y 17.5. It is based on
		/// the client area, so the control's location does not shift it.
		/// </summary>
		RectangleF crumbBounds  { get { RectangleF r = (RectangleF)this.ClientRectangle; r.Inflate(-19, -3); return r; } }
		/// <summary>
		/// A zero-height rectangle at the vertical middle of crumbBounds; crumbs and delimiters are
		/// centred on its Y.
		/// </summary>
		RectangleF centerLine   { get { RectangleF r = crumbBounds; r.Height = 0; r.Y = crumbBounds.Y + crumbBounds.Height / 2; return r; } }
		SizeF chevronSize       { get { return new SizeF(12, 16); } }
		/// <summary>
		/// Sits at the bottom of crumbBounds: for a 35-pixel-high control, 3 + 29 - 16 gives Y 16.
		/// </summary>
		PointF leftChevronPos   { get { return new PointF(2, crumbBounds.Y + crumbBounds.Height - chevronSize.Height); } }
		/// <summary>
		/// Mirrors the left chevron, 2 pixels in from the right edge; for a width of 930 that is X
		/// 916.
		/// </summary>
		PointF rightChevronPos  { get { return new PointF(this.ClientSize.Width - (chevronSize.Width + 2), leftChevronPos.Y); } }
		RectangleF leftChevronBounds  { get { return new RectangleF(leftChevronPos, chevronSize); } }
		RectangleF rightChevronBounds { get { return new RectangleF(rightChevronPos, chevronSize); } }
		/// <summary>
		/// Placed at the top-left, so its 16-pixel height (Y 3 to 19) overlaps the left chevron (Y
		/// 16 to 32) by 3 pixels.
		/// </summary>
		PointF infoChevronPos   { get { return new PointF(2, crumbBounds.Y); } }
		RectangleF infoChevronBounds { get { return new RectangleF(infoChevronPos, chevronSize); } }
		#endregion

		#region Event Callers
		#region OnCrumbClick
		[Category("Renraro")]
		public event EventHandler<SelectionEventArgs> CrumbClick;
		/// <summary>
		/// The rebuild runs after the handlers return, so whatever they change is picked up. It is
		/// also needed because a crumb's selected style is fixed when makeCrumbFor creates it.
		/// </summary>
		private void fireCrumbClick(object id)
		{
			if (CrumbClick != null)
				CrumbClick(this, new SelectionEventArgs(id));
			buildInternalRepresentation();
			layoutInternalRepresentation();
			buildCrumbTiles();
			layoutCrumbTiles();
			Refresh();
		}
		public class SelectionEventArgs : EventArgs
		{
			private object id;
			public SelectionEventArgs(object id) : base() { this.id = id; }
			public object ID { get { return this.id; } set { this.id = value; } }
		}
		#endregion

		#region OnGetSelectImage
		[Category("Renraro")]
		public event EventHandler<GetSelectImageEventArgs> GetSelectImage;
		/// <summary>
		/// Returns -1 when no handler is attached or when a handler leaves NodeImageIndex unset;
		/// getIcon treats that value as meaning no custom index.
		/// </summary>
		private int fireGetSelectImage(object iconMemberIndex)
		{
			if (GetSelectImage != null)
			{
				GetSelectImageEventArgs gsiea = new GetSelectImageEventArgs(iconMemberIndex);
				GetSelectImage(this, gsiea);
				return gsiea.NodeImageIndex;
			}
			return -1;
		}
		public class GetSelectImageEventArgs : EventArgs
		{
			private object iconMemberIndex;
			private int nodeImageIndex = -1;
			public GetSelectImageEventArgs(object iconMemberIndex) : base() { this.iconMemberIndex = iconMemberIndex; }
			public object IconMemberIndex { get { return this.iconMemberIndex; } }
			public int NodeImageIndex { get { return this.nodeImageIndex; } set { this.nodeImageIndex = value; } }
		}
		#endregion
		#endregion

		#region Helper Function
		/// <summary>
		/// A custom index from GetSelectImage wins when it is in range; otherwise the column value
		/// itself is used. For example, with 5 images, no handler and a column value of 3, the
		/// handler result -1 fails the range check and image 3 is returned.
		/// </summary>
		private Image getIcon(DataRow row)
		{
			if (this.IconImages == null || this.IconImages.Images.Count == 0)
				return null;
			if (row.Table.Columns.Contains(this.IconMember))
			{
				int imageIndex = fireGetSelectImage(row[this.IconMember]);	// Check for any custom handling of retreiving the index
				if (imageIndex > -1 && imageIndex < IconImages.Images.Count)
					return IconImages.Images[imageIndex];

				imageIndex = Convert.ToInt16(row[this.IconMember]);			// The straight way of retreiving icon index
				if (imageIndex > -1 && imageIndex < IconImages.Images.Count)
					return IconImages.Images[imageIndex];
			}
			return null;
		}

		private bool isActive(DataRow row)
		{
			// Comparing as Int32 lets keys of different numeric types match, for example a long
			// column against an int Value.
			return Convert.ToInt32(Value) == Convert.ToInt32(row[ValueMember]);
		}

		private Font getFontFor(DataRow row)
		{
			return this.isActive(row) ? this.SelectedFont : NotSelectedFont;
		}
		private Color getColorFor(DataRow row)
		{
			return this.isActive(row) ? this.SelectedColor : NotSelectedColor;
		}
		private Color getBackgroundColorFor(DataRow row)
		{
			return this.isActive(row) ? this.SelectedBackgroundColor : Color.Transparent;
		}
		private Color getBorderColorFor(DataRow row)
		{
			return this.isActive(row) ? this.SelectedBorderColor : Color.Transparent;
		}

		private Crumb makeCrumbFor(DataRow row)
		{
			// Font, colours and icon are captured here, so a later change to Value or to the style
			// properties shows only after the crumbs are rebuilt.
			return new Crumb(row[this.ValueMember], this.getIcon(row), (String)row[this.DisplayMember], getFontFor(row), getColorFor(row), getBackgroundColorFor(row), getBorderColorFor(row));
		}

		#region Crumb And InterCrumb Tiles
		class Crumb
		{
			private object id;
			private Image icon;
			private RectangleF iconBounds, textBounds;
			private string caption;
			private Font font;
			private Color color, backgroundColor, borderColor;

			public Crumb(object id, Image icon, string caption, Font font, Color color, Color backgroundColor, Color borderColor)
			{
				this.color = color;
				this.backgroundColor = backgroundColor;
				this.borderColor = borderColor;
				this.id = id;
				this.icon = icon;
				this.caption = caption;
				this.font = font;
			}

			public object ID { get { return this.id; } }
			public Image Icon { get { return this.icon; } }
			public RectangleF IconBoundsF { get { return this.iconBounds; } set { iconBounds = value; } }
			public RectangleF TextBoundsF { get { return this.textBounds; } set { textBounds = value; } }
			/// <summary>
			/// When there is no icon, iconBounds stays Empty and the crumb's extent is its text
			/// alone; the Empty rectangle is skipped so it is not merged in.
			/// </summary>
			public RectangleF CrumbBoundsF { get { return iconBounds != RectangleF.Empty ? RectangleF.Union(textBounds, iconBounds) : textBounds; } }
			public string Caption { get { return this.caption; } }
			public Font Font { get { return this.font; } }
			public Color Color { get { return this.color; } }
			public Color BackgroundColor { get { return this.backgroundColor; } }
			public Color BorderColor { get { return this.borderColor; } }
			public Brush Brush { get { return new SolidBrush(this.Color); } }
		}
		class InterCrumb
		{
			private RectangleF bounds;
			public RectangleF BoundsF { get { return this.bounds; } set { this.bounds = value; } }
		}
		/// <summary>
		/// Holds either a crumb or a delimiter; the constructors set exactly one of the two.
		/// </summary>
		class CrumbTile
		{
			private Crumb crumb;
			private InterCrumb interCrumb;

			public CrumbTile(Crumb crumb) { this.crumb = crumb; }
			public CrumbTile(InterCrumb interCrumb) { this.interCrumb = interCrumb; }
			public Crumb Crumb { get { return this.crumb; } set { this.crumb = value; } }
			public InterCrumb InterCrumb { get { return this.interCrumb; } set { this.interCrumb = value; } }
			public RectangleF BoundsF { get { return crumb != null ? this.crumb.CrumbBoundsF : interCrumb != null ? interCrumb.BoundsF : RectangleF.Empty; } }
		}
		#endregion
		
		/// <summary>
		/// LinkedList.Find compares by Equals, which this class does not override, so it returns
		/// the node holding this very tile.
		/// </summary>
		private LinkedListNode<CrumbTile> getSelectedTileNode()
		{
			foreach (CrumbTile ct in this.crumbTiles)
				if (ct.Crumb != null && Convert.ToInt32(ct.Crumb.ID) == Convert.ToInt32(this.Value))
					return this.crumbTiles.Find(ct);
			return null;
		}
		private Rectangle ToRect(RectangleF src)
		{
			return new Rectangle(Convert.ToInt16(src.X), Convert.ToInt16(src.Y), Convert.ToInt16(src.Width), Convert.ToInt16(src.Height));
		}
		#endregion

		#region Build And Layout Entities
		private void buildInternalRepresentation()
		{
			List<ToolStripItem> tsiList = new List<ToolStripItem>();
			ToolStripMenuItem tsi = null;
			this.breadCrumbs.Clear();
			this.contextMenuStrip1.Items.Clear();
			// Only a DataTable source produces crumbs; any other source leaves both the stack and
			// the context menu empty.
			if (this.BSrc.DataSource is DataTable)
			{
				DataTable dt = (DataTable)this.BSrc.DataSource;
				DataRow drow = (DataRow)dt.Rows.Find(this.BaseValue);
				// The loop stops at the first row whose parent ID is zero or less, which is
				// treated as the root. For example, BaseValue 7 with parents 7→3→1→0 pushes 7,
				// then 3, then 1, so the stack enumerates 1, 3, 7.
				long parentID = Convert.ToInt32(drow[this.ParentMember]);
				while (parentID > 0)
				{
					this.breadCrumbs.Push(this.makeCrumbFor(drow));
					tsi = new ToolStripMenuItem(this.breadCrumbs.Peek().Caption, this.breadCrumbs.Peek().Icon, tsi_Click);
					tsi.Tag = this.breadCrumbs.Peek();
					tsiList.Add(tsi);
					drow = (DataRow)dt.Rows.Find(drow[this.ParentMember]);
					parentID = Convert.ToInt32(drow[this.ParentMember]);
				}
				this.breadCrumbs.Push(this.makeCrumbFor(drow));
				tsi = new ToolStripMenuItem(this.breadCrumbs.Peek().Caption, this.breadCrumbs.Peek().Icon, tsi_Click);
				tsi.Tag = this.breadCrumbs.Peek();
				tsiList.Add(tsi);
			}
			// Items were gathered from the base upward; reversing puts them root first, matching
			// the on-screen order.
			tsiList.Reverse();
			this.contextMenuStrip1.Items.AddRange(tsiList.ToArray());
		}
		private void layoutInternalRepresentation()
		{
			using (Graphics g = Graphics.FromHwnd(this.Handle))
			{
				// Layout starts at the left edge of crumbBounds on the centre line and advances
				// rightward in stack order, root first.
				PointF p = this.centerLine.Location;
                float iW;
                foreach (Crumb c in this.breadCrumbs)
				{
					iW = c.Icon != null ? c.Icon.Width : 0;
					
					SizeF delimSize = SizeF.Empty;
					if (this.CrumbDelimiter.Length > 0 && this.CrumbDelimiterFont != null)
						delimSize = g.MeasureString(this.CrumbDelimiter, this.CrumbDelimiterFont);
					
					SizeF tSize;
					if (this.MaxCrumbLength > 0)
					{
						SizeF maxSize = new SizeF(this.MaxCrumbLength, this.crumbBounds.Height);
						tSize = g.MeasureString(c.Caption, c.Font, maxSize);
					}
					else
						tSize = g.MeasureString(c.Caption, c.Font);

					// Text that is taller than crumbBounds is clipped to its height, so wrapped
					// captions cannot spill outside it.
					if (tSize.Height > this.crumbBounds.Height)
						tSize.Height = this.crumbBounds.Height;

					// The icon comes first and the text follows it, each centred vertically on the
					// line.
					c.TextBoundsF = new RectangleF(new PointF(p.X + iW, p.Y - tSize.Height / 2), tSize); 
                    if (iW > 0)
						c.IconBoundsF = new RectangleF(new PointF(p.X, p.Y - c.Icon.Height/2), c.Icon.Size);
                    // Leaves room for a gap, the delimiter and another gap. For example, starting
                    // at 19 with an icon of 16, text of 40, a gap of 10 and a delimiter of 8, the
                    // next crumb starts at 103.
                    p.X += iW + c.TextBoundsF.Width + this.InterCrumbGap + delimSize.Width + this.InterCrumbGap;
				}
			}
		}
		private void buildCrumbTiles()
		{
			SizeF delimSize = SizeF.Empty;
			if (this.CrumbDelimiter.Length > 0 && this.CrumbDelimiterFont != null)
				using (Graphics g = Graphics.FromHwnd(this.Handle))
					delimSize = g.MeasureString(this.CrumbDelimiter, this.CrumbDelimiterFont);

			this.crumbTiles.Clear();
			foreach (Crumb c in this.breadCrumbs)
			{
				this.crumbTiles.AddLast(new CrumbTile(c));	// crumb tile
				if (delimSize != SizeF.Empty)
				{
					InterCrumb inc = new InterCrumb();
					// This lands the delimiter one gap past the text, inside the space reserved by
					// layoutInternalRepresentation; in the example above the text ends at 75 and
					// the delimiter starts at 85.
					inc.BoundsF = new RectangleF(new PointF(c.TextBoundsF.Right + this.InterCrumbGap, this.centerLine.Y - delimSize.Height / 2), delimSize);
					this.crumbTiles.AddLast(new CrumbTile(inc));	// intercrumb tile
				}
			}
			// Each crumb appended a trailing delimiter, so removing the last tile leaves
			// delimiters only between crumbs.
			if (delimSize != SizeF.Empty && this.crumbTiles.Count > 0)
				this.crumbTiles.RemoveLast();
		}

		private void layoutCrumbTiles()
		{
			this.tileSelection.Clear();

			LinkedListNode<CrumbTile> currNode = this.getSelectedTileNode();
			LinkedListNode<CrumbTile> prevNode = currNode;
			// If no crumb matches Value, tileSelection stays empty and painting draws nothing.
			if (prevNode == null)
				return;
			this.tileSelection.AddFirst(currNode.Value);

			bool growFromHead = true;
			RectangleF crumbBounds = this.crumbBounds;
			crumbBounds.X = crumbBounds.Y = 0;
			// Adds one tile per pass, alternating between the right side (Next) and the left side
			// (Previous), starting on the right. It continues until the run no longer fits or both
			// ends of the list are reached.
			while (crumbBounds.Contains(this.tileSelection.LocalBound))
			{
				if (currNode == null && prevNode == null)
					break;

				if (growFromHead && currNode != null)
				{
					currNode = currNode.Next;
					if (currNode != null)
						this.tileSelection.AddLast(currNode.Value);
				}
				if (!growFromHead && prevNode != null)
				{
					prevNode = prevNode.Previous;
					if (prevNode != null)
						this.tileSelection.AddFirst(prevNode.Value);
				}
				growFromHead = !growFromHead;
			}
			// Only the tile added last can cause the overflow, and the flag has already flipped,
			// so a true flag means the last addition was on the left. If the selected crumb alone
			// is too wide, the loop never runs and RemoveFirst empties the selection.
			if (!crumbBounds.Contains(this.tileSelection.LocalBound))
				if (growFromHead)
					this.tileSelection.RemoveFirst();
				else
					this.tileSelection.RemoveLast();
		}
		#endregion

		#region Event Handling
		private void paneCaption1_Paint(object sender, PaintEventArgs e)
		{
			if (this.tileSelection.Count > 0)
			{
				// The pane is docked at 0,0, so this control's client coordinates match the pane's
				// drawing coordinates.
				Point screenMousePos = Control.MousePosition;
				Point local = PointToClient(screenMousePos);

				float localBoundsX = 0;

				// With or without an icon this gives the crumb's leftmost X, the same value
				// CrumbBoundsF.X gives in Cursor and Click, so what is drawn and what is
				// hit-tested line up.
				if (tileSelection.First.Value.Crumb != null)
				{
					if (tileSelection.First.Value.Crumb.Icon != null)
						localBoundsX = tileSelection.First.Value.Crumb.IconBoundsF.X;
					else
						localBoundsX = tileSelection.First.Value.Crumb.TextBoundsF.X;
				}
				else
					localBoundsX = tileSelection.First.Value.InterCrumb.BoundsF.X;

				localBoundsX -= crumbBounds.X;

				foreach (CrumbTile ct in tileSelection)
				{
					if (ct.Crumb != null)
					{
						RectangleF tBounds = ct.Crumb.TextBoundsF;
						RectangleF iBounds = ct.Crumb.IconBoundsF;
						RectangleF cBounds = ct.Crumb.CrumbBoundsF;
						tBounds.X -= localBoundsX;
						iBounds.X -= localBoundsX;
						cBounds.X -= localBoundsX;
                        // Background and border extend 2 pixels beyond the crumb's extent on every
                        // side.
                        cBounds.Inflate(2, 2);

						if (ct.Crumb.BackgroundColor != Color.Transparent)
						{
							Brush backgroundBrush = new SolidBrush(ct.Crumb.BackgroundColor);
							e.Graphics.FillRectangle(backgroundBrush, cBounds);
						}
						if (ct.Crumb.BorderColor != Color.Transparent)
						{
							Pen borderPen = new Pen(ct.Crumb.BorderColor);
							e.Graphics.DrawRectangle(borderPen, Rectangle.Round(cBounds));
						}

						e.Graphics.DrawString(ct.Crumb.Caption, ct.Crumb.Font, ct.Crumb.Brush, tBounds);
						if (ct.Crumb.Icon != null)
							e.Graphics.DrawImage(ct.Crumb.Icon, new Rectangle(Point.Round(iBounds.Location), ct.Crumb.Icon.Size));
					}
					if (ct.InterCrumb != null)
					{
						RectangleF interCrumbBoundsF = ct.InterCrumb.BoundsF;
						interCrumbBoundsF.X -= localBoundsX;
						e.Graphics.DrawString(this.CrumbDelimiter, this.CrumbDelimiterFont, this.crumbDelimiterBrush, interCrumbBoundsF.Location);
					}
				}
				// An arrow is drawn when tiles are hidden on that side, which is the case when the
				// first or last tile of the whole list is not also the first or last one shown.
				if (this.crumbTiles.First.Value.GetHashCode() != this.tileSelection.First.Value.GetHashCode())
					e.Graphics.DrawString("<", this.CrumbDelimiterFont, this.crumbDelimiterBrush, this.leftChevronBounds);
				if (this.crumbTiles.Last.Value.GetHashCode() != this.tileSelection.Last.Value.GetHashCode())
					e.Graphics.DrawString(">", this.CrumbDelimiterFont, this.crumbDelimiterBrush, this.rightChevronBounds);

				
				if (infoChevronBounds.Contains(local))
				{
					e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(238, 234, 227)), Rectangle.Round(infoChevronBounds));
					e.Graphics.DrawRectangle(new Pen(Color.FromArgb(49, 106, 197)), Rectangle.Round(infoChevronBounds));
				}
				// The info chevron is drawn whenever any tile is shown; the mouse hover only adds
				// the fixed fill and border.
				e.Graphics.DrawString("»", this.CrumbDelimiterFont, this.crumbDelimiterBrush, infoChevronBounds);
			}
		}

		private void PBreadcrumb_Resize(object sender, EventArgs e)
		{
			// crumbBounds depends on the client size, so all four steps run again to choose a new
			// visible run.
			this.buildInternalRepresentation();
			this.layoutInternalRepresentation();
			this.buildCrumbTiles();
			this.layoutCrumbTiles();
		}

		private void paneCaption1_Click(object sender, EventArgs e)
		{
			Point screenMousePos = Control.MousePosition;
			Point local = PointToClient(screenMousePos);
            float localBoundsX = 0;
			if (tileSelection.Count > 0)
			{
				if (tileSelection.First.Value.Crumb != null)
					localBoundsX = tileSelection.First.Value.Crumb.CrumbBoundsF.X;
				else
					localBoundsX = tileSelection.First.Value.InterCrumb.BoundsF.X;
				localBoundsX -= crumbBounds.X;

				foreach (CrumbTile ct in tileSelection)
				{
					RectangleF tileBoundsF = RectangleF.Empty;
					// Only unselected crumbs get a real rectangle, so clicking the selected crumb
					// or a delimiter does nothing here.
					if (ct.Crumb != null && Convert.ToInt32(ct.Crumb.ID) != Convert.ToInt32(this.Value))
						tileBoundsF = ct.Crumb.CrumbBoundsF;
					tileBoundsF.X -= localBoundsX;
					if (tileBoundsF.Contains(local))
					{
						this.Value = ct.Crumb.ID;
						fireCrumbClick(this.Value);
						return;
					}
				}
			}
			if (infoChevronBounds.Contains(local))
				contextMenuStrip1.Show(screenMousePos.X, screenMousePos.Y + (int)infoChevronBounds.Height);
		}
		private void tsi_Click(object sender, EventArgs e)
		{
			ToolStripItem tsi = sender as ToolStripItem;
			// The Tag was set to the Crumb when the menu item was created in
			// buildInternalRepresentation.
			PBreadcrumb.Crumb c = tsi.Tag as PBreadcrumb.Crumb;
			this.Value = c.ID;
			fireCrumbClick(this.Value);
		}

		private void BSrc_DataSourceChanged(object sender, EventArgs e)
		{
			this.buildInternalRepresentation();
			this.layoutInternalRepresentation();
			this.buildCrumbTiles();
			this.layoutCrumbTiles();
			// Refresh paints synchronously, so the new trail shows at once.
			this.Refresh();
		}
		#endregion

	}
}
