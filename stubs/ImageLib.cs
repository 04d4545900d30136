// Stand-in for the ImageLib library, which cannot be had. Written from how src/b4p.cs calls it:
// rectangles for hit tests, a brush, and a drawer onto a form's back or fore layer.
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace ImageLib
{
	public class Rectangle
	{
		public System.Drawing.Rectangle Value;
		public Rectangle(int x,int y,int width,int height)
		{
			Value=new System.Drawing.Rectangle(x,y,width,height);
		}
		public int X
		{
			set
			{
				Value.X=value;
			}
		}
		public int Y
		{
			set
			{
				Value.Y=value;
			}
		}
		public bool IntersectsWith(System.Drawing.Rectangle rect)
		{
			return Value.IntersectsWith(rect);
		}
	}
	public class Brush
	{
		public System.Drawing.Brush Value;
		public Brush(Color color)
		{
			Value=new SolidBrush(color);
		}
	}
	public class Pen
	{
	}
	public class Drawer
	{
		CEnhancedForm form;
		Graphics layer;
		public Drawer(Form form,bool foreLayer)
		{
			this.form=(CEnhancedForm)form;
			layer=foreLayer?this.form.foreGraphics:this.form.graphics;
		}
		/// <summary>
		/// Draws the source part of the image into dest. When transparent, the image's pixels of
		/// the form's transparent colour are left out.
		/// </summary>
		public void DrawImage1(Image image,System.Drawing.Rectangle source,System.Drawing.Rectangle dest,bool transparent)
		{
			ImageAttributes attributes=new ImageAttributes();
			if(transparent)
				attributes.SetColorKey(form.program.transColor,form.program.transColor);
			layer.DrawImage(image,dest,source.X,source.Y,source.Width,source.Height,GraphicsUnit.Pixel,attributes);
			form.Invalidate(true);
		}
		public void DrawString1(string text,float size,System.Drawing.Brush brush,float x,float y)
		{
			layer.DrawString(text,new Font(form.Font.FontFamily,size),brush,x,y);
			form.Invalidate(true);
		}
	}
}
