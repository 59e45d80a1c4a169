/*
 * Shows an image in a scrollable user control, scaled by a zoom factor and colored by a
 * BFColorPalette. Setting Image or Zoom resizes the scroll area from the scaled image size and
 * repaints. A right-click opens a context menu whose zoom items set a percentage and whose palette
 * items rewrite the shared palette, copy it onto the image and repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace SelsaTro.DisplaySurface
{
	public partial class DispSurf : System.Windows.Forms.UserControl
	{
		//
		// Constructors
		//
		public DispSurf()
		{
			InitializeComponent();
			// Painting is done only in OnPaint, double buffered, and repeated on every resize.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			this.AutoScroll = true;
			m_Image = null;
			m_Zoom = 1.0F;
			m_Palette = new BFColorPalette();
		}
		
		//
		// Private Utilities
		//
		private void UpdateScaleFactor()
		{
			if (m_Image == null)
				this.AutoScrollMinSize = this.Size;
			else
			{
				// Rounds the scaled size to whole pixels; a 101x80 image at zoom 0.5 needs a 51x40
				// scroll area.
				this.AutoScrollMinSize = new System.Drawing.Size((int)(m_Image.Width * m_Zoom + 0.5F), (int)(m_Image.Height * m_Zoom + 0.5F));
			}
		}
		private void UpdatePalette()
		{
			if (m_Image != null)
			{
				// Assigning the property is what applies the edited entries to the image.
				m_Image.Palette = m_Palette.Palette;
			}
		}

		//
		// Accessors
		//
		public System.Drawing.Image Image
		{
			set
			{
				m_Image = value;
				// The current palette is applied to each new image, so a chosen palette carries
				// over when the image changes.
				UpdatePalette();
				UpdateScaleFactor();
				this.Invalidate();
			}
			get
			{
				return m_Image;
			}
		}
				
		
		public float Zoom
		{
			set
			{
				m_Zoom = value;
				UpdateScaleFactor();
				this.Invalidate();
			}
			get
			{
				return m_Zoom;
			}
		}
		
		//
		// Overrides
		//
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// OnPaintBackground is overridden to do nothing, so the background is drawn only when
			// there is no image.
			if (m_Image == null)
			{
				base.OnPaintBackground(e);
			}
			else
			{
				Matrix transform = new Matrix(m_Zoom, 0.0F, 0.0F, m_Zoom, 0.0F, 0.0F);
				// Translate prepends, so the offset is divided by the zoom to move by exactly
				// AutoScrollPosition device pixels; at zoom 2 an X of -100 becomes -50 image
				// units, drawn as -100.
				transform.Translate(this.AutoScrollPosition.X / m_Zoom, this.AutoScrollPosition.Y / m_Zoom);
				e.Graphics.Transform = transform;
				// The Graphics keeps a copy of the matrix, so this one is released at once.
				transform.Dispose();
				// Source and destination are both the image size in pixels, so the transform alone
				// scales the drawing.
				e.Graphics.DrawImage(m_Image,new Rectangle(0,0,m_Image.Width, m_Image.Height), 0, 0, m_Image.Width, m_Image.Height, GraphicsUnit.Pixel);
				base.OnPaint(e);
			}
		}

		private void UpdateZoomFactor()
		{
			// Turns the menu percentage into a factor, 25 giving 0.25, through the Zoom setter so
			// the scroll size and repaint follow.
			Zoom = 0.01F * m_ZoomValue;
		}

		private void BFDisplay_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				contextMenuStrip1.BringToFront();
				contextMenuStrip1.Show(this,e.Location);
			}
		}

		private void zoom5MenuItem_Click(object sender, System.EventArgs e)
		{
			m_ZoomValue = 5;
			UpdateZoomFactor();
		}

		private void zoom10MenuItem_Click(object sender, System.EventArgs e)
		{
			m_ZoomValue = 10;
			UpdateZoomFactor();
		}

		private void zoom25MenuItem_Click(object sender, System.EventArgs e)
		{
			m_ZoomValue = 25;
			UpdateZoomFactor();
		}

		private void zoom50MenuItem_Click(object sender, System.EventArgs e)
		{
			m_ZoomValue = 50;
			UpdateZoomFactor();
		}

		private void zoom100MenuItem_Click(object sender, System.EventArgs e)
		{
			m_ZoomValue = 100;
			UpdateZoomFactor();
		}

		private void zoom200MenuItem_Click(object sender, System.EventArgs e)
		{
			m_ZoomValue = 200;
			UpdateZoomFactor();
		}

		private void zoom400MenuItem_Click(object sender, System.EventArgs e)
		{
			m_ZoomValue = 400;
			UpdateZoomFactor();
		}

		private void zoom800MenuItem_Click(object sender, System.EventArgs e)
		{
			m_ZoomValue = 800;
			UpdateZoomFactor();
		}

		private void grayScaleMenuItem_Click(object sender, System.EventArgs e)
		{
			// With no image the palette is left unchanged, so a palette chosen before an image is
			// set is ignored.
			if (m_Image == null)
				return;
			m_Palette.SetGrayScalePalette();
			UpdatePalette();
			this.Invalidate();
		}

		private void invertedGrayMenuItem_Click(object sender, System.EventArgs e)
		{
			if (m_Image == null)
				return;
			m_Palette.SetInvertedGrayPalette();
			UpdatePalette();
			this.Invalidate();
		}

		private void rainbowMenuItem_Click(object sender, System.EventArgs e)
		{
			if (m_Image == null)
				return;
			m_Palette.SetRainbowPalette();
			UpdatePalette();
			this.Invalidate();
		}

		private void contoursMenuItem_Click(object sender, System.EventArgs e)
		{
			if (m_Image == null)
				return;
			m_Palette.SetContoursPalette();
			UpdatePalette();
			this.Invalidate();
		}

		private void colorBitsMenuItem_Click(object sender, System.EventArgs e)
		{
			if (m_Image == null)
				return;
			m_Palette.SetColorBitsPalette();
			UpdatePalette();
			this.Invalidate();
		}

		private void randomMenuItem_Click(object sender, System.EventArgs e)
		{
			if (m_Image == null)
				return;
			m_Palette.SetRandomPalette();
			UpdatePalette();
			this.Invalidate();
		}
	}
}
