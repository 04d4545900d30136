// Stand-in for the BASIC compiler's runtime controls (namespace Dbasic.EnhancedControls), which
// cannot be had. Written from how src/b4p.cs calls them: a 240 x 320 form with a back layer and a
// fore layer to draw on, and an image button; both hook their events to the subs in b4p.htSubs.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	public interface IEnhancedControl
	{
		void AddRunTimeEvent(string eventName,string subName);
	}
	public class CEnhancedForm : Form
	{
		public b4p program;
		public string name="";
		/// <summary>
		/// Draws on the back layer, which holds the background image.
		/// </summary>
		public Graphics graphics;
		/// <summary>
		/// Draws on the fore layer. Its pixels of b4p.transColor let the back layer show through.
		/// </summary>
		public Graphics foreGraphics;
		Bitmap backLayer=new Bitmap(240,320);
		Bitmap foreLayer;
		public CEnhancedForm(b4p program)
		{
			this.program=program;
			ClientSize=new Size(240,320);
			graphics=Graphics.FromImage(backLayer);
		}
		public Image MyBitmap
		{
			set
			{
				graphics.DrawImage(value,0,0,240,320);
				Invalidate(true);
			}
		}
		public bool ForeLayer
		{
			set
			{
				if(!value || foreLayer!=null)
					return;
				foreLayer=new Bitmap(240,320);
				foreGraphics=Graphics.FromImage(foreLayer);
				foreGraphics.TextRenderingHint=TextRenderingHint.SingleBitPerPixelGridFit;
				foreGraphics.Clear(program.transColor);
			}
		}
		public void line(Graphics g,int x1,int y1,int x2,int y2,Color color,bool box,bool fill)
		{
			if(box && fill)
				g.FillRectangle(new SolidBrush(color),System.Drawing.Rectangle.FromLTRB(x1,y1,x2,y2));
			else if(box)
				g.DrawRectangle(new Pen(color),System.Drawing.Rectangle.FromLTRB(x1,y1,x2,y2));
			else
				g.DrawLine(new Pen(color),x1,y1,x2,y2);
			Invalidate(true);
		}
		public void drawImage(Graphics g,Image image,int x1,int y1,int x2,int y2)
		{
			g.DrawImage(image,System.Drawing.Rectangle.FromLTRB(x1,y1,x2,y2));
			Invalidate(true);
		}
		public void drawString(Graphics g,string text,double size,int x1,int y1,int x2,int y2,Color color)
		{
			g.DrawString(text,new Font(Font.FontFamily,(float)size),new SolidBrush(color),RectangleF.FromLTRB(x1,y1,x2,y2));
			Invalidate(true);
		}
		public void show()
		{
			if(program.mainForm==null)
				program.mainForm=this;
			program.shownForm=this;
			Show();
		}
		public void AddEvents()
		{
			program.CEnhancedObject.AddEvents(this,name,"MouseDown","MouseUp","Click");
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			PaintLayers(e.Graphics,0,0);
			base.OnPaint(e);
		}
		/// <summary>
		/// Paints the back layer, then the fore layer without its transparent colour, with the
		/// form's top left at x, y.
		/// </summary>
		internal void PaintLayers(Graphics g,int x,int y)
		{
			g.DrawImage(backLayer,x,y);
			if(foreLayer==null)
				return;
			ImageAttributes attributes=new ImageAttributes();
			attributes.SetColorKey(program.transColor,program.transColor);
			g.DrawImage(foreLayer,new System.Drawing.Rectangle(x,y,240,320),0,0,240,320,GraphicsUnit.Pixel,attributes);
		}
	}
	public class CEnhancedImageButton : Control
	{
		public string name="";
		/// <summary>
		/// The image is drawn centred, as "cCenterImage", the one mode b4p.cs sets.
		/// </summary>
		public string imageMode="";
		/// <summary>
		/// When true, the form's layers show behind the image and text instead of BackColor.
		/// </summary>
		public bool Transparent;
		b4p program;
		Image image;
		public CEnhancedImageButton(b4p program)
		{
			this.program=program;
		}
		public Image MyBitmap
		{
			set
			{
				image=value;
				Invalidate();
			}
		}
		public void AddEvents()
		{
			program.CEnhancedObject.AddEvents(this,name,"Click");
		}
		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged(e);
		}
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if(Transparent && Parent is CEnhancedForm)
				((CEnhancedForm)Parent).PaintLayers(e.Graphics,-Left,-Top);
			else
				base.OnPaintBackground(e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			if(image!=null)
				e.Graphics.DrawImage(image,(Width-image.Width)/2,(Height-image.Height)/2,image.Width,image.Height);
			e.Graphics.DrawString(Text,Font,new SolidBrush(ForeColor),ClientRectangle);
			base.OnPaint(e);
		}
	}
}
