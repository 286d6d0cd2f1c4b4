/*
 * Runs the desktop searches without their folder dialogs: it sets the private folder field each
 * button handler would fill, then runs the form's general worker and the search's own worker in
 * turn. Tree builds a fixed docs tree with two broken symbolic links. Search checks that the
 * results page basicN.html was loaded and that numeral.xml moved from N to N+1, and returns the
 * sorted file names the page links to. contentB_Click switches matching from file names to file
 * contents.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace Galrevia.Tests
{
	public class SearchTests
	{
		/// <summary>
		/// A folder tree: docs/ with files at every level down to four below, and a *_files
		/// folder. Returns the full path of docs.
		/// </summary>
		static string Tree(Browser browser)
		{
			string docs = Path.Combine(browser.Root, "docs");
			foreach (string[] file in new[]
			{
				new[] { "report.txt", "annual report of sales figures " },
				new[] { "notes.md", "meeting notes on sales " },
				new[] { "sub1/report2.txt", "second report " },
				new[] { "sub1/sub2/plan.txt", "annual plan of sales work " },
				new[] { "sub1/sub2/sub3/report3.txt", "third report of sales " },
				new[] { "sub1/sub2/sub3/sub4/report4.txt", "fourth report of sales " },
				new[] { "page_files/report5.txt", "saved report of sales " },
			})
			{
				// Creates each file's folder first, so deep paths such as sub1/sub2/sub3/sub4
				// exist before writing.
				string path = Path.Combine(docs, file[0]);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, file[1]);
			}
			// A link to a file that is gone: a file the searches cannot read, and skip.
			System.Diagnostics.Process.Start("ln", "-s gone.txt '" + Path.Combine(docs, "sub1/link.txt") + "'").WaitForExit();
			System.Diagnostics.Process.Start("ln", "-s gone.txt '" + Path.Combine(docs, "link.txt") + "'").WaitForExit();
			return docs;
		}

		/// <summary>
		/// Runs a desktop search from just behind its folder dialog: the chosen folder goes into
		/// the field the handler sets, then the handler's two workers run. Returns the names of
		/// the files the results page links to.
		/// </summary>
		static string[] Search(Browser browser, string choice, string searchWorker, string folder)
		{
			// Without a counter file, the expected number is 1: the results go to basic1.html, and
			// the counter becomes 2.
			string number = File.Exists(browser.PathOf("XML/numeral.xml")) ? browser.Setting("XML/numeral.xml") : "1";
			// Sets the private instance field named by choice on the form, standing in for the
			// folder dialog's answer.
			typeof(MainForm).GetField(choice, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(browser.Form, folder);
			// The general worker runs first, then the search worker. Each is waited on until it
			// stops, so they never overlap.
			foreach (string name in new[] { "worker", searchWorker })
			{
				BackgroundWorker worker = browser.Get<BackgroundWorker>(name);
				worker.RunWorkerAsync();
				Browser.WaitFor(() => !worker.IsBusy);
			}
			Assert.Equal(new Uri(Browser.Install + "/HTML/basic" + number + ".html").AbsoluteUri, browser.Loaded());
			Assert.Equal((int.Parse(number) + 1).ToString(), browser.Setting("XML/numeral.xml"));
			return Regex.Matches(File.ReadAllText(browser.PathOf("HTML/basic" + number + ".html")), "<a href='file:///([^']*)'>").Cast<Match>()
				.Select(m => Path.GetFileName(System.Net.WebUtility.HtmlDecode(m.Groups[1].Value))).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void FolderSearchListsTheFilesMatchingByNameOrContentAndTheSubfolders()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				string docs = Tree(browser);
				browser.SearchBar.Text = "REPORT";
				// "REPORT" matches report.txt by name regardless of case. Only the top level is
				// searched: sub1 is listed as a subfolder, but page_files is not.
				Assert.Equal(new[] { "report.txt", "sub1" }, Search(browser, "choicePassFolder", "folderWorker", docs));
				browser.Click("contentB_Click");
				browser.SearchBar.Text = "Sales";
				// Matching by content, "Sales" finds notes.md and report.txt. The broken link.txt
				// is skipped.
				Assert.Equal(new[] { "notes.md", "report.txt", "sub1" }, Search(browser, "choicePassFolder", "folderWorker", docs));
			}
		}

		[Fact]
		public void RecursiveSearchGoesThreeLevelsDownAndSkipsFilesFolders()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				browser.SearchBar.Text = "report";
				string docs = Tree(browser);
				// Levels are counted below docs: report3.txt in sub1/sub2/sub3 is found, but
				// report4.txt, one level deeper, and report5.txt in page_files are not.
				Assert.Equal(new[] { "report.txt", "report2.txt", "report3.txt" }, Search(browser, "choicePassRecursive", "recursiveWorker", docs));
				// Without the counter file the count starts again at 1.
				File.Delete(browser.PathOf("XML/numeral.xml"));
				browser.Click("contentB_Click");
				browser.SearchBar.Text = "sales";
				Assert.Equal(new[] { "notes.md", "plan.txt", "report.txt", "report3.txt" }, Search(browser, "choicePassRecursive", "recursiveWorker", docs));
			}
		}

		[Fact]
		public void KeywordSearchFindsFilesHoldingAllTheWords()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				browser.SearchBar.Text = "Annual sales";
				File.Delete(browser.PathOf("XML/numeral.xml"));
				// Both words must occur, in any case: report.txt and plan.txt hold "annual" and
				// "sales", while notes.md lacks "annual". plan.txt sits two folders down.
				Assert.Equal(new[] { "plan.txt", "report.txt" }, Search(browser, "choicePassKeyword", "keywordWorker", Tree(browser)));
			}
		}

		[Fact]
		public void FilenameAndYearAndKeywordAndYearMatchTheCreationYear()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				string docs = Tree(browser);
				// The year is read from a file just made, so it matches the creation year of the
				// tree's files.
				string year = new FileInfo(Path.Combine(docs, "report.txt")).CreationTime.Year.ToString();
				browser.SearchBar.Text = "report " + year;
				// The name-and-year search returns the same three files as the recursive name
				// search, so it reaches the same depth.
				Assert.Equal(new[] { "report.txt", "report2.txt", "report3.txt" }, Search(browser, "choicePassFilename", "filenameCreationWorker", docs));
				browser.SearchBar.Text = "report 1999";
				Assert.Empty(Search(browser, "choicePassFilename", "filenameCreationWorker", docs));
				browser.SearchBar.Text = "sales " + year;
				Assert.Equal(new[] { "notes.md", "plan.txt", "report.txt", "report3.txt" }, Search(browser, "choicePassContent", "contentCreationWorker", docs));
			}
		}

		[Fact]
		public void SearchesRefuseAnEmptyBarTooManyKeywordsAndOtherThanTwoEntries()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				// Each row gives a handler, the search bar text and the expected message title.
				// Four words exceed the keyword limit, and one or three entries fail the year
				// searches' need for exactly two.
				foreach (string[] refused in new[]
				{
					new[] { "folderButton_Click", "", "Search Term Necessary" },
					new[] { "recursiveButton_Click", "", "Search Term Necessary" },
					new[] { "keyword_Click", "", "Search Term Necessary" },
					new[] { "keyword_Click", "one two three four", "Maximum Keywords" },
					new[] { "OnFilenameCreation_Click", "report", "Two Entries Required" },
					new[] { "OnContentCreation_Click", "sales 2020 more", "Two Entries Required" },
				})
				{
					browser.SearchBar.Text = refused[1];
					Func<bool> told = browser.Dismiss(refused[2]);
					browser.Click(refused[0]);
					Assert.True(told(), refused[0] + " '" + refused[1] + "'");
				}
			}
		}

		[Fact]
		public void FilenameAndContentTogglesKeepOneChecked()
		{
			using (Browser browser = new Browser())
			{
				ToolStripButton filename = browser.Get<ToolStripButton>("filenameB");
				ToolStripButton content = browser.Get<ToolStripButton>("contentB");
				// Each toggle is clicked twice in a row. The second click leaves the same state,
				// so a click checks its own button and clears the other instead of flipping.
				foreach (string[] click in new[] { new[] { "contentB_Click", "content" }, new[] { "contentB_Click", "content" }, new[] { "filenameB_Click", "filename" }, new[] { "filenameB_Click", "filename" } })
				{
					browser.Click(click[0]);
					Assert.Equal(click[1] == "filename", filename.Checked);
					Assert.Equal(click[1] == "content", content.Checked);
				}
			}
		}

		[Fact]
		public void FindInPageExplainsItself()
		{
			using (Browser browser = new Browser())
			{
				// The expected title includes the quotation marks.
				Func<bool> told = browser.Dismiss("\"Find in Page\" Function");
				browser.Click("findButtonMsg_Click");
				Assert.True(told());
			}
		}
	}
}
