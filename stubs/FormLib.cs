// Stand-in for the FormLib library, which cannot be had. Written from how src/b4p.cs calls it:
// full-screen mode for a form and the font style of a control.
using System.Drawing;
using System.Windows.Forms;
using Dbasic;

namespace FormLib
{
	public class FormLib
	{
		Form form;
		public FormLib(Form form,b4p program)
		{
			this.form=form;
		}
		public void FullScreen(bool full)
		{
			form.FormBorderStyle=full?FormBorderStyle.None:FormBorderStyle.Sizable;
			form.WindowState=full?FormWindowState.Maximized:FormWindowState.Normal;
		}
		public void SetFontStyle(object control,bool bold,bool italic,bool underline,bool strikeout)
		{
			Control c=(Control)control;
			FontStyle style=FontStyle.Regular;
			if(bold)
				style|=FontStyle.Bold;
			if(italic)
				style|=FontStyle.Italic;
			if(underline)
				style|=FontStyle.Underline;
			if(strikeout)
				style|=FontStyle.Strikeout;
			c.Font=new Font(c.Font,style);
		}
	}
}
