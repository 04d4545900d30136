using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

/// <summary>
/// Starts the program through its constructor on a thread of its own, as Main does, and works its
/// window as a user would: mouse down and up on the form, clicks on the buttons, answers to its
/// dialogs.
/// </summary>
class Window : IDisposable
{
	public b4p Program;
	public CEnhancedForm Form;
	Thread thread;
	public Window(bool waitShown=true)
	{
		thread=new Thread(delegate() { new b4p(new string[0]); });
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		if(waitShown)
			WaitShown();
	}
	public static string ProgramFolder
	{
		get { return AppDomain.CurrentDomain.BaseDirectory; }
	}
	public void WaitShown()
	{
		Form=(CEnhancedForm)Poll(delegate() { return OpenForms().FirstOrDefault(f => f is CEnhancedForm && f.Visible && f.IsHandleCreated); });
		Program=Form.program;
	}
	public ArrayList Listing
	{
		get { return (ArrayList)Program.htControls["_darr"]; }
	}
	public Control Control(string name)
	{
		return (Control)Program.htControls[name];
	}
	public string Header
	{
		get { return Control("_txtlabel").Text; }
	}
	public string Field(string name)
	{
		return (string)typeof(b4p).GetField(name,BindingFlags.NonPublic|BindingFlags.Instance).GetValue(Program);
	}
	/// <summary>
	/// The colour the window shows at x, y.
	/// </summary>
	public System.Drawing.Color Pixel(int x,int y)
	{
		System.Drawing.Bitmap shown=new System.Drawing.Bitmap(Form.ClientSize.Width,Form.ClientSize.Height);
		Do(delegate() { Form.DrawToBitmap(shown,new System.Drawing.Rectangle(0,0,shown.Width,shown.Height)); });
		return shown.GetPixel(x,y);
	}
	public void Tap(int x,int y)
	{
		Swipe(x,y,x,y);
	}
	public void Swipe(int x1,int y1,int x2,int y2)
	{
		Do(SwipeAction(x1,y1,x2,y2));
	}
	public Action SwipeAction(int x1,int y1,int x2,int y2)
	{
		return delegate()
		{
			Raise(Form,"OnMouseDown",new MouseEventArgs(MouseButtons.Left,1,x1,y1,0));
			Raise(Form,"OnMouseUp",new MouseEventArgs(MouseButtons.Left,1,x2,y2,0));
		};
	}
	/// <summary>
	/// Taps cell 0 to 15 of the grid.
	/// </summary>
	public void TapCell(int cell)
	{
		Tap(new int[]{5,70,130,190}[cell%4]+25,new int[]{20,80,130,190}[cell/4]+25);
	}
	/// <summary>
	/// Taps row 1 to 8 of the open menu.
	/// </summary>
	public Action MenuRow(int row)
	{
		return SwipeAction(200,5+30*row,200,5+30*row);
	}
	public void Click(string button)
	{
		Do(ClickAction(button));
	}
	public Action ClickAction(string button)
	{
		return delegate() { Raise(Control(button),"OnClick",EventArgs.Empty); };
	}
	/// <summary>
	/// Opens a folder of this machine from the root, page by page and tap by tap, and leaves its
	/// first page shown.
	/// </summary>
	public void Open(string folder)
	{
		string path="";
		foreach(string part in folder.Split(new char[]{'/'},StringSplitOptions.RemoveEmptyEntries))
		{
			path+="\\"+part;
			int index=Listing.IndexOf(path);
			Assert.True(index>=0,path+" is not listed");
			for(int page=0;page<index/16;page++)
				Click("_bforward");
			TapCell(index%16);
			TapCell(index%16);
		}
		Assert.Equal(Path.GetFileName(folder.TrimEnd('/')),Header);
	}
	/// <summary>
	/// Runs the action on the window's thread and waits for it; a dialog left open fails the test.
	/// </summary>
	public void Do(Action action)
	{
		IAsyncResult result=Form.BeginInvoke(action);
		Assert.True(result.AsyncWaitHandle.WaitOne(10000),"the window is held by a dialog");
		Form.EndInvoke(result);
	}
	/// <summary>
	/// Runs the action, answers the dialog it shows with the button given, and returns the
	/// dialog's message.
	/// </summary>
	public string Answer(Action action,string button)
	{
		IAsyncResult result=Form.BeginInvoke(action);
		string text=AnswerDialog(button);
		Assert.True(result.AsyncWaitHandle.WaitOne(10000));
		return text;
	}
	public string AnswerDialog(string button)
	{
		Form dialog=Poll(delegate() { return OpenForms().FirstOrDefault(f => f.GetType().Name=="MessageBoxForm" && f.Visible); });
		string message=(string)dialog.GetType().GetField("msgbox_text",BindingFlags.NonPublic|BindingFlags.Instance).GetValue(dialog);
		dialog.Invoke((Action)delegate() { dialog.Controls.OfType<Button>().First(b => b.Text==button).PerformClick(); });
		Poll(delegate() { return dialog.Visible?null:dialog; });
		return message;
	}
	public bool Ended(int milliseconds)
	{
		return thread.Join(milliseconds);
	}
	public void Dispose()
	{
		foreach(Form dialog in OpenForms().Where(f => f.GetType().Name=="MessageBoxForm"))
			dialog.BeginInvoke((Action)dialog.Close);
		if(thread.IsAlive && Form!=null)
			Form.BeginInvoke((Action)delegate() { Form.Close(); });
		thread.Join(10000);
	}
	static void Raise(Control control,string method,EventArgs e)
	{
		typeof(Control).GetMethod(method,BindingFlags.NonPublic|BindingFlags.Instance).Invoke(control,new object[]{e});
	}
	static Form[] OpenForms()
	{
		try
		{
			return Application.OpenForms.Cast<Form>().ToArray();
		}
		catch(InvalidOperationException)
		{
			return new Form[0];
		}
	}
	static T Poll<T>(Func<T> found) where T : class
	{
		for(int i=0;i<200;i++)
		{
			T value=found();
			if(value!=null)
				return value;
			Thread.Sleep(50);
		}
		throw new TimeoutException();
	}
}

/// <summary>
/// A folder of this machine made for one test, removed after it.
/// </summary>
class TestFolder : IDisposable
{
	public string Path=System.IO.Path.Combine(System.IO.Path.GetTempPath(),"b4p-"+Guid.NewGuid().ToString("N").Substring(0,8));
	public TestFolder(params string[] entries)
	{
		Directory.CreateDirectory(Path);
		foreach(string entry in entries)
		{
			if(entry.EndsWith("/"))
				Directory.CreateDirectory(In(entry));
			else
				File.WriteAllText(In(entry),entry);
		}
	}
	public string In(string entry)
	{
		return System.IO.Path.Combine(Path,entry);
	}
	/// <summary>
	/// The program's name of an entry: "\tmp\b4p-x\sub" for a folder, "#\tmp\b4p-x\a.txt" for a file.
	/// </summary>
	public string Entry(string entry)
	{
		return (entry.EndsWith("/")?"":"#")+In(entry.TrimEnd('/')).Replace('/','\\');
	}
	public void Dispose()
	{
		if(Directory.Exists(Path))
			Directory.Delete(Path,true);
	}
}
