/*
 * Browses folders as a paged grid of sixteen icons painted onto one form, and opens, copies,
 * pastes and deletes files and folders from a menu that is also painted on the form. Startup runs
 * the constructor, then initialize (which registers each sub by name in htSubs and builds the
 * controls), then _globals and _app_start, which reads config.ini, loads skin images, lists the
 * root folder and starts the message loop. _hist is a stack of folder paths whose top is the
 * current folder. _getfd fills _darr with that folder's subfolders followed by its files marked
 * with a leading "#", and _blimg draws the sixteen entries starting at var_pointer. Mouse-up is
 * read as a swipe or a tap relative to the last mouse-down: taps go through _cn to _folderclick,
 * or to _cactive while the menu is open, and each underscore-named sub catches its own exceptions,
 * reports them through ShowError and returns an empty string.
 */
using System;
using FormLib;
using ImageLib;
using System.Reflection;
using System.IO;
using Dbasic;
using Dbasic.EnhancedControls;
using System.Drawing;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;
using System.Threading;

namespace Dbasic
{
	public class b4p
	{
		/// <summary>
		/// The single form of the program; icons, their names and the cleared areas are painted
		/// onto its foreGraphics layer, while the image buttons are added to its Controls in
		/// initialize.
		/// </summary>
		CEnhancedForm _form1=null;
		CEnhancedImageButton _mup=null;
		CEnhancedImageButton _menu=null;
		CEnhancedImageButton _back=null;
		/// <summary>
		/// Image list filled by _iconinit, where the position of each image is its meaning: 0 is
		/// the folder icon, 1 to 8 and 15 are the file icons whose numbers _rfileext returns, 9 is
		/// the menu row background and 10 the left arrow drawn by _controlline.
		/// </summary>
		ArrayList _buttons=null;
		CEnhancedImageButton _bforward=null;
		CEnhancedImageButton _txtlabel=null;
		/// <summary>
		/// Entries of the current folder as path strings: subfolders first, then files with a "#"
		/// prefix, which is the only mark every caller uses to tell a file from a folder.
		/// </summary>
		ArrayList _darr=null;
		ArrayList _res=null;
		/// <summary>
		/// Scratch list that FileSearch fills; _getfd copies its items into _darr with the "#"
		/// prefix and leaves them here until the next listing clears it.
		/// </summary>
		ArrayList _farr=null;
		ImageLib.Rectangle _rectdest=null;
		/// <summary>
		/// Stack of folder paths, each ending in a backslash; the last item is the folder on
		/// screen, and the root entry at the bottom stays because every sub that pops first
		/// compares the top with var_root.
		/// </summary>
		ArrayList _hist=null;
		CEnhancedImageButton _aboutb=null;
		FormLib.FormLib _fm1=null;
		/// <summary>
		/// Rebuilt before every hit test in _cn and _cactive and as the source area in _mpanelinit;
		/// each rebuild replaces its "_rect" entry in htControls.
		/// </summary>
		ImageLib.Rectangle _rect=null;
		ImageLib.Pen _pen=null;
		FilesEx.FilesEx _flxobj=null;
		FilesEx.FilesEx _fxobj=null;
		ImageLib.Brush _brush=null;
		Drawer _draw=null;
		/// <summary>
		/// A 1x1 rectangle that _cn moves to the tapped point, so a tap counts for a slot when this
		/// rectangle intersects the slot's rectangle.
		/// </summary>
		ImageLib.Rectangle _mouserect=null;
		/// <summary>
		/// The same kind of 1x1 rectangle, used by _cactive for taps while the menu is open.
		/// </summary>
		ImageLib.Rectangle _cactrect=null;
		/// <summary>
		/// Copy buffer: the _darr entry picked with the menu's copy row, read again by the paste
		/// row; a file keeps its "#" prefix here.
		/// </summary>
		string var_currpath="";
		string var_clicks="";
		string var_config="";
		/// <summary>
		/// Index into _darr (not into the page) of the last tapped slot, held as text; delete, copy
		/// and the name panel all act on this entry.
		/// </summary>
		string var_counter="";
		string var_mfsize="";
		string var_patt="";
		/// <summary>
		/// Sixteen "0"/"1" flags, one per grid slot; "1" marks the slot tapped once, so the next
		/// tap on the same slot opens the entry instead of selecting it.
		/// </summary>
		object var_folderfocused=null;
		string var_fpointer="";
		/// <summary>
		/// Page size as text, "16"; paging moves var_pointer by this amount and it matches the
		/// sixteen slots _blimg draws.
		/// </summary>
		string var_numbuttons="";
		string var_selection="";
		string var_root="";
		/// <summary>
		/// Index in _darr of the entry drawn in the top-left slot; paging and folder changes only
		/// set it to "0" or move it by var_numbuttons, so it stays a multiple of the page size.
		/// </summary>
		string var_pointer="";
		/// <summary>
		/// "1" while the quick-launch folder is shown; it switches the label of the menu's first
		/// row and is reset when that row is used.
		/// </summary>
		string var_lr="";
		/// <summary>
		/// Split buffer shared by _fullname and _objname; each call overwrites it before reading
		/// it.
		/// </summary>
		object var_hpath=null;
		object var_tcolor=null;
		string var_mempath="";
		object var_labelcolors=null;
		object var_maincolors=null;
		object var_menucolors=null;
		string var_slash="";
		string var_yy="";
		/// <summary>
		/// Up to fifty lines of the configuration file, with the end marker stored after the last
		/// line read.
		/// </summary>
		object var_cr=null;
		object var_temp=null;
		/// <summary>
		/// Top y of the menu; its rows lie every 30 pixels below this value, both when drawn and
		/// when hit-tested.
		/// </summary>
		string var_mpoffset="";
		string var_fselector="";
		/// <summary>
		/// "1" while the menu is drawn, which makes _form1_mouseup hand every mouse-up to _cactive
		/// instead of reading gestures.
		/// </summary>
		string var_menuactive="";
		/// <summary>
		/// Largest number of name characters shown under an icon before _objname shortens the name.
		/// </summary>
		string var_lennm="";
		/// <summary>
		/// With var_yy, the mouse-down point saved by _form1_mousedown; _form1_mouseup measures
		/// swipes from it and uses its x for taps.
		/// </summary>
		string var_xx="";
		string[] var_args;
        /// <summary>
        /// The whole program, including the message loop, runs inside the constructor, so Main only
        /// creates the object.
        /// </summary>
        [MTAThread]
		static void Main(string[] args)
		{
			new b4p(args);
		}
		////////////////////////////////
		public b4p(string[] args)
		{
			// Failures before the subs' own handlers exist, such as in initialize, land in the
			// catch below and end the program after one message box.
			try
			{
				this.var_args=args;
				this.CEnhancedObject=new CEnhancedObject(this);
				this.Other=new Other(this);
				dateFormat="MM/dd/yyyy";
				timeFormat="HH:mm";
				// Records the thread that builds the controls and later runs the message loop.
				tdRunning=Thread.CurrentThread;
				// CodeBase is a URI-like string. Removing "file:" and any backslash after it leaves a
				// plain directory path: "file:\C:\dir" on Windows, "file:/dir" under Mono.
				b4pdir=Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
				// cPPC stays "true" unless the CodeBase starts with "file:" on a platform other
				// than WinCE; _app_start passes it to FullScreen.
				cPPC="true";
				if(b4pdir.StartsWith("file:"))
				{
					b4pdir=b4pdir.Remove(0,5).TrimStart('\\');
					if(Environment.OSVersion.Platform!=PlatformID.WinCE)
						cPPC="false";
				}
				// initialize must come first because it creates the controls and lists the later
				// steps use; _globals must precede _app_start because _init writes into
				// var_folderfocused and var_cr, which are null until _globals creates them.
				initialize();
				this._globals();

				this._app_start();
				// The loop only starts if shownForm was set while _app_start ran; otherwise the
				// constructor returns and the program ends.
				if(shownForm!=null)
					Application.Run(shownForm);
			}
			catch(Exception e)
			{
				MessageBox.Show("Error loading program.\n"+e.Message,"Basic4ppc",MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
			}
		}
		private string _globals() // Переменные
		{
			try
			{
				// One flag per grid slot, matching the sixteen slots of var_numbuttons.
				var_folderfocused=new string[16];
				// The root path is the first _hist entry and the stop point for every go-up
				// action, which compares the top of _hist with this text.
				var_root="\\";
				var_patt="*";
				var_pointer="0";
				var_fpointer="0";
				var_selection="1";
				var_hpath=new string[0];
				var_clicks="0";
				var_currpath="";
				var_mempath="";
				var_numbuttons="16";
				var_lennm="8";
				var_mfsize="0";
				var_mpoffset="20";
				var_lr="0";
				var_xx="0";
				var_yy="0";
				var_counter="0";
				var_fselector="";
				var_tcolor=new string[3];
				var_labelcolors=new string[3];
				var_maincolors=new string[3];
				var_menucolors=new string[3];
				// Fifty slots for configuration lines; because _init also stores the end marker,
				// at most 49 content lines fit.
				var_cr=new string[50];
				var_temp=new string[0];
				var_config="config.ini";
				var_menuactive="0";
				var_slash="false";

				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_globals");
				return "";
			}
		}
		public bool CompareEqual(string rSide,string lSide)
		{
			// An empty string and "0" count as equal, so an unset value reads as zero; for example
			// CompareEqual("", "0") is true, while "0.0" and "0" fall through to plain string
			// equality and differ.
			if((lSide=="" && rSide=="0") || (lSide=="0" && rSide==""))
				return true;
			return lSide==rSide;
		}
		public bool ShowError(Exception ex,string subName)
		{
			// The cursor is reset first because _getfd sets the wait cursor and an exception there
			// skips its own reset.
			Cursor.Current=Cursors.Default;
			// Once quitting has started, later errors show no dialog and simply report that the
			// program is quitting.
			if(quitFlag)
				return true;
			ArrayList stoppedTimers=new ArrayList();
			// Running timers are stopped while the modal dialog is open, and only the ones that
			// were enabled are started again after Continue.
			foreach(DictionaryEntry dicEn in htControls)
			{
				object tmp=dicEn.Value;
				if(tmp is System.Windows.Forms.Timer && ((System.Windows.Forms.Timer)tmp).Enabled)
				{
					((System.Windows.Forms.Timer)tmp).Enabled=false;
					stoppedTimers.Add(tmp);
				}
			}
			// Answering No sets quitFlag, closes mainForm and returns true; answering Yes returns
			// false, and the subs' catch blocks return an empty string in both cases.
			if(MessageBox.Show("An error occurred on sub "+subName+".\r\n\r\n"+ex.Message+"\r\nContinue?","Basic4ppc",MessageBoxButtons.YesNo,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1)==DialogResult.No)
			{
				quitFlag=true;
				if(mainForm!=null)
					mainForm.Close();
				return true;
			}
			foreach(System.Windows.Forms.Timer timer in stoppedTimers)
				timer.Enabled=true;
			return false;
		}
		public void CloseProgram()
		{
			// quitFlag is set first, so any ShowError raised during teardown returns at once
			// without a dialog.
			quitFlag=true;
			shownForm=null;
			if(CEnhancedObject.htShemotAzamim!=null)
				CEnhancedObject.htShemotAzamim.Clear();
			// Open streams are closed and the stream table emptied before the controls are
			// handled.
			foreach(DictionaryEntry o1 in htStreams)
				((IStream)o1.Value).Close();
			htStreams.Clear();
			foreach(DictionaryEntry dicEn in htControls)
			{
				object tmp=dicEn.Value;
				// Forms other than mainForm are closed, timers stopped, and then every IDisposable
				// entry disposed; errors while disposing are swallowed so one failing object does
				// not stop the rest.
				if(tmp is CEnhancedForm && tmp!=mainForm)
					((CEnhancedForm)tmp).Close();
				else if(tmp is System.Windows.Forms.Timer)
					((System.Windows.Forms.Timer)tmp).Enabled=false;
				try
				{
					if(tmp!=null && tmp is System.IDisposable)
						((System.IDisposable)tmp).Dispose();
				}
				catch
				{
				}
			}
			htControls.Clear();
			GC.Collect();
			Cursor.Current=Cursors.Default;
		}
		private void AddRuntimeEvent(string name, string eventName, string subName)
		{
			// Controls implementing IEnhancedControl register the event themselves; any other
			// object goes through CEnhancedObject together with its name.
			if(htControls[name]is IEnhancedControl)
				((IEnhancedControl)htControls[name]).AddRunTimeEvent(eventName,subName);
			else
				CEnhancedObject.AddRunTimeEvent(htControls[name],name,eventName,subName);
		}
		private string _btback() // Перелистывание иконок назад
		{
			try
			{
				// Only moves back when a previous page exists: pointer 32 becomes 16, 16 becomes
				// 0, and 0 stays 0 because it is below the page size.
				if(CDbl(var_pointer)>= CDbl(var_numbuttons) && CDbl(var_pointer)>=0)
				{
					var_pointer=CStr(CDbl(var_pointer)-CDbl(var_numbuttons));
				}
				// The page is redrawn even when the pointer did not change, and the focus flags
				// are cleared so a selection on the old page does not carry over to the same slot
				// number.
				_blimg(var_pointer);
				_focusclear();
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_btback");
				return "";
			}
		}
		private string _cn(string var_x,string var_y) // Определение иконки под точкой клика
		{
			try
			{
				// The tap point becomes the position of the 1x1 test rectangle.
				_mouserect.X=CInt(CDbl(var_x));
				_mouserect.Y=CInt(CDbl(var_y));
				// Sixteen 50x50 slot rectangles are tested in turn: columns at x 5, 70, 130, 190
				// and rows at y 20, 80, 130, 190, with slot number row times four plus column. A
				// tap at (75, 85) lies in column x 70 and row y 80, so _folderclick("5") runs; a
				// tap in a gap between rectangles matches none. The intersection result is
				// compared as the text "true".
				htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("5")),CInt((CDbl("20"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("0");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("70")),CInt((CDbl("20"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("1");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("130")),CInt((CDbl("20"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("2");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("190")),CInt((CDbl("20"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("3");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("5")),CInt((CDbl("80"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("4");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("70")),CInt((CDbl("80"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("5");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("130")),CInt((CDbl("80"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("6");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("190")),CInt((CDbl("80"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("7");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("5")),CInt((CDbl("130"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("8");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("70")),CInt((CDbl("130"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("9");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("130")),CInt((CDbl("130"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("10");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("190")),CInt((CDbl("130"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("11");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("5")),CInt((CDbl("190"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("12");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("70")),CInt((CDbl("190"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("13");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("130")),CInt((CDbl("190"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("14");
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("190")),CInt((CDbl("190"))),CInt(CDbl("50")),CInt(CDbl("50"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_mouserect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_folderclick("15");
				}
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_cn");
				return "";
			}
		}
		private string _rfileext(string var_e) // возвращает иконку для расширения файла
		{
			try
			{
				string var_icon="";
				string var_sw="";
				bool exitSwitch=false;
				// The input is lower-cased, so the "Default" that _extention returns matches
				// "default" below.
				var_sw=var_e.ToLower(CultureInfo.InvariantCulture) ;
				// The loop runs once for any non-empty value; an empty value is changed to "0" and
				// tested again, which matches nothing, so unknown or empty input returns an empty
				// icon number.
				while(true)
				{
					if(var_sw=="default")
					{
						// The returned numbers index _buttons as filled by _iconinit: "1" is the
						// default file image, "2" to "8" the doc, exe, htm, jpg, mp3, txt and xls
						// images, and "15" the lnk image.
						var_icon="1";
						exitSwitch=true;
					}
					else
					if(var_sw=="doc"){
						var_icon="2";
						exitSwitch=true;
					}
					else
					if(var_sw=="exe"){
						var_icon="3";
						exitSwitch=true;
					}
					else
					if(var_sw=="htm"){
						var_icon="4";
						exitSwitch=true;
					}
					else
					if(var_sw=="jpg"){
						var_icon="5";
						exitSwitch=true;
					}
					else
					if(var_sw=="mp3"){
						var_icon="6";
						exitSwitch=true;
					}
					else
					if(var_sw=="txt"){
						var_icon="7";
						exitSwitch=true;
					}
					else
					if(var_sw=="xls"){
						var_icon="8";
						exitSwitch=true;
					}
					else
					if(var_sw=="lnk"){
						var_icon="15";
						exitSwitch=true;
					}
					if(exitSwitch||var_sw!="")
						break;
					var_sw="0";
				}
				return var_icon;
			}
			catch(Exception e)
			{
				ShowError(e,"_rfileext");
				return "";
			}
		}
		private string _form1_mousedown(string var_x,string var_y) // Координаты клика
		{
			try
			{
				// Saved as text for _form1_mouseup, which compares the release point with these
				// values.
				var_xx=var_x;
				var_yy=var_y;
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_form1_mousedown");
				return "";
			}
		}
		private string _app_start() // Старт программы
		{
			try
			{
				// The about panel is built visible in initialize and hidden here until the menu or
				// the name button shows it.
				_aboutb.Visible=bool.Parse("false".ToLower(CultureInfo.InvariantCulture));
				// _init runs here and again further down; the second run can open the
				// configuration file again because the first closes it and removes "c1" from
				// htStreams.
				this._init();
				// White becomes transColor, the color _constructor, _destructor and _mpaneldestroy
				// paint over areas of the fore layer with.
				transColor=Color.FromArgb(255,255,255);
				foreBrush.Color=transColor;
				_form1.ForeLayer=bool.Parse("true".ToLower(CultureInfo.InvariantCulture));
				// Each helper object replaces any earlier entry of the same name in htControls and
				// is recorded once in the object-to-name table.
				htControls.Remove("_fxobj"); _fxobj=new FilesEx.FilesEx();
				htControls.Add("_fxobj",_fxobj);
				if(!CEnhancedObject.htShemotAzamim.Contains(_fxobj))CEnhancedObject.htShemotAzamim.Add(_fxobj,"_fxobj");
				_txtlabel.Visible=bool.Parse("true".ToLower(CultureInfo.InvariantCulture));
				htControls.Remove("_flxobj"); _flxobj=new FilesEx.FilesEx();
				htControls.Add("_flxobj",_flxobj);
				if(!CEnhancedObject.htShemotAzamim.Contains(_flxobj))CEnhancedObject.htShemotAzamim.Add(_flxobj,"_flxobj");
				// FormLib wraps Form1, and FullScreen receives cPPC as a boolean.
				htControls.Remove("_fm1"); _fm1=new FormLib.FormLib((Form)CEnhancedObject.GetControlStringOrRef("Form1"),this);
				htControls.Add("_fm1",_fm1);
				if(!CEnhancedObject.htShemotAzamim.Contains(_fm1))CEnhancedObject.htShemotAzamim.Add(_fm1,"_fm1");
				_fm1.FullScreen((bool.Parse(cPPC.ToLower(CultureInfo.InvariantCulture))));
				// The header font style is set with the first flag true and the other three false.
				_fm1.SetFontStyle(CEnhancedObject.GetControlStringOrRef("TxtLabel"), (bool.Parse("true".ToLower(CultureInfo.InvariantCulture))), (bool.Parse("false".ToLower(CultureInfo.InvariantCulture))), (bool.Parse("false".ToLower(CultureInfo.InvariantCulture))), (bool.Parse("false".ToLower(CultureInfo.InvariantCulture))));
				// Both tap rectangles start as 1x1 at the origin and are only moved, never
				// resized.
				htControls.Remove("_mouserect"); _mouserect=new ImageLib.Rectangle(CInt(CDbl("0")),CInt((CDbl("0"))),CInt(CDbl("1")),CInt(CDbl("1"))); htControls.Add("_mouserect",_mouserect);if(!CEnhancedObject.htShemotAzamim.Contains(_mouserect))CEnhancedObject.htShemotAzamim.Add(_mouserect,"_mouserect");
				htControls.Remove("_cactrect"); _cactrect=new ImageLib.Rectangle(CInt(CDbl("0")),CInt((CDbl("0"))),CInt(CDbl("1")),CInt(CDbl("1"))); htControls.Add("_cactrect",_cactrect);if(!CEnhancedObject.htShemotAzamim.Contains(_cactrect))CEnhancedObject.htShemotAzamim.Add(_cactrect,"_cactrect");
				_init();
				_iconinit();
				// The root is pushed before _getfd because _getfd reads the top of _hist; with an
				// empty stack its index would be -1.
				_hist.Add(var_root);
				// Flag "0" lists the current folder without pushing anything.
				_getfd("0","0");
				// The first page is drawn, then the control row, and only then is the form shown.
				_blimg("0");
				_controlline();
				_form1.show();
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_app_start");
				return "";
			}
		}
		private string _menu_click() // Запуск меню выбора
		{
			try
			{
				_mpanelinit();
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_menu_click");
				return "";
			}
		}
		private string _longpath(string var_path) // Разбить длинный путь на строки
		{
			try
			{
				string var_folder="";
				string var_ipath="";
				string var_if="";
				if(var_path.Length>=10)
				{
					// Paths under ten characters are returned unchanged; longer ones are split on
					// backslashes into the shared var_temp field.
					var_temp=var_path.Split("\\".ToCharArray());
				}
				else
				{
					return var_path;
				}
				// The first piece starts the result and every later piece goes on its own line:
				// "\\Windows\\Start Menu" splits into "", "Windows", "Start Menu" and becomes a
				// leading line break followed by "Windows", a line break, and "Start Menu".
				var_ipath=((string[])var_temp)[0];
				var_path=var_ipath;
				var_if="1";
				for(double k=CDbl(((Array)var_temp).GetLength(0)-1),n=CDbl(var_if);n<=k;n=n+1,var_if=CStr(n))
				{
					var_folder=((string[])var_temp)[CInt(CDbl(var_if))];
					
					var_path=var_path+"\r\n"+var_folder;
				}
				return var_path;
			}
			catch(Exception e)
			{
				ShowError(e,"_longpath");
				return "";
			}
		}
		private string _cactive(string var_x,string var_y) // Обработка нажатия в панели меню
		{
			try
			{
				// The tap point becomes the position of the 1x1 menu test rectangle.
				_cactrect.X=CInt(CDbl(var_x));
				_cactrect.Y=CInt(CDbl(var_y));
				string var_mbox="";
				// Each menu row is 30 high at x 120, starting at var_mpoffset, in the order
				// _mpanelinit labels them: up or explorer, quick launch, delete, copy, paste,
				// about, close, exit. With offset 20, a tap at y 115 falls in row 110 to 140,
				// which is copy.
				htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("120")),CInt((CDbl(var_mpoffset))),CInt(CDbl("240")),CInt(CDbl("30"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_cactrect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				// Leaving quick-launch mode resets var_lr before going up, so the next menu labels
				// its first row as going up again.
				if(CompareEqual(var_lr,"1")){
					var_lr="0";
					}
				_folderup();
				_mpaneldestroy();
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("120")),CInt((CDbl(var_mpoffset)+CDbl("30"))),CInt(CDbl("240")),CInt(CDbl("30"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_cactrect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				// _launcher pushes and lists the quick-launch folder but draws nothing itself; the
				// _mpaneldestroy call right after redraws the page through _blimg.
				_launcher();
				_mpaneldestroy();
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("120")),CInt((CDbl(var_mpoffset)+CDbl("60"))),CInt(CDbl("240")),CInt(CDbl("30"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_cactrect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				// Both prompts show the entry with its first character removed; for a file that
				// removes the "#".
				if(_darr[CInt(CDbl(var_counter))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
					var_mbox=CStr((int)MessageBox.Show("Удалить папку\r\n"+_darr[CInt(CDbl(var_counter))].ToString().Remove(0,1)+"?","",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1));
					}
				if(_darr[CInt(CDbl(var_counter))].ToString()[0].ToString(CultureInfo.InvariantCulture)=="#"){
					var_mbox=CStr((int)MessageBox.Show("Удалить файл\r\n"+_darr[CInt(CDbl(var_counter))].ToString().Remove(0,1)+"?","",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1));
					}
				// Any other answer than Yes leaves the menu open and returns.
				if(CompareEqual(var_mbox,CStr((int)DialogResult.Yes))){
					_del();
					_mpaneldestroy();
					}
				else
				{
				return "";
				}
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("120")),CInt((CDbl(var_mpoffset)+CDbl("90"))),CInt(CDbl("240")),CInt(CDbl("30"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_cactrect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				// Copy stores the whole entry, "#" included, and resets var_counter; nothing is
				// written to disk until paste.
				var_currpath=_darr[CInt(CDbl(var_counter))].ToString();
				var_counter="0";
				_mpaneldestroy();
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("120")),CInt((CDbl(var_mpoffset)+CDbl("120"))),CInt(CDbl("240")),CInt(CDbl("30"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_cactrect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				if(var_currpath[0].ToString(CultureInfo.InvariantCulture)!="#"){
					// Pasting a folder creates a folder named after the last part of the source
					// inside the current folder, then copies the source tree into it with _fxobj.
					// Path.Combine returns a rooted second path unchanged, so only a relative
					// target ends up under the program folder.
					Directory.CreateDirectory(Path.Combine(b4pdir,(_hist[CInt(_hist.Count-1)].ToString()+_fullname(var_currpath.Remove(0,1)))));
					_fxobj.DirectoryCopy(var_currpath,(_hist[CInt(_hist.Count-1)].ToString()+_fullname(var_currpath)+"\\"));
					_mpaneldestroy();
					}
				if(var_currpath[0].ToString(CultureInfo.InvariantCulture)=="#"){
					// Pasting a file drops the "#" from the source and targets the current folder
					// plus the file name, overwriting an existing file: source "#\\a\\b.txt" with
					// current folder "\\c\\" gives target "\\c\\b.txt".
					File.Copy(Path.Combine(b4pdir,var_currpath.Remove(0,1)),Path.Combine(b4pdir,(_hist[CInt(_hist.Count-1)].ToString()+_fullname(var_currpath.Remove(0,1)))),true);
					}
				// After either paste the folder is listed again and redrawn at the current
				// pointer, then the menu is removed.
				_getfd("0","0");
				_blimg(var_pointer);
				_mpaneldestroy();
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("120")),CInt((CDbl(var_mpoffset)+CDbl("150"))),CInt(CDbl("240")),CInt(CDbl("30"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_cactrect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				// The about panel is raised above the painted icons before its text is set.
				_aboutb.BringToFront();
				_aboutb.Visible=bool.Parse("true".ToLower(CultureInfo.InvariantCulture));
				_aboutb.Text="PPCCommander v1.0_Beta\r\nby John Smith\r\njohn.smith@mail.example\r\nFreeware";
				_mpaneldestroy();
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("120")),CInt((CDbl(var_mpoffset)+CDbl("180"))),CInt(CDbl("240")),CInt(CDbl("30"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_cactrect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_mpaneldestroy();
				}
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("120")),CInt((CDbl(var_mpoffset)+CDbl("210"))),CInt(CDbl("240")),CInt(CDbl("30"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_cactrect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				// Exit closes mainForm when one is set, otherwise runs CloseProgram; the sub
				// returns at once so no later region test runs during teardown.
				if(mainForm!=null)
					mainForm.Close();
				else
					CloseProgram();
				return "";
				}
// A tap in the strip left of the menu, x 0 to 120 and y 0 to 320, closes the menu without any
// action.
htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("0")),CInt((CDbl("0"))),CInt(CDbl("120")),CInt(CDbl("320"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect"); if(_cactrect.IntersectsWith(_rect.Value).ToString().ToLower().ToLower(CultureInfo.InvariantCulture)=="true"){
				_mpaneldestroy();
				}
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_cactive");
				return "";
			}
		}
		private string _txtlabel_click() // Перейти выше по иерархии
		{
			try
			{
				// At the root nothing happens; the top of _hist is compared with var_root as text.
				if(CompareEqual(_hist[CInt(_hist.Count-1)].ToString(),var_root)){
					return "";
					}
				// Popping the top makes its parent current; both page pointers restart at "0"
				// before listing and drawing.
				_hist.RemoveAt(CInt(_hist.Count-1));
				var_pointer="0";
				var_fpointer="0";
				_getfd("0","0");
				_blimg(var_pointer);
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_txtlabel_click");
				return "";
			}
		}
		private string _bforward_click() // Перелистывание иконок вперед
		{
			try
			{
				_btforward();
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_bforward_click");
				return "";
			}
		}
		private string _destructor(string var_x,string var_y,string var_width,string var_height) // Очистка фоновой иконки
		{
			try
			{
				// Paints over a rectangle from (x, y) to (x+width, y+height+10) in transColor:
				// _destructor("5","20","50","60") covers x 5 to 55 and y 20 to 90.
				htControls.Remove("_brush"); _brush=new ImageLib.Brush(Color.FromArgb(-1)); htControls.Add("_brush",_brush);if(!CEnhancedObject.htShemotAzamim.Contains(_brush))CEnhancedObject.htShemotAzamim.Add(_brush,"_brush");
				_form1.line(_form1.foreGraphics,CInt(CDbl(var_x)),CInt(CDbl(var_y)),CInt(CDbl(var_x)+CDbl(var_width)),CInt(CDbl(var_y)+CDbl(var_height)+CDbl("10")),transColor,true,true);
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_destructor");
				return "";
			}
		}
		private string _iconinit() // Загрузка иконок
		{
			try
			{
				// The order of these sixteen images fixes their indices in _buttons, which
				// _rfileext, _blimg, _controlline and _mpanelinit depend on.
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Folder.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Files\\Default.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Files\\doc.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Files\\exe.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Files\\htm.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Files\\jpg.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Files\\mp3.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Files\\txt.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Files\\xls.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Menu_Button.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\ArrowL.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\ArrowR.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\MMain.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Up.png"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Background.jpg"));
				_buttons.Add(this.Other.GetBitmapFromString("Skin\\Files\\lnk.png"));
				// The button and background images are also assigned here directly; _init assigns
				// the same files again through paths built from the program folder.
				_back.MyBitmap=this.Other.GetBitmapFromString("Skin\\ArrowL.png");
				_bforward.MyBitmap=this.Other.GetBitmapFromString("Skin\\ArrowR.png");
				_form1.MyBitmap=this.Other.GetBitmapFromString("Skin\\Background.jpg");
				_mup.MyBitmap=this.Other.GetBitmapFromString("Skin\\Up.png");
				_aboutb.MyBitmap=this.Other.GetBitmapFromString("Skin\\MsgBg.jpg");
				_menu.MyBitmap=this.Other.GetBitmapFromString("Skin\\MMain.png");
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_iconinit");
				return "";
			}
		}
		private string _about_mousedown(string var_x,string var_y) // Спрятать панель about
		{
			try
			{
				_aboutb.Visible=bool.Parse("false".ToLower(CultureInfo.InvariantCulture));
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_about_mousedown");
				return "";
			}
		}
		private string _fullname(string var_sl) // Имя файла (без поддиректорий)
		{
			try
			{
				string var_fname="";
				// A backslash is added in front when missing, so a bare name still splits into an
				// empty piece and the name: "Temp" gives "Temp", and "\\Windows\\Temp" gives
				// "Temp". An empty argument throws on the first-character check and ends in
				// ShowError with "" returned.
				if(var_sl[0 ]!= '\\'){
					var_sl="\\"+var_sl;
					}
				// The split goes into the shared var_hpath field, which _objname also overwrites.
				var_hpath=var_sl.Split("\\".ToCharArray());
				var_fname=((string[])var_hpath)[CInt(((Array)var_hpath).GetLength(0)-1)];
				return var_fname;
			}
			catch(Exception e)
			{
				ShowError(e,"_fullname");
				return "";
			}
		}
		private string _getfd(string var_number,string var_flag) // Получить директории и файлы по заданному пути
		{
			try
			{
				// The wait cursor is shown while listing and set back to the default at the end.
				Cursor.Current=(bool.Parse("true".ToLower(CultureInfo.InvariantCulture)))?Cursors.WaitCursor:Cursors.Default;
				// Any flag other than "0" or "" pushes _darr[number] plus a backslash as the new
				// current folder; this must happen before the lists are cleared because it reads
				// the old listing. An index past the listing pushes nothing and the current folder
				// is listed again.
				if(!CompareEqual(var_flag,"0")){
					if(_darr.Count-1>=CDbl(var_number)){
						_hist.Add(_darr[CInt(CDbl(var_number))].ToString()+"\\");
						}
					}
				_farr.Clear();
				_darr.Clear();
				// DirSearch and FileSearch receive list names, which match the "_darr" and "_farr"
				// entries initialize put in htControls, and the pattern "*"; their return values
				// are converted and dropped.
				this.Other.DirSearch("_darr",(_hist[CInt(_hist.Count-1)].ToString()),"*").ToString(CultureInfo.InvariantCulture);
				this.Other.FileSearch("_farr",(_hist[CInt(_hist.Count-1)].ToString()),"*").ToString(CultureInfo.InvariantCulture);
				// Files are appended after the folders with a "#" prefix: folders d1, d2 and file
				// a.txt give d1, d2, "#a.txt", so folders fill the first slots.
				for(double k=CDbl(_farr.Count-1),n=CDbl("0");n<=k;n=n+1)
				{
					_darr.Add("#"+_farr[CInt(n)].ToString());
				}
				Cursor.Current=(bool.Parse("false".ToLower(CultureInfo.InvariantCulture)))?Cursors.WaitCursor:Cursors.Default;
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_getfd");
				return "";
			}
		}
		private string _del() // Удалить файл или директорию
		{
			try
			{
				// A file's "#" is removed from the entry before it is resolved against the program
				// folder. Folders are deleted recursively.
				if(_darr[CInt(CDbl(var_counter))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#")
				{
					// Folders are deleted together with their contents; afterwards var_counter
					// points back at entry 0.
					Directory.Delete(Path.Combine(b4pdir,_darr[CInt(CDbl(var_counter))].ToString()),bool.Parse("true".ToLower(CultureInfo.InvariantCulture)));
					var_counter="0";
				}
				else
				{
					File.Delete(Path.Combine(b4pdir,_darr[CInt(CDbl(var_counter))].ToString().Remove(0,1)));
					var_counter="0";
				}
				// The folder is listed again and redrawn at the same pointer, which is not reset
				// here.
				_getfd("0","0");
				_blimg(var_pointer);
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_del");
				return "";
			}
		}
		private string _folderup() // Каталог на уровень выше
		{
			try
			{
				if(CompareEqual(_hist[CInt(_hist.Count-1)].ToString(),var_root)){
					return "";
					}
				// The top entry is popped, the parent listed, and the page pointer reset before
				// drawing.
				_hist.RemoveAt(CInt(_hist.Count-1));
				_getfd("0","0");
				var_pointer="0";
				_blimg(var_pointer);
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_folderup");
				return "";
			}
		}
		private string _init() // Загрузка настроек
		{
			try
			{
				string var_r="";
				// var_r starts as "", which CDbl reads as 0, and is updated only after n is
				// incremented, so the body writes indices 0 through 15.
				for(double k=CDbl(15),n=CDbl(var_r);n<=k;n=n+1,var_r=CStr(n)){
					((string[])var_folderfocused)[CInt(CDbl(var_r))]="0";
					}
				// File.Exists is compared as the text "true"; without the file, no lines are read
				// and var_cr keeps its null entries.
				if(File.Exists(Path.Combine(b4pdir,var_config)).ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture)=="true"){
					// The file is opened as ASCII and registered as "c1" in htStreams, where
					// CloseProgram would find it if it stayed open.
					htStreams.Add("c1",new CStreamReader(Path.Combine(b4pdir,var_config),System.Text.Encoding.ASCII));
					var_r="0";
					((string[])var_cr)[CInt(CDbl(var_r))]=((System.IO.StreamReader)htStreams["c1"]).ReadLine()??"@eof@";
					while(CompareEqual(((string[])var_cr)[CInt(CDbl(var_r))],"@eof@")==false){
						var_r=(CDbl(var_r)+CDbl("1")).ToString(CultureInfo.InvariantCulture);
						((string[])var_cr)[CInt(CDbl(var_r))]=((System.IO.StreamReader)htStreams["c1"]).ReadLine()??"@eof@";
						}
					// Closing and removing "c1" lets the next _init call add it again, since
					// Hashtable.Add throws on a duplicate key.
					if(htStreams.Contains("c1"))
					{
						((IStream)htStreams["c1"]).Close();
						htStreams.Remove("c1");
						GC.Collect();
					}
					}
				var_maincolors=(((string[])var_cr)[1]??"").Split(",".ToCharArray());
				var_labelcolors=(((string[])var_cr)[2]??"").Split(",".ToCharArray());
				var_menucolors=(((string[])var_cr)[3]??"").Split(",".ToCharArray());
				var_tcolor=(((string[])var_cr)[4]??"").Split(",".ToCharArray());
				// FromArgb with three parts gives a fully opaque color, and the ToArgb and
				// FromArgb round trip keeps that same color.
				_txtlabel.ForeColor=Color.FromArgb(CInt(Color.FromArgb(CInt(CDbl(((string[])var_labelcolors)[0])),CInt(CDbl(((string[])var_labelcolors)[1])),CInt(CDbl(((string[])var_labelcolors)[2]))).ToArgb()));
				var_mpoffset=((string[])var_cr)[6]??"";
				var_lennm=((string[])var_cr)[7]??"";
				_txtlabel.Font=new Font(_txtlabel.Font.Name,(float)CDbl(((string[])var_cr)[8]),_txtlabel.Font.Style);
				// Skin images are loaded again by paths under the program folder, replacing the
				// ones _iconinit set by relative paths.
				_back.MyBitmap=this.Other.GetBitmapFromString(b4pdir+"\\Skin\\ArrowL.png");
				_bforward.MyBitmap=this.Other.GetBitmapFromString(b4pdir+"\\Skin\\ArrowR.png");
				_form1.MyBitmap=this.Other.GetBitmapFromString(b4pdir+"\\Skin\\Background.jpg");
				_mup.MyBitmap=this.Other.GetBitmapFromString(b4pdir+"\\Skin\\Up.png");
				_aboutb.MyBitmap=this.Other.GetBitmapFromString(b4pdir+"\\Skin\\MsgBg.jpg");
				_menu.MyBitmap=this.Other.GetBitmapFromString(b4pdir+"\\Skin\\MMain.png");
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_init");
				return "";
			}
		}
		/// <summary>
		/// The control row is drawn with the ArrowL image (index 10 in _buttons) at the left
		/// end of the bottom row.
		/// </summary>
		private string _controlline() // Панель меню
		{
			try
			{
				// The arguments are x 5, y 263, a 50x50 image, an empty caption and image index
				// 10; _constructor first paints over x 5 to 55 and y 263 to 323.
				_constructor("5","263","50","50","","10");
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_controlline");
				return "";
			}
		}
		private string _mpanelinit() // Инициализировать меню
		{
			try
			{
				string var_k="";
				// A new Drawer on Form1 replaces the previous "_draw" entry on every call.
				htControls.Remove("_draw"); _draw=new ImageLib.Drawer((Form)CEnhancedObject.GetControlStringOrRef("Form1"),bool.Parse("true".ToLower(CultureInfo.InvariantCulture)));
				htControls.Add("_draw",_draw);
				if(!CEnhancedObject.htShemotAzamim.Contains(_draw))CEnhancedObject.htShemotAzamim.Add(_draw,"_draw");
				htControls.Remove("_brush"); _brush=new ImageLib.Brush(Color.FromArgb(CInt(Color.FromArgb(CInt(CDbl(((string[])var_menucolors)[0])),CInt(CDbl(((string[])var_menucolors)[1])),CInt(CDbl(((string[])var_menucolors)[2]))).ToArgb())));
				htControls.Add("_brush",_brush);
				if(!CEnhancedObject.htShemotAzamim.Contains(_brush))CEnhancedObject.htShemotAzamim.Add(_brush,"_brush");
				// The source area is the top-left 160x30 of the menu row image, copied into every
				// row.
				htControls.Remove("_rect"); _rect=new ImageLib.Rectangle(CInt(CDbl("0")),CInt((CDbl("0"))),CInt(CDbl("160")),CInt(CDbl("30"))); htControls.Add("_rect",_rect);if(!CEnhancedObject.htShemotAzamim.Contains(_rect))CEnhancedObject.htShemotAzamim.Add(_rect,"_rect");
				var_k=var_mpoffset;
				// Eight row backgrounds are drawn, from the offset to offset plus 210 in steps of
				// 30: with offset 20 they start at y 20, 50, up to 230, and the last ends at 260.
				for(double k=CDbl(var_mpoffset)+CDbl("210"),n=CDbl(var_k);n<=k;n=n+CDbl("30"),var_k=CStr(n))
				{
					htControls.Remove("_rectdest"); _rectdest=new ImageLib.Rectangle(CInt(CDbl("120")),CInt((CDbl(var_k))),CInt(CDbl("160")),CInt(CDbl("30"))); htControls.Add("_rectdest",_rectdest);if(!CEnhancedObject.htShemotAzamim.Contains(_rectdest))CEnhancedObject.htShemotAzamim.Add(_rectdest,"_rectdest");
					_draw.DrawImage1((System.Drawing.Image)_buttons[CInt(CDbl("9"))],_rect.Value,_rectdest.Value,(bool.Parse("true".ToLower(CultureInfo.InvariantCulture))));
				}
				// The first row reads as going up in normal mode and as the explorer while var_lr
				// is "1"; _cactive runs the same go-up action for both.
				if(CompareEqual(var_lr,"0")){
					_draw.DrawString1(" На уровень выше",8f,_brush.Value,130f,(float)(CDbl(var_mpoffset)+CDbl("10")));
					}
				else
				{
				_draw.DrawString1("   Проводник    ",8f,_brush.Value,130f,(float)(CDbl(var_mpoffset)+CDbl("10")));
				}
				// Each label sits 10 pixels below the top of its row at x 130, in the same order
				// _cactive tests the rows.
				_draw.DrawString1(" Быстрый запуск ",8f,_brush.Value,130f,(float)(CDbl(var_mpoffset)+CDbl("40")));
				_draw.DrawString1("    Удалить     ",8f,_brush.Value,130f,(float)(CDbl(var_mpoffset)+CDbl("70")));
				_draw.DrawString1("   Копировать   ",8f,_brush.Value,130f,(float)(CDbl(var_mpoffset)+CDbl("100")));
				_draw.DrawString1("    Вставить    ",8f,_brush.Value,130f,(float)(CDbl(var_mpoffset)+CDbl("130")));
				_draw.DrawString1("  О программе   ",8f,_brush.Value,130f,(float)(CDbl(var_mpoffset)+CDbl("160")));
				_draw.DrawString1("    Закрыть     ",8f,_brush.Value,130f,(float)(CDbl(var_mpoffset)+CDbl("190")));
				_draw.DrawString1("     Выход      ",8f,_brush.Value,130f,(float)(CDbl(var_mpoffset)+CDbl("220")));
				// From here on every mouse-up goes to _cactive until _mpaneldestroy sets the flag
				// back to "0".
				var_menuactive="1";
				_form1.Refresh();
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_mpanelinit");
				return "";
			}
		}
		private string _launcher() // Проводник для быстрого запуска файлов
		{
			try
			{
				// Focus is cleared and the menu removed before the folder changes, so no selection
				// from the previous folder remains.
				_focusclear();
				_mpaneldestroy();
				_form1.Refresh();
				// The quick-launch folder is pushed as a relative path, unlike the rooted root
				// entry at the bottom of _hist.
				_hist.Add("LinkFolder\\");
				var_pointer="0";
				_getfd("0","0");
				// var_lr is set last, so the next menu shows the explorer label in its first row.
				var_lr="1";
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_launcher");
				return "";
			}
		}
		private string _back_click() // Перелистывание иконок назад
		{
			try
			{
				_btback();
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_back_click");
				return "";
			}
		}
		private string _bup_click() // Каталок на уровень выше
		{
			try
			{
				// Same steps as _folderup, followed by a form refresh.
				if(CompareEqual(_hist[CInt(_hist.Count-1)].ToString(),var_root)){
					return "";
					}
				_hist.RemoveAt(CInt(_hist.Count-1));
				_getfd("0","0");
				// The page index is reset so the parent folder starts at its first page.
				var_pointer="0";
				_blimg(var_pointer);
				_form1.Refresh();
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_bup_click");
				return "";
			}
		}
		private string _focusclear() // Сброс выделения иконок
		{
			try
			{
				string var_j="";
				// var_j starts as "" and, read through CDbl, begins at index 0; all sixteen flags
				// become "0".
				for(double k=CDbl(15),n=CDbl(var_j);n<=k;n=n+1,var_j=CStr(n))
				{
					((string[])var_folderfocused)[CInt(CDbl(var_j))]="0";
				}
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_focusclear");
				return "";
			}
		}
		private string _folderclick(string var_i) // Событие по клику на иконку
		{
			try
			{
				string var_sw="";
				string var_sw1="";
				// The entry index is var_pointer plus the slot: pointer 16 and slot 3 give entry
				// 19, which exists only when _darr holds at least 20 items.
				if(_darr.Count-1>=CDbl(var_pointer)+CDbl(var_i)){
					// For a folder, a second tap on the focused slot opens it through _getfd with
					// flag "1" and shows its first page.
					if(_darr[CInt(CDbl(var_pointer)+CDbl(var_i))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						var_sw=((string[])var_folderfocused)[CInt(CDbl(var_i))];
						if(CompareEqual(var_sw,"1")){
							_focusclear();
							_getfd((CDbl(var_pointer)+CDbl(var_i)).ToString(CultureInfo.InvariantCulture),"1");
							var_pointer="0";
							_blimg(var_pointer);
							}
						else
						{
						// A first tap clears every flag, marks only this slot and shows the
						// entry's last path part in the header.
						_focusclear();
						((string[])var_folderfocused)[CInt(CDbl(var_i))]="1";
						_txtlabel.Text=_fullname(_darr[CInt(CDbl(var_pointer)+CDbl(var_i))].ToString());
						}
						}
					else{
					var_sw1=((string[])var_folderfocused)[CInt(CDbl(var_i))];
					if(CompareEqual(var_sw1,"1")){
						_focusclear();
						// For a file, a second tap on the focused slot runs it through Shell with
						// the "#" removed and no arguments.
						this.Other.Shell((_darr[CInt(CDbl(var_pointer)+CDbl(var_i))].ToString().Remove(0,1)),"");
						}
					else
					{
					_focusclear();
					((string[])var_folderfocused)[CInt(CDbl(var_i))]="1";
					_txtlabel.Text=_fullname(_darr[CInt(CDbl(var_pointer)+CDbl(var_i))].ToString());
					}
					}
					}
				// The counter is set even when the slot is empty; after opening a folder the
				// pointer is already "0", so the counter becomes the slot number itself.
				var_counter=(CDbl(var_pointer)+CDbl(var_i)).ToString(CultureInfo.InvariantCulture);
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_folderclick");
				return "";
			}
		}
		private string _mup_click() // Показать имя файла или директории
		{
			try
			{
				_focusclear();
				// The panel describes the entry at var_counter and is raised above the painted
				// icons.
				_aboutb.BringToFront();
				_aboutb.Visible=bool.Parse("true".ToLower(CultureInfo.InvariantCulture));
				_txtlabel.Text=_fullname(_darr[CInt(CDbl(var_counter))].ToString());
				if(_darr[CInt(CDbl(var_counter))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
					_aboutb.Text="Папка\r\n"+_fullname(_darr[CInt(CDbl(var_counter))].ToString());
					}
				else
				{
				// For a file the panel also shows its length in bytes, read from the path with "#"
				// removed and combined with the program folder.
				_aboutb.Text="Файл \r\n"+_fullname(_darr[CInt(CDbl(var_counter))].ToString())+"\r\nРазмер: "+(new System.IO.FileInfo(Path.Combine(b4pdir,_darr[CInt(CDbl(var_counter))].ToString().Remove(0,1)))).Length.ToString(CultureInfo.InvariantCulture)+" байт";
				}
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_mup_click");
				return "";
			}
		}
		private string _form1_mouseup(string var_x,string var_y) // Обработка отпускания кнопки мыши
		{
			try
			{
				// With the menu closed, the release point is compared with the press point; moves
				// of more than 100 pixels count as swipes.
				if(CompareEqual(var_menuactive,"0")){
					// A move to the right pages back: press at x 20 and release at x 150 is 130
					// pixels, so _btback runs. A shorter move counts as a tap at the press x and
					// the release y.
					if(CDbl(var_x)>CDbl(var_xx)){
						if(CDbl(var_x)-CDbl(var_xx)>CDbl("100")){
							_btback();
							}
						else
						{
						_cn(var_xx,var_y);
						}
						}
					if(CDbl(var_x)<CDbl(var_xx)){
						if(CDbl(var_xx)-CDbl(var_x)>CDbl("100")){
							_btforward();
							}
						else
						{
						_cn(var_xx,var_y);
						}
						}
					// A release at exactly the press x is a tap.
					if(CompareEqual(var_x,var_xx)){
						_cn(var_xx,var_y);
						}
					// The vertical checks run after the horizontal ones, so one gesture can do
					// both: press (100, 250) and release (100, 100) first taps slot 5 at (100,
					// 100), then the 150-pixel upward move goes to the parent folder, unless the
					// current folder is the root.
					if(CDbl(var_y)<CDbl(var_yy)){
						if(CDbl(var_yy)-CDbl(var_y)>CDbl("100")){
							if(CompareEqual(_hist[CInt(_hist.Count-1)].ToString(),var_root)){
								return "";
								}
							_hist.RemoveAt(CInt(_hist.Count-1));
							_getfd("0","0");
							var_pointer="0";
							_blimg(var_pointer);
							}
						}
					// A downward move of more than 100 pixels opens the menu.
					if(CDbl(var_y)>CDbl(var_yy)){
						if(CDbl(var_y)-CDbl(var_yy)>CDbl("100")){
							_mpanelinit();
							}
						}
					}
				else
				{
				// While the menu is open, every release goes to _cactive with the release point.
				_cactive(var_x,var_y);
				}
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_form1_mouseup");
				return "";
			}
		}
		private string _mpaneldestroy() // Закрыть панель меню
		{
			try
			{
				// Paints over the menu area from (120, 20) to (240, 270) in transColor, then
				// redraws the current page, because that area also covers the right-hand icon
				// columns.
				_form1.line(_form1.foreGraphics,CInt(CDbl("120")),CInt(CDbl("20")),CInt(CDbl("240")),CInt(CDbl("270")),transColor,true,true);
				_blimg(var_pointer);
				var_menuactive="0";
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_mpaneldestroy");
				return "";
			}
		}
		private string _constructor(string var_x,string var_y,string var_width,string var_height,string var_path,string var_item) // Помещение на иконку изображения файла или директории
		{
			try
			{
				// A new Drawer and a new brush replace the earlier entries on every call.
				htControls.Remove("_draw"); _draw=new ImageLib.Drawer((Form)CEnhancedObject.GetControlStringOrRef("Form1"),bool.Parse("true".ToLower(CultureInfo.InvariantCulture)));
				htControls.Add("_draw",_draw);
				if(!CEnhancedObject.htShemotAzamim.Contains(_draw))CEnhancedObject.htShemotAzamim.Add(_draw,"_draw");
				htControls.Remove("_brush"); _brush=new ImageLib.Brush(Color.FromArgb(-1));
				htControls.Add("_brush",_brush);
				if(!CEnhancedObject.htShemotAzamim.Contains(_brush))CEnhancedObject.htShemotAzamim.Add(_brush,"_brush");
				// The slot area, x to x+50 and y to y+60, is painted over first so a shorter name
				// or another icon leaves nothing behind.
				_form1.line(_form1.foreGraphics,CInt(CDbl(var_x)),CInt(CDbl(var_y)),CInt(CDbl(var_x)+CDbl("50")),CInt(CDbl(var_y)+CDbl("60")),transColor,true,true);
				// The image at index var_item of _buttons fills x to x+width and y to y+height:
				// slot (70, 80) at 50x50 covers 70 to 120 and 80 to 130.
				_form1.drawImage(_form1.foreGraphics,this.Other.GetBitmapFromString(_buttons[CInt(CDbl(var_item))]),CInt(CDbl(var_x)),CInt(CDbl(var_y)),CInt(CDbl(var_x)+CDbl(var_width)),CInt(CDbl(var_y)+CDbl(var_height)));
				// The caption is drawn at size 7 in the box x to x+50 and y+48 to y+80 in the main
				// color; for slot (70, 80) that is y 128 to 160, two pixels over the image.
				_form1.drawString(_form1.foreGraphics,var_path,CDbl("7"),CInt(CDbl(var_x)),CInt((CDbl(var_y)+CDbl("48"))),CInt((CDbl(var_x)+CDbl("50"))),CInt((CDbl(var_y)+CDbl("80"))),Color.FromArgb(CInt(Color.FromArgb(CInt(CDbl(((string[])var_maincolors)[0])),CInt(CDbl(((string[])var_maincolors)[1])),CInt(CDbl(((string[])var_maincolors)[2]))).ToArgb())));
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_constructor");
				return "";
			}
		}
		private string _extention(string var_path) // Получить расширение из имени файла
		{
			try
			{
				string var_ext="";
				// The last three characters are compared as they are, case included: "song.mp3"
				// gives "mp3", while "photo.JPG" and "archive.jpeg" fall through to "Default".
				var_ext=var_path.Remove(0,CInt(CDbl(var_path.Length-3)));
				string var_sw="";
				bool exitSwitch=false;
				var_sw=var_ext ;
				// A match returns at once; any other value sets exitSwitch, leaves the loop and
				// returns "Default".
				while(true)
				{
					if(var_sw=="exe")
					{
						return "exe";
					}
					else
					if(var_sw=="txt"){
						return "txt";
					}
					else
					if(var_sw=="jpg"){
						return "jpg";
					}
					else
					if(var_sw=="htm"){
						return "htm";
					}
					else
					if(var_sw=="jpg"){
						return "jpg";
					}
					else
					if(var_sw=="mp3"){
						return "mp3";
					}
					else
					if(var_sw=="doc"){
						return "doc";
					}
					else
					if(var_sw=="xls"){
						return "xls";
					}
					else
					if(var_sw=="lnk"){
						return "lnk";
					}
					else
					{
						exitSwitch=true;
					}
					if(exitSwitch||var_sw=="")
						break;
					var_sw="0";
				}
				return "Default";
			}
			catch(Exception e)
			{
				ShowError(e,"_extention");
				return "";
			}
		}
		private string _blimg(string var_p) // Заполнить область иконок файлами или директориями
		{
			try
			{
				// Slot k shows entry var_p plus k when it exists: folders with image 0, files with
				// the image chosen by _extention and _rfileext, and names shortened by _objname;
				// missing entries are painted over. With five entries and var_p 0, slots 0 to 4
				// are drawn and 5 to 15 cleared.
				if(CDbl(var_p) <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("5","20","50","50",_objname(_darr[CInt(CDbl(var_p))].ToString()),"0");
						}
					else
					{
					_constructor("5","20","50","50",_objname(_darr[CInt(CDbl(var_p))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p))].ToString())));
					}
					}
				else
				{
				// An empty first slot is painted over from x 5 to 55 and y 20 to 90.
				_destructor("5","20","50","60");
				}
				if(CDbl(var_p)+CDbl("1") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("1"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("70","20","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("1"))].ToString()),"0");
						}
					else
					{
					_constructor("70","20","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("1"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("1"))].ToString())));
					}
					}
				else
				{
				_destructor("70","20","50","60");
				}
				if(CDbl(var_p)+CDbl("2") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("2"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("130","20","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("2"))].ToString()),"0");
						}
					else
					{
					_constructor("130","20","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("2"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("2"))].ToString())));
					}
					}
				else
				{
				_destructor("130","20","50","60");
				}
				if(CDbl(var_p)+CDbl("3") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("3"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("190","20","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("3"))].ToString()),"0");
						}
					else
					{
					_constructor("190","20","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("3"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("3"))].ToString())));
					}
					}
				else
				{
				_destructor("190","20","50","60");
				}
				// The second row starts at slot 4, at y 80.
				if(CDbl(var_p)+CDbl("4") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("4"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("5","80","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("4"))].ToString()),"0");
						}
					else
					{
					_constructor("5","80","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("4"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("4"))].ToString())));
					}
					}
				else
				{
				_destructor("5","80","50","50");
				}
				if(CDbl(var_p)+CDbl("5") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("5"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("70","80","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("5"))].ToString()),"0");
						}
					else
					{
					_constructor("70","80","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("5"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("5"))].ToString())));
					}
					}
				else
				{
				_destructor("70","80","50","50");
				}
				if(CDbl(var_p)+CDbl("6") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("6"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("130","80","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("6"))].ToString()),"0");
						}
					else
					{
					_constructor("130","80","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("6"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("6"))].ToString())));
					}
					}
				else
				{
				_destructor("130","80","50","50");
				}
				if(CDbl(var_p)+CDbl("7") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("7"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("190","80","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("7"))].ToString()),"0");
						}
					else
					{
					_constructor("190","80","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("7"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("7"))].ToString())));
					}
					}
				else
				{
				_destructor("190","80","50","50");
				}
				// The third row, slots 8 to 11, is drawn at y 140.
				if(CDbl(var_p)+CDbl("8") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("8"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("5","140","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("8"))].ToString()),"0");
						}
					else
					{
					_constructor("5","140","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("8"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("8"))].ToString())));
					}
					}
				else
				{
				_destructor("5","140","50","60");
				}
				if(CDbl(var_p)+CDbl("9") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("9"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("70","140","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("9"))].ToString()),"0");
						}
					else
					{
					_constructor("70","140","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("9"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("9"))].ToString())));
					}
					}
				else
				{
				_destructor("70","140","50","60");
				}
				if(CDbl(var_p)+CDbl("10") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("10"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("130","140","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("10"))].ToString()),"0");
						}
					else
					{
					_constructor("130","140","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("10"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("10"))].ToString())));
					}
					}
				else
				{
				_destructor("130","140","50","60");
				}
				if(CDbl(var_p)+CDbl("11") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("11"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("190","140","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("11"))].ToString()),"0");
						}
					else
					{
					_constructor("190","140","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("11"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("11"))].ToString())));
					}
					}
				else
				{
				_destructor("190","140","50","60");
				}
				// The fourth row, slots 12 to 15, is drawn at y 200.
				if(CDbl(var_p)+CDbl("12") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("12"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("5","200","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("12"))].ToString()),"0");
						}
					else
					{
					_constructor("5","200","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("12"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("12"))].ToString())));
					}
					}
				else
				{
				_destructor("5","200","50","60");
				}
				if(CDbl(var_p)+CDbl("13") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("13"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("70","200","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("13"))].ToString()),"0");
						}
					else
					{
					_constructor("70","200","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("13"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("13"))].ToString())));
					}
					}
				else
				{
				_destructor("70","200","50","60");
				}
				if(CDbl(var_p)+CDbl("14") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("14"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("130","200","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("14"))].ToString()),"0");
						}
					else
					{
					_constructor("130","200","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("14"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("14"))].ToString())));
					}
					}
				else
				{
				_destructor("130","200","50","60");
				}
				if(CDbl(var_p)+CDbl("15") <= _darr.Count-1){
					if(_darr[CInt(CDbl(var_p)+CDbl("15"))].ToString()[0].ToString(CultureInfo.InvariantCulture)!="#"){
						_constructor("190","200","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("15"))].ToString()),"0");
						}
					else
					{
					_constructor("190","200","50","50",_objname(_darr[CInt(CDbl(var_p)+CDbl("15"))].ToString()),_rfileext(_extention(_darr[CInt(CDbl(var_p)+CDbl("15"))].ToString())));
					}
					}
				else
				{
				_destructor("190","200","50","60");
				}
				// The header always shows the last part of the current folder path, without the
				// backslash that ends every path in _hist; at the root it is empty.
				_txtlabel.Text=_fullname("\\"+_hist[CInt(_hist.Count-1)].ToString().TrimEnd('\\'));
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_blimg");
				return "";
			}
		}
		private string _objname(string var_sl) // Сокращение длинного имени файлов
		{
			try
			{
				string var_temp="";
				string var_fl="";
				// Only the part after the last backslash is shown, so the "#" of a file with a
				// full path is dropped with the folders.
				var_hpath=var_sl.Split("\\".ToCharArray());
				var_fl=((string[])var_hpath)[CInt(((Array)var_hpath).GetLength(0)-1)];
				// Names longer than var_lennm keep that many characters and get ".." appended:
				// with length 8, "presentation.doc" becomes "presenta.." and "notes.txt" becomes
				// "notes.tx..", while "readme.txt" is also cut but "a.txt" is returned whole.
				if(var_fl.Length>CDbl(var_lennm)){
					var_temp=var_fl.Substring(CInt(CDbl("0")),CInt(CDbl(var_lennm)));
					}
				else
				{
				return var_fl;
				}
				var_fl=var_temp.Insert(CInt(CDbl(var_lennm)),"..");
				return var_fl;
			}
			catch(Exception e)
			{
				ShowError(e,"_objname");
				return "";
			}
		}
		private string _aboutb_click() // Спрятать панель about
		{
			try
			{
				// Hiding the panel needs no redraw of the icons beneath it.
				_aboutb.Visible=bool.Parse("false".ToLower(CultureInfo.InvariantCulture));
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_aboutb_click");
				return "";
			}
		}
		private string _btforward() // Перелистывание иконок вперед
		{
			try
			{
				// The page advances only while the last index is past the page shown. With 20
				// entries, pointer 0 moves to 16, and 16 stays.
				if(_darr.Count-1 < CDbl(var_pointer)+CDbl(var_numbuttons)){
					return "";
					}
				// The pointer moves forward one page, then the page is redrawn and the focus flags
				// are cleared, as in _btback.
				var_pointer=(CDbl(var_pointer)+CDbl(var_numbuttons)).ToString(CultureInfo.InvariantCulture);
				_blimg(var_pointer);
				_focusclear();
				return "";
			}
			catch(Exception e)
			{
				ShowError(e,"_btforward");
				return "";
			}
		}
		private void initialize()
		{
			// Each sub is stored under its own name with the delegate type matching its number of
			// string arguments: del0 for none, del1 for one, del2 for two.
			htSubs.Add("_btforward",new del0(_btforward));
			htSubs.Add("_aboutb_click",new del0(_aboutb_click));
			htSubs.Add("_objname",new del1(_objname));
			htSubs.Add("_blimg",new del1(_blimg));
			htSubs.Add("_extention",new del1(_extention));
			htSubs.Add("_mpaneldestroy",new del0(_mpaneldestroy));
			htSubs.Add("_form1_mouseup",new del2(_form1_mouseup));
			htSubs.Add("_mup_click",new del0(_mup_click));
			htSubs.Add("_folderclick",new del1(_folderclick));
			htSubs.Add("_focusclear",new del0(_focusclear));
			htSubs.Add("_bup_click",new del0(_bup_click));
			htSubs.Add("_back_click",new del0(_back_click));
			htSubs.Add("_launcher",new del0(_launcher));
			htSubs.Add("_mpanelinit",new del0(_mpanelinit));
			htSubs.Add("_controlline",new del0(_controlline));
			htSubs.Add("_init",new del0(_init));
			htSubs.Add("_folderup",new del0(_folderup));
			htSubs.Add("_del",new del0(_del));
			htSubs.Add("_getfd",new del2(_getfd));
			htSubs.Add("_fullname",new del1(_fullname));
			htSubs.Add("_about_mousedown",new del2(_about_mousedown));
			htSubs.Add("_iconinit",new del0(_iconinit));
			htSubs.Add("_bforward_click",new del0(_bforward_click));
			htSubs.Add("_txtlabel_click",new del0(_txtlabel_click));
			htSubs.Add("_cactive",new del2(_cactive));
			htSubs.Add("_longpath",new del1(_longpath));
			htSubs.Add("_menu_click",new del0(_menu_click));
			htSubs.Add("_app_start",new del0(_app_start));
			htSubs.Add("_form1_mousedown",new del2(_form1_mousedown));
			htSubs.Add("_rfileext",new del1(_rfileext));
			htSubs.Add("_cn",new del2(_cn));
			htSubs.Add("_btback",new del0(_btback));
			htSubs.Add("_globals",new del0(_globals));
			// The form is filled with its BackColor across its full size before any control is
			// added.
			_form1=new CEnhancedForm(this);
			_form1.name="_form1";
			_form1.Text="PPC Commander";
			_form1.BackColor=Color.FromArgb(-16777216);
			_form1.graphics.FillRectangle(new SolidBrush(_form1.BackColor),0,0,_form1.Width,_form1.Height);
			_form1.AddEvents();
			htControls.Add("_form1",_form1);
			// The bottom row holds four 50x50 image buttons at y 263: _back at x 5, _mup at 65,
			// _menu at 125 and _bforward at 185, all with the same colors and centered images.
			_mup=new CEnhancedImageButton(this);
			_mup.name="_mup";
			_mup.Left=65;
			_mup.Top=263;
			_mup.Width=50;
			_mup.Height=50;
			_mup.Text="";
			_mup.BackColor=Color.FromArgb(-2830136);
			_mup.ForeColor=Color.FromArgb(-1);
			_mup.imageMode="cCenterImage";
			_mup.Transparent=true;
			_mup.Enabled=true;
			_mup.Visible=true;
			_mup.Font=new Font(_mup.Font.Name,25f,_mup.Font.Style);
			_mup.AddEvents();
			_form1.Controls.Add(_mup);
			htControls.Add("_mup",_mup);
			_menu=new CEnhancedImageButton(this);
			_menu.name="_menu";
			_menu.Left=125;
			_menu.Top=263;
			_menu.Width=50;
			_menu.Height=50;
			_menu.Text="";
			_menu.BackColor=Color.FromArgb(-2830136);
			_menu.ForeColor=Color.FromArgb(-1);
			_menu.imageMode="cCenterImage";
			_menu.Transparent=true;
			_menu.Enabled=true;
			_menu.Visible=true;
			_menu.Font=new Font(_menu.Font.Name,25f,_menu.Font.Style);
			_menu.AddEvents();
			_form1.Controls.Add(_menu);
			htControls.Add("_menu",_menu);
			_back=new CEnhancedImageButton(this);
			_back.name="_back";
			_back.Left=5;
			_back.Top=263;
			_back.Width=50;
			_back.Height=50;
			_back.Text="";
			_back.BackColor=Color.FromArgb(-2830136);
			_back.ForeColor=Color.FromArgb(-1);
			_back.imageMode="cCenterImage";
			_back.Transparent=true;
			_back.Enabled=true;
			_back.Visible=true;
			_back.Font=new Font(_back.Font.Name,25f,_back.Font.Style);
			_back.AddEvents();
			_form1.Controls.Add(_back);
			htControls.Add("_back",_back);
			// The image list is registered under its name like the other lists.
			_buttons=new ArrayList();
			htControls.Add("_buttons",_buttons);
			_bforward=new CEnhancedImageButton(this);
			_bforward.name="_bforward";
			_bforward.Left=185;
			_bforward.Top=263;
			_bforward.Width=50;
			_bforward.Height=50;
			_bforward.Text="";
			_bforward.BackColor=Color.FromArgb(-2830136);
			_bforward.ForeColor=Color.FromArgb(-1);
			_bforward.imageMode="cCenterImage";
			_bforward.Transparent=true;
			_bforward.Enabled=true;
			_bforward.Visible=true;
			_bforward.Font=new Font(_bforward.Font.Name,25f,_bforward.Font.Style);
			_bforward.AddEvents();
			_form1.Controls.Add(_bforward);
			htControls.Add("_bforward",_bforward);
			// The header spans 240x20 at the top; it is built disabled and hidden, and _app_start
			// makes it visible.
			_txtlabel=new CEnhancedImageButton(this);
			_txtlabel.name="_txtlabel";
			_txtlabel.Left=0;
			_txtlabel.Top=0;
			_txtlabel.Width=240;
			_txtlabel.Height=20;
			_txtlabel.Text="";
			_txtlabel.BackColor=Color.FromArgb(-1);
			_txtlabel.ForeColor=Color.FromArgb(-1);
			_txtlabel.imageMode="cCenterImage";
			_txtlabel.Transparent=true;
			_txtlabel.Enabled=false;
			_txtlabel.Visible=false;
			_txtlabel.Font=new Font(_txtlabel.Font.Name,10f,_txtlabel.Font.Style);
			_txtlabel.AddEvents();
			_form1.Controls.Add(_txtlabel);
			htControls.Add("_txtlabel",_txtlabel);
			// The lists are registered under the names _getfd passes to DirSearch and FileSearch.
			_darr=new ArrayList();
			htControls.Add("_darr",_darr);
			_res=new ArrayList();
			htControls.Add("_res",_res);
			_farr=new ArrayList();
			htControls.Add("_farr",_farr);
			_hist=new ArrayList();
			htControls.Add("_hist",_hist);
			// The about panel is 220x90 at (10, 25) and not transparent; it is built visible and
			// hidden again in _app_start.
			_aboutb=new CEnhancedImageButton(this);
			_aboutb.name="_aboutb";
			_aboutb.Left=10;
			_aboutb.Top=25;
			_aboutb.Width=220;
			_aboutb.Height=90;
			_aboutb.Text="";
			_aboutb.BackColor=Color.FromArgb(-2830136);
			_aboutb.ForeColor=Color.FromArgb(-16777216);
			_aboutb.imageMode="cCenterImage";
			_aboutb.Transparent=false;
			_aboutb.Enabled=true;
			_aboutb.Visible=true;
			_aboutb.Font=new Font(_aboutb.Font.Name,9f,_aboutb.Font.Style);
			_aboutb.AddEvents();
			_form1.Controls.Add(_aboutb);
			htControls.Add("_aboutb",_aboutb);
		}
		private static double CDbl(string value)
		{
			// Null or empty text reads as 0, anything else is parsed with the en-US culture: "16"
			// gives 16 and "1.5" gives 1.5.
			return string.IsNullOrEmpty(value)?0d:double.Parse(value,cul);
		}
		private static double CDbl(double value)
		{
			return value;
		}
		private static int CInt(double value)
		{
			// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
			return (int)value;
		}
		private static string CStr(double value)
		{
			// Formatted with the en-US culture, so 32 gives "32" and 1.5 gives "1.5".
			return value.ToString(cul);
		}





		////////////////////////////////
		public Hashtable htSubs=new Hashtable();
		public CEnhancedForm mainForm=null;
		public CEnhancedForm shownForm=null;
		public string dateFormat;
		public string timeFormat;
		public string b4pdir;
		/// <summary>
		/// Shared en-US culture used by CDbl and CStr, so numbers stored as text always use "." as
		/// the decimal point whatever the device culture.
		/// </summary>
		public static CultureInfo cul=new CultureInfo("en-US",false);
		public CaseInsensitiveComparer caseNotCompare;
		public Comparer caseCompare;
		public CCompareNumbers numbersCompare;
		/// <summary>
		/// Violet until _app_start sets white; the foreground brush is recolored to match.
		/// </summary>
		public Color transColor=Color.Violet;
		public SolidBrush foreBrush=new SolidBrush(Color.Violet);
		public CEnhancedObject CEnhancedObject=null;
		private Other Other;
		public System.Threading.Thread tdRunning;
		public bool quitFlag=false;
        public Exception lastError=null;
		/// <summary>
		/// Maps names to controls, lists and helper objects; subs replace an entry by removing the
		/// name and adding it again.
		/// </summary>
		public Hashtable htControls=new Hashtable();
		public System.Text.ASCIIEncoding ae=new System.Text.ASCIIEncoding();
		public string sender="";
		/// <summary>
		/// Maps names to open streams; CloseProgram closes and removes all of them.
		/// </summary>
		public Hashtable htStreams=new Hashtable();
		private string[] localVars=null;
		private string cPPC;
		private Random rnd=new Random();
		/// <summary>
		/// Delegate types for subs taking zero to three string arguments, each returning a string.
		/// </summary>
		public delegate string del0();
		public delegate string del1(string a);
		public delegate string del2(string a,string b);
		public delegate string del3(string a,string b,string c);
	}
}
