/*
 * Checks settings that handlers write to XML files and later read back: a new home page goes into
 * both home files, Exit writes the help page back into home.xml and closes the window, and the
 * script-error toggle is stored and picked up by a newly built MainForm. The last test calls each
 * focus command and waits for focus on its control.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Galrevia.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void NewHomePageWritesTheChosenFileIntoBothHomeSettings()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				string chosen = browser.PathOf("Help/help.html");
				// Both the file dialog and the confirmation box are answered, so the test checks
				// that each appeared.
				Func<bool> picked = browser.ChooseFile("Open", chosen);
				Func<bool> told = browser.Dismiss("Home Page Changed");
				browser.Click("changeHome_Click");
				Assert.True(picked() && told());
				Assert.Equal(chosen, browser.Setting("XML/home.xml"));
				Assert.Equal(chosen, browser.Setting("XML/home2s.xml"));
			}
		}

		[Fact]
		public void ExitWritesTheHomePageBackIntoHomeAndEndsTheProgram()
		{
			using (Browser browser = new Browser(null, false))
			{
				// When the main window has a document, the private OnFileExit handler is invoked
				// by reflection, with the form as sender.
				browser.Answer(f => f is MainForm && f.Controls.OfType<WebBrowser>().First().Document != null, main =>
					typeof(MainForm).GetMethod("OnFileExit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(main, new object[] { main, EventArgs.Empty }));
				typeof(MainForm).Assembly.GetType("Galrevia.Program").GetMethod("Main").Invoke(null, new object[] { new string[0] });

				Assert.Equal(Browser.Install + "/Help/help.html", browser.Setting("XML/home.xml"));
				// After Main returns, no MainForm is left open.
				Assert.Empty(Application.OpenForms.OfType<MainForm>());
			}
		}

		[Fact]
		public void ScriptErrorSettingIsWrittenAndReadAtTheNextStart()
		{
			using (Browser browser = new Browser())
			{
				// TogFalse stores "0" and TogTrue stores "1". A MainForm built afterwards
				// suppresses script errors only when the setting is "1".
				foreach (string[] toggle in new[] { new[] { "TogFalse", "0" }, new[] { "TogTrue", "1" } })
				{
					Func<bool> told = browser.Dismiss("Javascript");
					browser.Click(toggle[0]);
					Assert.True(told());
					Assert.Equal(toggle[1], browser.Setting("XML/togtable.xml"));
					using (MainForm next = new MainForm())
					{
						Assert.Equal(toggle[1] == "1", next.Controls.OfType<WebBrowser>().First().ScriptErrorsSuppressed);
					}
				}
			}
		}

		[Fact]
		public void FocusCommandsMoveTheFocus()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				foreach (Tuple<string, Func<bool>> command in new[]
				{
					Tuple.Create<string, Func<bool>>("OnToolsFocusSearch_Click", () => browser.SearchBar.Focused),
					Tuple.Create<string, Func<bool>>("OnToolsFocusAddress_Click", () => browser.AddressBar.Focused),
					Tuple.Create<string, Func<bool>>("OnToolsFocusCombo_Click", () => browser.Get<ToolStripComboBox>("searchBox").Focused),
					Tuple.Create<string, Func<bool>>("OnToolsFocusDoc_Click", () => browser.View.Focused),
				})
				{
					browser.Click(command.Item1);
					// Polls until the focus lands, and names the command if it never does.
					Assert.True(Browser.WaitFor(command.Item2), command.Item1);
				}
			}
		}
	}
}
