/*
 * Checks the window the program first shows: the root listing and the settings read from
 * config.ini. It also checks that a missing config.ini raises an error in sub _init and the window
 * still appears.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartListsTheRootFoldersFirstThenFilesWithTheSettingsOfConfigIni()
	{
		string[] config=File.ReadAllLines(Path.Combine(Window.ProgramFolder,"config.ini"));
		using(Window window=new Window())
		{
			// Folders are named "\" plus their name and files "#\" plus their name, each group
			// sorted ignoring case, folders first.
			var expected=Directory.GetDirectories("/").Select(d => "\\"+Path.GetFileName(d)).OrderBy(d => d,StringComparer.OrdinalIgnoreCase)
				.Concat(Directory.GetFiles("/").Select(f => "#\\"+Path.GetFileName(f)).OrderBy(f => f,StringComparer.OrdinalIgnoreCase));
			Assert.Equal(expected,window.Listing.Cast<string>());
			Assert.Equal("",window.Header);
			// The eighth and seventh config.ini lines set two private fields, the ninth the
			// header's font size and the third its R,G,B colour.
			Assert.Equal(config[7],window.Field("var_lennm"));
			Assert.Equal(config[6],window.Field("var_mpoffset"));
			Assert.Equal(float.Parse(config[8]),window.Control("_txtlabel").Font.Size);
			Assert.Equal(config[2],string.Join(",",window.Control("_txtlabel").ForeColor.R,window.Control("_txtlabel").ForeColor.G,window.Control("_txtlabel").ForeColor.B));
			Assert.All(new string[]{"_back","_mup","_menu","_bforward","_txtlabel"},b => Assert.True(window.Control(b).Visible));
			Assert.False(window.Control("_aboutb").Visible);
		}
	}

	[Fact]
	public void StartWithoutConfigIniShowsTheErrorOfSubInitAndGoesOn()
	{
		string config=Path.Combine(Window.ProgramFolder,"config.ini");
		// Moving config.ini aside makes sub _init fail; finally moves it back even when an
		// assertion fails.
		File.Move(config,config+".away");
		try
		{
			// The form is not waited for here, since the error dialog is answered first.
			using(Window window=new Window(false))
			{
				Assert.StartsWith("An error occurred on sub _init.",window.AnswerDialog("No"));
				window.WaitShown();
				// After No the program goes on and lists the root, which holds tmp.
				Assert.Contains("\\tmp",window.Listing.Cast<string>());
			}
		}
		finally
		{
			File.Move(config+".away",config);
		}
	}
}
