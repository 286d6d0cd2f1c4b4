/*
 * Drives the main browser window through the Browser test helper. Each test writes local pages
 * with Page, calls a named MainForm handler through Click, then checks the loaded address from
 * Loaded, the status text, setting files, or windows caught by Dismiss, Answer and ChooseFile.
 * Every dialog expectation is registered before the Click that raises it, and its returned
 * function is read only after the click returns. Two tests start the program through Program.Main
 * by reflection, so start arguments and the home setting written on close are covered too.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace Galrevia.Tests
{
	public class PageTests
	{
		/// <summary>
		/// PageA has a plain link to b.html and a target='_blank' link to c.html. ClickText finds
		/// the links by the texts "To B" and "C in a new window", and the select-all test expects
		/// this page's text on the clipboard.
		/// </summary>
		const string PageA = "<html><head><title>Page A</title></head><body><p>Text of A.</p><a href='b.html'>To B</a> <a href='c.html' target='_blank'>C in a new window</a></body></html>";
		const string PageB = "<html><head><title>Page B</title></head><body>Text of B.</body></html>";
		const string PageC = "<html><head><title>Page C</title></head><body>Text of C.</body></html>";

		[Fact]
		public void StartOnAPageGivenAsLastArgumentThenClosingWritesHomeBack()
		{
			// The start page is passed once as the only argument and once as the second of two, so
			// Main must take the last argument. The placeholder "PAGE" is swapped for the real
			// address when Main is invoked.
			foreach (string[] start in new[] { new[] { "PAGE" }, new[] { "X", "PAGE" } })
			{
				using (Browser browser = new Browser(null, false))
				{
					string page = browser.Page("a.html", PageA);
					string shown = null, home = null;
					// Takes the first WebBrowser among the form's direct child controls.
					Func<Form, WebBrowser> web = f => f.Controls.OfType<WebBrowser>().First();
					// The callback runs once a MainForm's WebBrowser has a Document, so a page is
					// loaded by then. It records the shown address and the home setting at that
					// moment, then closes the window so the test can go on after Main.
					browser.Answer(f => f is MainForm && web(f).Document != null, main =>
					{
						shown = web(main).Url.AbsoluteUri;
						home = browser.Setting("XML/home.xml");
						main.Close();
					});
					// Program.Main is found by reflection in the MainForm assembly and receives
					// the argument array with the placeholder replaced.
					typeof(MainForm).Assembly.GetType("Galrevia.Program").GetMethod("Main").Invoke(null, new object[] { start.Select(a => a == "PAGE" ? page : a).ToArray() });

					// While the window was open, home.xml held the start page. Once Main has
					// returned, it holds the help page under Install again.
					Assert.Equal(page, shown);
					Assert.Equal(page, home);
					Assert.Equal(Browser.Install + "/Help/help.html", browser.Setting("XML/home.xml"));
				}
			}
		}

		[Fact]
		public void AddressBarEnterAndGoOpenTheAddressAndTheBarFollowsThePage()
		{
			using (Browser browser = new Browser())
			{
				string a = browser.Page("a.html", PageA);
				string b = browser.Page("b.html", PageB);
				browser.Loaded();
				browser.AddressBar.Text = a;
				// The address bar's KeyDown handler is called directly with a Return key event, as
				// if Enter were pressed.
				browser.Click("toolStripTextBox1_KeyDown", new KeyEventArgs(Keys.Return));
				Assert.Equal(a, browser.Loaded());

				// A plain file path is typed here. The expected load is that path's file URI, so
				// Go turns a path into an address.
				browser.AddressBar.Text = browser.PathOf("b.html");
				browser.Click("goButton_Click");
				Assert.Equal(new Uri(browser.PathOf("b.html")).AbsoluteUri, browser.Loaded());

				// An address without a scheme goes to the browser as typed.
				browser.Open(a);
				browser.AddressBar.Text = "b.html";
				browser.Click("toolStripTextBox1_KeyDown", new KeyEventArgs(Keys.Return));
				// The loaded address ends up as b, so the typed "b.html" resolved against page a's
				// folder. WaitFor polls because the load finishes after the click.
				Assert.True(Browser.WaitFor(() => browser.Loaded() == b));

				browser.Open(a);
				browser.ClickText("To B");
				Browser.WaitFor(() => browser.Loaded() == b);
				// After a link click, the address bar shows the new page's URI string.
				Assert.Equal(new Uri(b).ToString(), browser.AddressBar.Text);
			}
		}

		[Fact]
		public void BackAndForwardMoveThroughTheHistory()
		{
			using (Browser browser = new Browser())
			{
				string a = browser.Page("a.html", PageA);
				string b = browser.Page("b.html", PageB);
				browser.Loaded();
				// Two navigations give the history a then b. Back must return to a, and Forward to
				// b again.
				browser.Open(a);
				browser.Open(b);
				browser.Click("backButton_Click");
				Assert.Equal(a, browser.Loaded());
				browser.Click("forwardButton_Click");
				Assert.Equal(b, browser.Loaded());
			}
		}

		[Fact]
		public void StopEndsTheLoadUnderWayAndRefreshReloadsTheAddress()
		{
			// Port 0 lets the system pick a free loopback port. The listener never accepts or
			// answers, so a navigation to it stays under way until Stop ends it.
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			try
			{
				using (Browser browser = new Browser())
				{
					browser.Loaded();
					string slow = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
					browser.Web.Navigate(slow);
					// The wait lasts until the browser has taken the slow address, so Stop hits a
					// load that is still in progress.
					Browser.WaitFor(() => browser.Web.Url != null && browser.Web.Url.AbsoluteUri == slow);
					browser.Click("stopButton_Click");
					// After Stop, the address stays the slow one, the body holds a "stopped"
					// message and the status reads "Stopped".
					Assert.Equal(slow, browser.Loaded());
					Assert.Contains("stopped", browser.Web.Document.Body.OuterText);
					Assert.Equal("Stopped", browser.Status);

					string a = browser.Page("a.html", PageA);
					browser.Open(a);
					// a.html is rewritten with PageB's markup under the same name. Seeing the
					// title "Page B" then proves that Refresh read the file again.
					browser.Page("a.html", PageB);
					browser.Click("refreshButton_Click");
					Browser.WaitFor(() => browser.Web.Document != null && browser.Web.DocumentTitle == "Page B");
					Assert.Equal("Page B", browser.Web.DocumentTitle);
				}
			}
			finally
			{
				// Runs even when an assertion fails, so the port is always released.
				silent.Stop();
			}
		}

		[Fact]
		public void HomeButtonAndViewHomeOpenTheHomePage()
		{
			using (Browser browser = new Browser())
			{
				string a = browser.Page("a.html", PageA);
				string b = browser.Page("b.html", PageB);
				// Only home2s.xml is pointed at the b page here. Both the Home button and View
				// Home then load b, so both read that setting.
				browser.WriteSetting("XML/home2s.xml", Browser.Install + "/b.html");
				browser.Open(a);
				browser.Click("homeButton_Click");
				Assert.Equal(b, browser.Loaded());
				browser.Open(a);
				browser.Click("OnViewHome_Click");
				Assert.Equal(b, browser.Loaded());
			}
		}

		[Fact]
		public void BrowseDesktopOpensAFileInTheBrowserAndAnImageInTheImageViewer()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				File.WriteAllText(browser.PathOf("notes.txt"), "Notes of the day");
				// ChooseFile is set up before the click so it answers the Open dialog with
				// notes.txt. A text file loads in the browser itself, under its file URI.
				Func<bool> chosen = browser.ChooseFile("Open", browser.PathOf("notes.txt"));
				browser.Click("openDesktopMenuItem_Click");
				Assert.True(chosen());
				Assert.Equal(new Uri(browser.PathOf("notes.txt")).AbsoluteUri, browser.Loaded());
				Assert.Contains("Notes of the day", browser.Web.Document.Body.OuterText);

				// A blank PNG goes through the same menu command but opens in a separate image
				// viewer, found by its window title. The callback reads the viewer's first status
				// item and closes the viewer.
				new System.Drawing.Bitmap(720, 480).Save(browser.PathOf("photo.png"), System.Drawing.Imaging.ImageFormat.Png);
				string opened = null;
				browser.ChooseFile("Open", browser.PathOf("photo.png"));
				browser.Answer("PRIBETOR-Voyager Image Viewer (Scale to 360)", viewer =>
				{
					opened = viewer.Controls.OfType<StatusStrip>().Single().Items[0].Text;
					viewer.Close();
				});
				browser.Click("openDesktopMenuItem_Click");
				// The expected status has two spaces after the colon.
				Assert.Equal("Image Opened:  photo.png", opened);
			}
		}

		[Fact]
		public void SaveAsPageSetupPrintAndPreviewSetTheStatusBeforeTheBrowsersDialog()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				// Each row pairs a handler with the status text it must show.
				foreach (string[] command in new[]
				{
					new[] { "saveAsToolStripMenuItem_Click", "Save Document or Page Offline" },
					new[] { "pageSetupToolStripMenuItem_Click", "Page Setup" },
					new[] { "printToolStripMenuItem_Click", "Print Dialog" },
					new[] { "printPreviewToolStripMenuItem_Click", "Print Preview" },
					new[] { "printButton_Click", "Printing Your Document" },
				})
				{
					// Mono's WebBrowser has none of these dialogs: it throws NotImplementedException.
					Exception thrown = Record.Exception(() => browser.Click(command[0]));
					// The status is checked after the throw, so each handler has to set it before
					// calling the browser's dialog.
					Assert.IsType<NotImplementedException>(thrown.InnerException);
					Assert.Equal(command[1], browser.Status);
				}
			}
		}

		[Fact]
		public void PropertiesOfALocalFileGiveItsNamePathAndSize()
		{
			using (Browser browser = new Browser())
			{
				browser.Open(browser.Page("a.html", PageA));
				// 2500 one-byte characters make a 2500-byte file, which the properties text shows
				// as 2.5 KB, so 1000 bytes count as a KB.
				File.WriteAllText(browser.PathOf("big.txt"), new string('x', 2500));
				foreach (string name in new[] { "a.html", "big.txt" })
				{
					// The Properties command reads the address from the bar, so the bar is given
					// each file's URI in turn.
					browser.AddressBar.Text = new Uri(Browser.Install + "/" + name).ToString();
					Func<bool> shown = browser.Dismiss("Properties (Offline Files)");
					browser.Click("propertiesToolStripMenuItem_Click");
					Assert.True(shown());
				}
				// PropertiesText is read once, after both dialogs. It still holds a.html's title
				// along with big.txt's name, size and path.
				string text = browser.Get<string>("PropertiesText");
				Assert.Contains("Title = Page A", text);
				Assert.Contains("Name = big.txt", text);
				Assert.Contains("Size = 2.5 KB", text);
				Assert.Contains("Path = " + browser.PathOf("big.txt"), text);
				Assert.Equal("File Properties", browser.Status);
			}
		}

		[Fact]
		public void PropertiesExplainEmptyBlankAndInternetAddresses()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				// Each row gives an address bar text and the dialog title expected: an empty
				// address and about:blank get an error box, and an http address gets the Internet
				// Files dialog.
				foreach (string[] address in new[] { new[] { "", "Error" }, new[] { "about:blank", "Error" }, new[] { "http://example.com/", "Properties (Internet Files)" } })
				{
					browser.AddressBar.Text = address[0];
					Func<bool> shown = browser.Dismiss(address[1]);
					browser.Click("propertiesToolStripMenuItem_Click");
					Assert.True(shown(), address[0]);
				}
			}
		}

		[Fact]
		public void SelectAllAndCopyPutsThePageTextOnTheClipboard()
		{
			using (Browser browser = new Browser())
			{
				browser.Open(browser.Page("a.html", PageA));
				browser.Click("OnEditSelectAllDoc");
				// With the brackets removed, the expected text is "Text of A.\nTo B C in a new
				// window": the paragraph ends in a newline, and the two links keep the space
				// between them.
				Assert.Equal("Text of A.\n[To B] [C in a new window]".Replace("[", "").Replace("]", ""), Clipboard.GetText());
			}
		}

		[Fact]
		public void MarkPageSavesTitleAndClickedSpotSetScrollsBackAndDeleteRemovesMarks()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				// Eighty paragraphs make the page long enough to need scrolling.
				browser.Open(browser.Page("long.html", "<html><head><title>Long</title></head><body>" + string.Concat(Enumerable.Range(0, 80).Select(i => "<p>line " + i + "</p>")) + "</body></html>"));
				browser.Dismiss("Page Marking");
				browser.Click("OnMark");
				browser.ClickText("line 3");
				Assert.Contains("Long", File.ReadAllText(browser.PathOf("XML2/Long1.xml")));
				Assert.Contains("<string>0 0</string>", File.ReadAllText(browser.PathOf("XML2/Long2.xml")));

				// The caret is moved to the end of the view first, so a SelectionStart of 0 after
				// OnSet shows that Set moved it back.
				browser.View.Select(browser.View.TextLength, 0);
				browser.Click("OnSet");
				Assert.Equal(0, browser.View.SelectionStart);

				// A title holding a slash names the marks with "_" in its place.
				browser.Open(browser.Page("half.html", "<html><head><title>Sales 1/2</title></head><body>Half year</body></html>"));
				browser.Dismiss("Page Marking");
				browser.Click("OnMark");
				// For example, the title "Sales 1/2" with mark 1 gives the file name "Sales
				// 1_21.xml".
				Assert.Contains("Sales 1/2", File.ReadAllText(browser.PathOf("XML2/Sales 1_21.xml")));

				Func<bool> told = browser.Dismiss("Page Marking");
				// OnHistoryDump shows a Page Marking message and leaves the XML2 folder with no
				// files.
				browser.Click("OnHistoryDump");
				Assert.True(told());
				Assert.Empty(Directory.GetFiles(browser.PathOf("XML2")));
			}
		}

		[Fact]
		public void PageSourceWindowShowsTheHtmlAndCopiesSelectsAndSavesIt()
		{
			using (Browser browser = new Browser())
			{
				browser.Open(browser.Page("a.html", PageA));
				string shown = null, copied = null;
				// The Save As dialog opened from the source window's menu is answered with
				// source.txt.
				Func<bool> saved = browser.ChooseFile("Save As", browser.PathOf("source.txt"));
				browser.Answer("PRIBETOR-Voyager Page Source View", source =>
				{
					shown = Browser.All<RichTextBox>(source).Single().Text;
					// The source window's first menu holds Select All, Copy, Save As and Close.
					// They are clicked in that order, so Copy copies the whole text.
					Menu.MenuItemCollection items = source.Menu.MenuItems[0].MenuItems;
					items.Cast<MenuItem>().Single(m => m.Text == "Select All").PerformClick();
					items.Cast<MenuItem>().Single(m => m.Text == "Copy").PerformClick();
					copied = Clipboard.GetText();
					items.Cast<MenuItem>().Single(m => m.Text == "Save As").PerformClick();
					items.Cast<MenuItem>().Single(m => m.Text == "Close").PerformClick();
				});
				browser.Click("OnViewSource_Click");

				Assert.Equal(PageA, shown);
				Assert.Equal(PageA, copied);
				Assert.True(saved());
				// The saved file is compared after TrimEnd, so trailing whitespace in it does not
				// count.
				Assert.Equal(PageA, File.ReadAllText(browser.PathOf("source.txt")).TrimEnd());

				// A page without a title has its source shown too.
				const string untitled = "<html><body>No title</body></html>";
				browser.Open(browser.Page("untitled.html", untitled));
				browser.Answer("PRIBETOR-Voyager Page Source View", source =>
				{
					shown = Browser.All<RichTextBox>(source).Single().Text;
					source.Close();
				});
				browser.Click("OnViewSource_Click");
				Assert.Equal(untitled, shown);
			}
		}

		[Fact]
		public void WebSearchOpensTheChosenEnginesSearchForTheSearchBarText()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				browser.SearchBar.Text = "a b&c";
				foreach (string engine in new[] { "Bing", "Google" })
				{
					browser.Get<ToolStripComboBox>("searchBox").Text = engine;
					browser.Click("searchButton_Click");
					string expected = "http://www." + engine.ToLowerInvariant() + ".com/search?q=a+b%26c";
					Assert.True(Browser.WaitFor(() => browser.Web.Url != null && browser.Web.Url.AbsoluteUri == expected), engine);
					// Waiting for the load to finish before switching engines keeps the next check
					// from seeing the previous load.
					browser.Loaded();
				}
				browser.SearchBar.Text = "";
				// With an empty search bar, the search shows a "No Search Terms" message instead
				// of navigating.
				Func<bool> told = browser.Dismiss("No Search Terms");
				browser.Click("searchButton_Click");
				Assert.True(told());
			}
		}

		[Fact]
		public void HelpOpensTheHelpPage()
		{
			using (Browser browser = new Browser())
			{
				browser.Open(browser.Page("a.html", PageA));
				browser.Click("OnHelp");
				Assert.Equal(new Uri(Browser.Install + "/Help/help.html").AbsoluteUri, browser.Loaded());
				Assert.Equal("PRIBETOR-Voyager Help", browser.Web.DocumentTitle);
			}
		}

		[Fact]
		public void LinkClicksRecordTheAddressAndANewWindowLinkOpensHere()
		{
			using (Browser browser = new Browser())
			{
				string a = browser.Page("a.html", PageA);
				string b = browser.Page("b.html", PageB);
				string c = browser.Page("c.html", PageC);
				browser.Loaded();
				browser.Open(a);
				browser.ClickText("To B");
				// The url field holds the href as written in the page, not the resolved address.
				Assert.Equal("b.html", browser.Get<string>("url"));
				Assert.True(Browser.WaitFor(() => browser.Loaded() == b));

				browser.Open(a);
				browser.ClickText("C in a new window");
				Assert.Equal("c.html", browser.Get<string>("url"));
				Assert.True(Browser.WaitFor(() => browser.Loaded() == c));
				// The target='_blank' link still loads c in the same window, and exactly one
				// MainForm stays open.
				Assert.Single(Application.OpenForms.OfType<MainForm>());
			}
		}

		[Fact]
		public void ReadyImageShowsWhileLoadingAndStatusFollowsThePage()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				ToolStrip toolbar = browser.Get<ToolStrip>("toolStrip1");
				ToolStripLabel ready = browser.Get<ToolStripLabel>("blinker");
				int addedOn = 0;
				// Records which thread added an item to the toolbar, to compare with the test's
				// own thread.
				toolbar.ItemAdded += delegate { addedOn = System.Threading.Thread.CurrentThread.ManagedThreadId; };
				browser.AddressBar.Text = browser.Page("a.html", PageA);
				browser.Click("goButton_Click");
				// Right after Go, the blinker label is in the toolbar, and it was added on the
				// test's thread. After the load it is gone and the status reads "Done".
				Assert.Contains(ready, toolbar.Items.Cast<ToolStripItem>());
				Assert.Equal(System.Threading.Thread.CurrentThread.ManagedThreadId, addedOn);
				browser.Loaded();
				Assert.DoesNotContain(ready, toolbar.Items.Cast<ToolStripItem>());
				Assert.Equal("Done", browser.Status);

				// A title change while another handler waits on the worker still sets the title.
				browser.Get<System.ComponentModel.BackgroundWorker>("worker").RunWorkerAsync();
				browser.Click("webBrowser1_DocumentTitleChanged");
				Assert.EndsWith("Page A", browser.Form.Text);
			}
		}
	}
}
