/*
 * Tests the bookmark commands of MainForm through the Browser harness, which works in a temporary
 * copy of the install folder. Each test queues an Answer for the popup's caption before it calls
 * the handler with Click. The handler shows the popup modally, so only the Answer timer, ticking
 * inside that modal loop, can fill the popup in and close it. Results are checked in the .xml
 * files and folders under Bookmarks, not in the form.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Galrevia.Tests
{
	public class BookmarkTests
	{
		const string AddCaption = "PRIBETOR-Voyager Add Bookmark";

		/// <summary>
		/// Assumes the popup's first three text boxes, in Controls order, are nickname, path and
		/// folder; a popup with fewer boxes throws.
		/// </summary>
		static void Fill(Form popup, string nickname, string path, string folder)
		{
			TextBox[] boxes = popup.Controls.OfType<TextBox>().ToArray();
			boxes[0].Text = nickname;
			boxes[1].Text = path;
			boxes[2].Text = folder;
		}

		/// <summary>
		/// Clicks the item with this exact text under the popup's first top menu; First throws if
		/// no item matches.
		/// </summary>
		static void Menu(Form popup, string text)
		{
			popup.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().First(m => m.Text == text).PerformClick();
		}

		[Fact]
		public void ClearAndCancelSavesNothing()
		{
			using (Browser browser = new Browser())
			{
				browser.Answer(AddCaption, popup =>
				{
					Fill(popup, "News", "file:///news.html", "");
					popup.Controls.OfType<Button>().Single(b => b.Text == "Clear and Cancel").PerformClick();
				});
				browser.Click("AddBookmark_Click");
				browser.Answer(AddCaption, popup =>
				{
					Fill(popup, "News", "file:///news.html", "Work");
					// Choosing Folder before Clear and Cancel checks that a folder choice alone
					// creates nothing either.
					Menu(popup, "Folder");
					Menu(popup, "Clear and Cancel");
				});
				browser.Click("AddBookmark_Click");

				Assert.Empty(Directory.GetFileSystemEntries(browser.PathOf("Bookmarks")));
			}
		}

		[Fact]
		public void ClosingThePopupSavesInTheFolderOrNoFolderChosenFromItsMenu()
		{
			using (Browser browser = new Browser())
			{
				browser.Answer(AddCaption, popup =>
				{
					Fill(popup, "News", "file:///news.html", "Work");
					Menu(popup, "Folder");
					// Closing the popup, unlike Clear and Cancel, saves the bookmark.
					popup.Close();
				});
				browser.Click("AddBookmark_Click");
				browser.Answer(AddCaption, popup =>
				{
					Fill(popup, "Sport", "file:///sport.html", "Work");
					Menu(popup, "Folder");
					// No Folder wins over the Work typed in the box, so Sport is saved at the
					// root, as the assertions below check.
					Menu(popup, "No Folder");
					popup.Close();
				});
				browser.Click("AddBookmark_Click");

				Assert.Contains("file:///news.html", File.ReadAllText(browser.PathOf("Bookmarks/Work/News.xml")));
				Assert.Contains("file:///sport.html", File.ReadAllText(browser.PathOf("Bookmarks/Sport.xml")));
				Assert.False(File.Exists(browser.PathOf("Bookmarks/Work/Sport.xml")));

				// The nickname offered is the page title; a slash in it is saved as "_".
				browser.Open(browser.Page("half.html", "<html><head><title>Sales 1/2</title></head><body>Half year</body></html>"));
				browser.Answer(AddCaption, popup => popup.Close());
				browser.Click("AddBookmark_Click");
				Assert.Contains("/half.html", File.ReadAllText(browser.PathOf("Bookmarks/Sales 1_2.xml")));
			}
		}

		[Fact]
		public void OpenBookmarksListsTheRootBookmarksThenEachFolderWithItsOwn()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				Directory.CreateDirectory(browser.PathOf("Bookmarks/Work"));
				browser.WriteSetting("Bookmarks/Work/Sport.xml", "file:///sport.html");
				browser.WriteSetting("Bookmarks/News.xml", "file:///news.html");
				browser.Click("OpenBookmarks_Click");

				// The list is written as Bookmarks.html in the install folder and then loaded, so
				// the address is compared in the program's C: form.
				Assert.Equal(new System.Uri(Browser.Install + "/Bookmarks.html").AbsoluteUri, browser.Loaded());
				string page = File.ReadAllText(browser.PathOf("Bookmarks.html"));
				int news = page.IndexOf("<a href='file:///news.html'>News</a>");
				int work = page.IndexOf("> Work<br>");
				int sport = page.IndexOf("<a href='file:///sport.html'>Sport</a>");
				// Root bookmarks come before the Work folder line, and Sport follows under it; the
				// page text is the failure message.
				Assert.True(news > 0 && work > news && sport > work, page);
			}
		}

		[Fact]
		public void DeleteBookmarkDeleteFolderAndMoveBookmarkChangeTheBookmarkFiles()
		{
			using (Browser browser = new Browser())
			{
				browser.Loaded();
				foreach (string folder in new[] { "Work", "Home", "Old" })
				{
					Directory.CreateDirectory(browser.PathOf("Bookmarks/" + folder));
				}
				foreach (string bookmark in new[] { "News", "Work/News", "Work/Sport", "Old/Gone" })
				{
					browser.WriteSetting("Bookmarks/" + bookmark + ".xml", "file:///" + bookmark + ".html");
				}
				foreach (string[] change in new[]
				{
					new[] { "MoveBookmark_Click", "PRIBETOR-Voyager Move Bookmark", "Sport", "Work", "Home" },
					new[] { "DeleteBookmark_Click", "PRIBETOR-Voyager Delete Bookmark - Single File", "News" },
					new[] { "DeleteFolder_Click", "PRIBETOR-Voyager Delete Bookmark - Folder", "Old" },
				})
				{
					browser.Answer(change[1], popup =>
					{
						TextBox[] boxes = popup.Controls.OfType<TextBox>().ToArray();
						// Box i gets change[2 + i]: the move popup gets Sport, Work and Home, and
						// each delete popup gets one name.
						for (int i = 0; i < boxes.Length; i++)
						{
							boxes[i].Text = change[2 + i];
						}
						popup.Close();
					});
					browser.Click(change[0]);
				}

				// Only Home/Sport.xml may remain: deleting News removes both the root copy and the
				// Work copy, and deleting Old removes Gone with it.
				Assert.Equal(new[] { "Home/Sport.xml" }, Directory.GetFiles(browser.PathOf("Bookmarks"), "*", SearchOption.AllDirectories)
					.Select(f => f.Substring(browser.PathOf("Bookmarks/").Length)).ToArray());
				// Sorted because GetDirectories has no fixed order; Work stays even though it is
				// now empty.
				Assert.Equal(new[] { "Home", "Work" }, Directory.GetDirectories(browser.PathOf("Bookmarks")).Select(Path.GetFileName).OrderBy(n => n).ToArray());
			}
		}
	}
}
