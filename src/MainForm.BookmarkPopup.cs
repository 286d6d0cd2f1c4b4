using System;
using System.Windows.Forms;

namespace Galrevia
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// "Clear and Cancel" and "Close" of the Add Bookmark popup. The text boxes are emptied
		/// before the popup closes, so AddBookmark_Click finds no nickname and path to save.
		/// </summary>
		private void closebuttonxNow(object sender, EventArgs e)
		{
			Form popupForm = PopupOf(sender);
			foreach (Control control in popupForm.Controls)
			{
				if (control is TextBox)
				{
					control.Text = "";
				}
			}
			popupForm.Close();
		}

		private void ShowFolderNow(object sender, EventArgs e)
		{
			CheckChoice(sender, "Folder");
		}

		private void ShowNoFolderNow(object sender, EventArgs e)
		{
			CheckChoice(sender, "No Folder");
		}

		/// <summary>
		/// Checks the popup's radio button that carries the given text; the other one clears
		/// itself, as both share the popup.
		/// </summary>
		private static void CheckChoice(object sender, string choice)
		{
			foreach (Control control in PopupOf(sender).Controls)
			{
				RadioButton radio = control as RadioButton;
				if (radio != null && radio.Text == choice)
				{
					radio.Checked = true;
				}
			}
		}

		/// <summary>
		/// The sender is the popup's button, or a MenuItem of the popup's MainMenu.
		/// </summary>
		private static Form PopupOf(object sender)
		{
			MenuItem item = sender as MenuItem;
			return item != null ? item.GetMainMenu().GetForm() : ((Control)sender).FindForm();
		}
	}
}
