/*
 * Checks start-up against settings planted through the Browser setup callback before the window is
 * shown.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Galrevia.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartResetsCounterEmptiesResultsAndReadsScriptErrorSetting()
		{
			// The callback plants a counter of 7, a script-error setting of 0 and a leftover
			// results page. After start, the counter reads 1, the HTML folder is empty and script
			// errors are not suppressed.
			using (Browser browser = new Browser(b =>
			{
				b.WriteSetting("XML/numeral.xml", "7");
				b.WriteSetting("XML/togtable.xml", "0");
				File.WriteAllText(b.PathOf("HTML/basic3.html"), "<html></html>");
			}))
			{
				Assert.Equal("1", browser.Setting("XML/numeral.xml"));
				Assert.Empty(Directory.GetFiles(browser.PathOf("HTML")));
				Assert.False(browser.Get<bool>("ident"));
				Assert.False(browser.Get<WebBrowser>("webBrowser1").ScriptErrorsSuppressed);
			}
		}

		[Fact]
		public void StartWithAnEmptyHomeFileOpensTheWindow()
		{
			// An empty home.xml still lets the window open.
			using (Browser browser = new Browser(b => File.WriteAllText(b.PathOf("XML/home.xml"), "")))
			{
				Assert.True(browser.Form.Visible);
			}
		}
	}
}
