using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Galrevia.Tests
{
	public class BookmarkTests
	{
		const string AddCaption = "PRIBETOR-Voyager Add Bookmark";

		static void Fill(Form popup, string nickname, string path, string folder)
		{
			TextBox[] boxes = popup.Controls.OfType<TextBox>().ToArray();
			boxes[0].Text = nickname;
			boxes[1].Text = path;
			boxes[2].Text = folder;
		}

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
					popup.Close();
				});
				browser.Click("AddBookmark_Click");
				browser.Answer(AddCaption, popup =>
				{
					Fill(popup, "Sport", "file:///sport.html", "Work");
					Menu(popup, "Folder");
					Menu(popup, "No Folder");
					popup.Close();
				});
				browser.Click("AddBookmark_Click");

				Assert.Contains("file:///news.html", File.ReadAllText(browser.PathOf("Bookmarks/Work/News.xml")));
				Assert.Contains("file:///sport.html", File.ReadAllText(browser.PathOf("Bookmarks/Sport.xml")));
				Assert.False(File.Exists(browser.PathOf("Bookmarks/Work/Sport.xml")));
			}
		}
	}
}
