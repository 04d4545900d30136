/*
 * Tests the menu of dark grey tiles. It opens from the _menu button or from a downward swipe, and
 * its rows 1 to 8 are tapped at x = 200, y = 5 + 30 × row through Window.MenuRow. Each row's
 * effect is checked through the listing, the header, files on disk, private fields of b4p or the
 * dialog it raises.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The tile colour; pixels are compared by ARGB value.
	/// </summary>
	static readonly Color MenuTile=Color.FromArgb(0x40,0x40,0x40);

	[Fact]
	public void MenuOpensFromTheButtonOrASwipeDownAndClosesOnRowSevenOrLeftOfIt()
	{
		// The seventh line of config.ini, the same value as var_mpoffset, is the menu's top edge
		// in pixels.
		int top=int.Parse(File.ReadAllLines(Path.Combine(Window.ProgramFolder,"config.ini"))[6]);
		using(Window window=new Window())
		{
			// The pixel read before the menu opens; when the same colour returns, the menu has
			// closed.
			Color cell=window.Pixel(235,top+2);
			window.Click("_menu");
			Assert.Equal(MenuTile.ToArgb(),window.Pixel(235,top+2).ToArgb());
			// The menu covers x = 235 at least from top + 2 to top + 239, but not two pixels above
			// its top.
			Assert.Equal(MenuTile.ToArgb(),window.Pixel(235,top+239).ToArgb());
			Assert.NotEqual(MenuTile.ToArgb(),window.Pixel(235,top-2).ToArgb());
			// x = 60 lies left of the rows tapped at x = 200, and a tap there closes the menu.
			window.Tap(60,250);
			Assert.Equal(cell.ToArgb(),window.Pixel(235,top+2).ToArgb());
			// A downward swipe of 161 - 60 = 101 pixels opens the menu.
			window.Swipe(62,60,62,161);
			Assert.Equal(MenuTile.ToArgb(),window.Pixel(235,top+2).ToArgb());
			// Row 7 is tapped at y = 5 + 30 × 7 = 215.
			window.Do(window.MenuRow(7));
			Assert.Equal(cell.ToArgb(),window.Pixel(235,top+2).ToArgb());
			window.TapCell(0);
			// Once the menu is closed, taps reach the grid again; the header is the root entry
			// without its leading backslash.
			Assert.Equal(window.Listing[0].ToString().Substring(1),window.Header);
		}
	}

	[Fact]
	public void RowOneGoesToTheParentFolderAtItsFirstPage()
	{
		// Seventeen files in sub make two pages, so the forward click leaves page one before row 1
		// is used.
		using(TestFolder folder=new TestFolder(new string[]{"sub/"}.Concat(Enumerable.Range(0,17).Select(i => "sub/"+i+".txt")).ToArray()))
		using(Window window=new Window())
		{
			window.Open(folder.In("sub"));
			window.Click("_bforward");
			window.Click("_menu");
			window.Do(window.MenuRow(1));
			Assert.Equal(new string[]{folder.Entry("sub/")},window.Listing.Cast<string>());
			window.TapCell(0);
			// Cell 0 being sub shows that the parent is listed from its first page.
			Assert.Equal("sub",window.Header);
		}
	}

	[Fact]
	public void RowTwoListsTheQuickLaunchFolderAndRowOneThenLeavesIt()
	{
		// The quick launch folder is LinkFolder beside the program. The link is made there and
		// deleted in finally; the folder itself is left in place.
		string link=Path.Combine(Window.ProgramFolder,"LinkFolder","notes.lnk");
		Directory.CreateDirectory(Path.GetDirectoryName(link));
		File.WriteAllText(link,"");
		try
		{
			using(Window window=new Window())
			{
				var root=window.Listing.Cast<string>().ToArray();
				window.Click("_menu");
				window.Do(window.MenuRow(2));
				// The entry is relative to the program folder and carries the # mark of a file.
				Assert.Equal(new string[]{"#LinkFolder\\notes.lnk"},window.Listing.Cast<string>());
				Assert.Equal("LinkFolder",window.Header);
				// var_lr is "1" while the quick launch folder is listed, and goes back to "0" once
				// row 1 returns to the root.
				Assert.Equal("1",window.Field("var_lr"));
				window.Click("_menu");
				window.Do(window.MenuRow(1));
				Assert.Equal(root,window.Listing.Cast<string>());
				Assert.Equal("0",window.Field("var_lr"));
			}
		}
		finally
		{
			File.Delete(link);
		}
	}

	[Fact]
	public void RowThreeDeletesTheSelectedFileOrFolderAfterYesAndNoLeavesIt()
	{
		using(TestFolder folder=new TestFolder("sub/","sub/in.txt","a.txt"))
		using(Window window=new Window())
		{
			window.Open(folder.Path);
			window.TapCell(1);
			window.Click("_menu");
			// The message starts with the Russian for "delete file"; No leaves both the file and
			// the listing unchanged.
			Assert.StartsWith("Удалить файл",window.Answer(window.MenuRow(3),"No"));
			Assert.True(File.Exists(folder.In("a.txt")));
			Assert.Equal(2,window.Listing.Count);
			// No new click on _menu comes before this tap, so the test expects the menu to be
			// still open after the No answer.
			window.Answer(window.MenuRow(3),"Yes");
			Assert.False(File.Exists(folder.In("a.txt")));
			Assert.Equal(new string[]{folder.Entry("sub/")},window.Listing.Cast<string>());
			window.TapCell(0);
			window.Click("_menu");
			// Here the message is the Russian for "delete folder", and the folder goes with its
			// contents, leaving the test folder empty.
			Assert.StartsWith("Удалить папку",window.Answer(window.MenuRow(3),"Yes"));
			Assert.False(Directory.Exists(folder.In("sub")));
			Assert.Empty(window.Listing);
		}
	}

	[Fact]
	public void RowFourRemembersAndRowFivePastesAFolderWithItsContentsOrAFile()
	{
		using(TestFolder folder=new TestFolder("dst/","src/","src/in.txt","src/deep/","src/deep/d.txt","a.txt"))
		using(Window window=new Window())
		{
			window.Click("_menu");
			// Pasting before anything is remembered fails in sub _cactive; Yes dismisses the
			// error, and the tap at x = 60 then closes the menu.
			Assert.StartsWith("An error occurred on sub _cactive.",window.Answer(window.MenuRow(5),"Yes"));
			window.Tap(60,250);
			// Copies the selected entry, opens dst (cell 0) and pastes into it.
			Action copyIntoDst=delegate()
			{
				window.Click("_menu");
				window.Do(window.MenuRow(4));
				// dst sorts first among the folders, so two taps on cell 0 open it.
				window.TapCell(0);
				window.TapCell(0);
				window.Click("_menu");
				window.Do(window.MenuRow(5));
			};
			window.Open(folder.Path);
			window.TapCell(1);
			copyIntoDst();
			// TestFolder writes each file's relative path as its text, so matching text shows that
			// the copy came from src, subfolders included.
			Assert.Equal("src/in.txt",File.ReadAllText(folder.In("dst/src/in.txt")));
			Assert.Equal("src/deep/d.txt",File.ReadAllText(folder.In("dst/src/deep/d.txt")));
			Assert.Equal(new string[]{folder.Entry("dst/src/")},window.Listing.Cast<string>());
			// The upward swipe returns to the test folder, where cell 2 is a.txt, after the
			// folders dst and src.
			window.Swipe(62,250,62,149);
			window.TapCell(2);
			copyIntoDst();
			Assert.Equal("a.txt",File.ReadAllText(folder.In("dst/a.txt")));
			// The pasted file follows the folder src in dst's listing.
			Assert.Equal(new string[]{folder.Entry("dst/src/"),folder.Entry("dst/a.txt")},window.Listing.Cast<string>());
		}
	}

	[Fact]
	public void RowSixShowsTheAboutTextAndATapHidesIt()
	{
		using(Window window=new Window())
		{
			window.Click("_menu");
			window.Do(window.MenuRow(6));
			Assert.True(window.Control("_aboutb").Visible);
			Assert.NotEmpty(window.Control("_aboutb").Text);
			window.Click("_aboutb");
			Assert.False(window.Control("_aboutb").Visible);
		}
	}

	[Fact]
	public void RowEightEndsTheProgram()
	{
		using(Window window=new Window())
		{
			window.Click("_menu");
			window.Do(window.MenuRow(8));
			// Row 8 ends the program's thread, which is waited for up to ten seconds.
			Assert.True(window.Ended(10000));
		}
	}
}
