// Stand-in for the BASIC compiler's runtime (namespace Dbasic), which cannot be had. Written from how
// src/b4p.cs calls it: the object table and event hook-up by sub name, bitmaps, folder and file
// search in the program's backslash form, shell start, and the stream and comparer types.
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Dbasic
{
	public interface IStream
	{
		void Close();
	}
	public class CStreamReader : StreamReader, IStream
	{
		public CStreamReader(string path,Encoding encoding) : base(path,encoding)
		{
		}
	}
	public class CCompareNumbers
	{
	}
	public class CEnhancedObject
	{
		public Hashtable htShemotAzamim=new Hashtable();
		b4p program;
		public CEnhancedObject(b4p program)
		{
			this.program=program;
		}
		/// <summary>
		/// "Form1" gives htControls["_form1"]: the names the BASIC source uses are stored with a
		/// leading "_", in lower case.
		/// </summary>
		public object GetControlStringOrRef(string name)
		{
			return program.htControls["_"+name.ToLower()];
		}
		/// <summary>
		/// Hooks a control's event to the sub of that name in htSubs. Mouse events hand the sub
		/// the x and y of the pointer, other events call it with no arguments.
		/// </summary>
		public void AddRunTimeEvent(object control,string name,string eventName,string subName)
		{
			EventInfo info=control.GetType().GetEvent(eventName);
			if(info.EventHandlerType==typeof(MouseEventHandler))
				info.AddEventHandler(control,new MouseEventHandler(delegate(object s,MouseEventArgs e)
				{
					((b4p.del2)program.htSubs[subName])(e.X.ToString(),e.Y.ToString());
				}));
			else
				info.AddEventHandler(control,new EventHandler(delegate(object s,EventArgs e)
				{
					((b4p.del0)program.htSubs[subName])();
				}));
		}
		/// <summary>
		/// Hooks each event to name + "_" + the event in lower case, where htSubs holds such a sub.
		/// </summary>
		internal void AddEvents(Control control,string name,params string[] eventNames)
		{
			foreach(string eventName in eventNames)
			{
				if(program.htSubs.Contains(name+"_"+eventName.ToLower()))
					AddRunTimeEvent(control,name,eventName,name+"_"+eventName.ToLower());
			}
		}
	}
	public class Other
	{
		b4p program;
		public Other(b4p program)
		{
			this.program=program;
		}
		public Image GetBitmapFromString(string path)
		{
			return new Bitmap(MachinePath(path));
		}
		public Image GetBitmapFromString(object image)
		{
			return (Image)image;
		}
		public int DirSearch(string listName,string path,string pattern)
		{
			return AddFound(listName,path,Directory.GetDirectories(MachinePath(path),pattern));
		}
		public int FileSearch(string listName,string path,string pattern)
		{
			return AddFound(listName,path,Directory.GetFiles(MachinePath(path),pattern));
		}
		public void Shell(string file,string args)
		{
			Process.Start(new ProcessStartInfo(MachinePath(file),args){UseShellExecute=true});
		}
		/// <summary>
		/// Appends the found entries, sorted by name, to the ArrayList htControls[listName] as
		/// path + "\" + name, so "\" gives "\tmp" and "LinkFolder\" gives "LinkFolder\x.lnk".
		/// </summary>
		int AddFound(string listName,string path,string[] found)
		{
			Array.Sort(found,StringComparer.OrdinalIgnoreCase);
			ArrayList list=(ArrayList)program.htControls[listName];
			foreach(string entry in found)
				list.Add(path.TrimEnd('\\')+"\\"+Path.GetFileName(entry));
			return found.Length;
		}
		/// <summary>
		/// The program's "\" is the machine's root, and a relative path is the program folder's.
		/// </summary>
		string MachinePath(string path)
		{
			return Path.Combine(program.b4pdir,path.Replace('\\',Path.DirectorySeparatorChar));
		}
	}
}
