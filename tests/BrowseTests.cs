/*
 * Drives the file browser through Window and TestFolder. Each test makes a folder of its own,
 * walks to it from the root with Open, then taps grid cells, clicks buttons and swipes. It checks
 * the _darr listing, the header label, programs started and error dialogs. Folders are listed
 * before files, sixteen to a page.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

public class BrowseTests
{
	[Fact]
	public void FirstTapSelectsAFolderAndTheSecondOpensIt()
	{
		using(TestFolder folder=new TestFolder("sub/","sub/inner.txt","a.txt"))
		using(Window window=new Window())
		{
			window.Open(folder.Path);
			// Folders come before files, so sub is cell 0 and a.txt is cell 1, although "a" sorts
			// before "s".
			Assert.Equal(new string[]{folder.Entry("sub/"),folder.Entry("a.txt")},window.Listing.Cast<string>());
			window.TapCell(1);
			Assert.Equal("a.txt",window.Header);
			window.TapCell(0);
			Assert.Equal("sub",window.Header);
			// Selecting a folder only changes the header; the listing keeps its two entries until
			// the second tap.
			Assert.Equal(2,window.Listing.Count);
			window.TapCell(0);
			Assert.Equal(new string[]{folder.Entry("sub/inner.txt")},window.Listing.Cast<string>());
			Assert.Equal("sub",window.Header);
		}
	}

	[Fact]
	public void SecondTapOnAFileStartsIt()
	{
		using(TestFolder folder=new TestFolder())
		using(Window window=new Window())
		{
			// The script marks its start by creating the file "started", which the test can see
			// from outside the program.
			File.WriteAllText(folder.In("run.sh"),"#!/bin/sh\ntouch \""+folder.In("started")+"\"\n");
			Process.Start("chmod","+x "+folder.In("run.sh")).WaitForExit();
			window.Open(folder.Path);
			window.TapCell(0);
			Assert.False(File.Exists(folder.In("started")));
			window.TapCell(0);
			// The program is started through the shell, not on the window's thread, so the test
			// polls up to 100 times at 50 ms, five seconds in all, for the mark.
			for(int i=0;i<100 && !File.Exists(folder.In("started"));i++)
				Thread.Sleep(50);
			Assert.True(File.Exists(folder.In("started")));
		}
	}

	[Fact]
	public void ButtonsAndSwipesOverHundredPixelsTurnPages()
	{
		using(TestFolder folder=new TestFolder(Enumerable.Range(0,20).Select(i => "file"+i.ToString("00")+".txt").ToArray()))
		using(Window window=new Window())
		{
			window.Open(folder.Path);
			window.Click("_bforward");
			window.TapCell(0);
			// With sixteen cells a page, index 16 (file16) is cell 0 of page two, and cell 3 there
			// is file19.
			Assert.Equal("file16.txt",window.Header);
			window.TapCell(3);
			Assert.Equal("file19.txt",window.Header);
			// Page two is the last one, so a further forward click stays on it.
			window.Click("_bforward");
			window.TapCell(0);
			Assert.Equal("file16.txt",window.Header);
			// A rightward swipe of 121 - 20 = 101 pixels goes back a page, and the leftward one of
			// 151 - 50 = 101 pixels goes forward.
			window.Swipe(20,240,121,240);
			window.TapCell(0);
			Assert.Equal("file00.txt",window.Header);
			window.Swipe(151,240,50,240);
			window.TapCell(1);
			Assert.Equal("file17.txt",window.Header);
			window.Click("_back");
			window.TapCell(1);
			Assert.Equal("file01.txt",window.Header);
			// A swipe of exactly 100 pixels turns no page, so cell 2 of the first page is still
			// file02.
			window.Swipe(20,240,120,240);
			window.TapCell(2);
			Assert.Equal("file02.txt",window.Header);
		}
	}

	[Fact]
	public void SwipeUpShowsTheParentFolderAndNothingAboveTheRoot()
	{
		using(TestFolder folder=new TestFolder("sub/"))
		using(Window window=new Window())
		{
			var root=window.Listing.Cast<string>().ToArray();
			// The pointer goes up 250 - 149 = 101 pixels; at the root this leaves the listing as
			// it was.
			window.Swipe(62,250,62,149);
			Assert.Equal(root,window.Listing.Cast<string>());
			window.Open(folder.In("sub"));
			window.Swipe(62,250,62,149);
			Assert.Equal(new string[]{folder.Entry("sub/")},window.Listing.Cast<string>());
			// The parent's header is the last part of its path, the generated b4p- folder name.
			Assert.Equal(Path.GetFileName(folder.Path),window.Header);
		}
	}

	[Fact]
	public void DetailsShowAFolderOrAFileWithItsSizeAndATapHidesThem()
	{
		using(TestFolder folder=new TestFolder("sub/","a.txt"))
		using(Window window=new Window())
		{
			window.Open(folder.Path);
			window.TapCell(0);
			window.Click("_mup");
			Assert.True(window.Control("_aboutb").Visible);
			// The message is the Russian word for folder, a line break and the name.
			Assert.Equal("Папка\r\nsub",window.Control("_aboutb").Text);
			window.Click("_aboutb");
			Assert.False(window.Control("_aboutb").Visible);
			window.TapCell(1);
			window.Click("_mup");
			// a.txt holds its own name, five characters, hence the size of 5; the file label has a
			// space before its line break.
			Assert.Equal("Файл \r\na.txt\r\nРазмер: 5 байт",window.Control("_aboutb").Text);
		}
	}

	[Fact]
	public void DetailsOnAnEmptyCellShowTheErrorAndTheProgramGoesOn()
	{
		using(TestFolder folder=new TestFolder("a.txt"))
		using(Window window=new Window())
		{
			window.Open(folder.Path);
			// Cell 5 lies past the only entry, so sub _mup_click fails. Answering Yes lets the
			// program carry on, as the next tap shows.
			window.TapCell(5);
			Assert.StartsWith("An error occurred on sub _mup_click.",window.Answer(window.ClickAction("_mup"),"Yes"));
			window.TapCell(0);
			Assert.Equal("a.txt",window.Header);
		}
	}
}
