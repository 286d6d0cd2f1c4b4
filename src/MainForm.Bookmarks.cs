/*
 * Keeps the browser's bookmarks as small XML files under the install folder's Bookmarks directory,
 * one file per bookmark named after its nickname, each holding the address as the text of a single
 * string element. The add, delete, delete-folder and move handlers each build a modal popup in
 * code and block on ShowDialog. They then read the popup's controls and act on the file system,
 * writing caught exceptions to the console. OpenBookmarks_Click reads the files back and writes a
 * static Bookmarks.html for the web browser control, looking only one folder level deep, as the
 * delete and move code also do. The filename-creation handlers run two background workers one
 * after the other while the UI thread pumps messages, and the second worker hands its search back
 * to the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Runtime.Remoting;

namespace Galrevia
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		 /// <summary>
		 /// Saves the current page as a bookmark, either straight into Bookmarks or into a named
		 /// folder under it, after the user edits the nickname and path in a modal popup.
		 /// </summary>
		 private void AddBookmark_Click(object sender, System.EventArgs e)
		 {
		 String captiontitle = "PRIBETOR-Voyager Add Bookmark";
		 // The icon is loaded from the install folder each time the popup opens.
		 System.Drawing.Icon galreVia = new System.Drawing.Icon(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/galrevialogo.ico");
		 String bookmarktitle = "Type a Nickname for Title.  Do not change the Path.";
		 String folderAdvice = "Type in a Bookmark Folder Name.";
		 String advice = "Close window. Open Bookmarks.";
		 String field1text = "Title (Nickname)";
		 String field2text = "Path";
		 String field3text = "";
		 String choice1 = "No Folder";
		 String choice2 = "Folder";
		 String closeCAP = "Clear and Cancel";
		 System.Windows.Forms.Form popupForm = new System.Windows.Forms.Form();
		 popupForm.BackColor = System.Drawing.Color.Moccasin;
		 popupForm.Text = captiontitle.ToString();
		 popupForm.Size = new System.Drawing.Size(500 ,370);
		 popupForm.Icon = galreVia;
		 popupForm.MaximizeBox = false;

		 System.Windows.Forms.Label title = new System.Windows.Forms.Label();
		 title.Text = bookmarktitle.ToString();
		 title.ForeColor = System.Drawing.Color.DarkBlue;
		 title.Font = barFont;
		 title.Size = new System.Drawing.Size(460, 20);
		 title.Location = new System.Drawing.Point(10, 20);
				
		 System.Windows.Forms.Label field1label = new System.Windows.Forms.Label();
		 field1label.Text = field1text.ToString();
		 field1label.ForeColor = System.Drawing.Color.DarkBlue;
		 field1label.Font = barFont;
		 field1label.Size = new System.Drawing.Size(300, 20);
		 field1label.Location = new System.Drawing.Point(10, 50);
				 
		 System.Windows.Forms.Label field2label = new System.Windows.Forms.Label();
		 field2label.Text = field2text.ToString();
		 field2label.ForeColor = System.Drawing.Color.DarkBlue;
		 field2label.Font = barFont;
		 field2label.Size = new System.Drawing.Size(300, 20);
		 field2label.Location = new System.Drawing.Point(10, 105);	

		 System.Windows.Forms.TextBox field1 = new TextBox();
		 field1.Location = new System.Drawing.Point(10, 75);
		 field1.Size = new System.Drawing.Size(460, 25);
				 
		 System.Windows.Forms.TextBox field2 = new TextBox();
		 field2.Location = new System.Drawing.Point(10, 130);
		 field2.Size = new System.Drawing.Size(460, 25);

		 // field1 starts as the browser's page title and field2 as the address box text, so an
		 // unedited dialog bookmarks the page being shown.
		 field1.Text = webBrowser1.DocumentTitle.ToString();
		 field2.Text = toolStripTextBox1.Text.ToString();
		
		 System.Windows.Forms.RadioButton folderNo = new RadioButton();
		 folderNo.Text = choice1.ToString();
		 folderNo.ForeColor = System.Drawing.Color.DarkBlue;
		 folderNo.Font = barFont;
		 // No Folder is the starting choice; both radio buttons sit in the same container, so
		 // checking one clears the other while the dialog is open.
		 folderNo.Checked = true;
		 folderNo.Location = new System.Drawing.Point(120, 240);		 

		 System.Windows.Forms.RadioButton folderYes = new RadioButton();
		 folderYes.Text = choice2.ToString();
		 folderYes.ForeColor = System.Drawing.Color.DarkBlue;
		 folderYes.Font = barFont;
		 folderYes.Checked = false;
		 folderYes.Location = new System.Drawing.Point(120, 215);	

		if (folderNo.Checked)
		{
		folderYes.Checked = false;
		}
		
		if (folderYes.Checked)
		{
		folderNo.Checked = false;
		}		

		 // field3 holds the folder name and is read only when Folder is checked.
		 System.Windows.Forms.TextBox field3 = new TextBox();
		 field3.Location = new System.Drawing.Point(10, 215);
		 field3.Size = new System.Drawing.Size(100, 25);
		 field3.Text = field3text.ToString();
					 

		 System.Windows.Forms.Label folderAdviceEntry = new System.Windows.Forms.Label();
		 folderAdviceEntry.Text = folderAdvice.ToString();
		 folderAdviceEntry.ForeColor = System.Drawing.Color.DarkBlue;
		 folderAdviceEntry.Font = barFont;
		 folderAdviceEntry.Size = new System.Drawing.Size(460, 20);
		 folderAdviceEntry.Location = new System.Drawing.Point(10, 175);			

		 System.Windows.Forms.Button closebuttonx = new System.Windows.Forms.Button();
		 closebuttonx.BackColor = System.Drawing.Color.LightYellow;
		 closebuttonx.ForeColor = System.Drawing.Color.DarkBlue;
		 closebuttonx.Text = closeCAP.ToString();
		 closebuttonx.SetBounds(10, 275, 150, 25);				 
		 // This button and the Clear and Cancel and Close menu items all call closebuttonxNow.
		 closebuttonx.Click += new System.EventHandler(closebuttonxNow);
			 
		 System.Windows.Forms.Label mainAdvice = new System.Windows.Forms.Label();
		 mainAdvice.Text = advice.ToString();
		 mainAdvice.ForeColor = System.Drawing.Color.DarkBlue;
		 mainAdvice.Font = barFont;
		 mainAdvice.Size = new System.Drawing.Size(260, 20);
		 mainAdvice.Location = new System.Drawing.Point(200, 275);		

			 //  Start contextMenu
			 
			String popupMenu = "File";
			String closeMenu = "Clear and Cancel";
			String folderMenu =	"No Folder";
			String clearMenu = "Folder";
			String exitMenu = "Close";

		    MainMenu mainMenu = new MainMenu();
			
			MenuItem menuItem = new MenuItem();
			MenuItem closebutton = new MenuItem();
			MenuItem exitbutton = new MenuItem();
			MenuItem subdir = new MenuItem();
			MenuItem folderck = new MenuItem();

			// Create MainMenu
			mainMenu.MenuItems.AddRange(new MenuItem[] {menuItem});
			menuItem.Index = 0;
			menuItem.Text = popupMenu.ToString();
			// The File menu gives keyboard routes to the same actions: Alt+F12 clears and cancels,
			// Alt+F11 calls ShowFolderNow and Alt+F10 calls ShowNoFolderNow.
			menuItem.MenuItems.AddRange(new MenuItem[] {closebutton, folderck, subdir, exitbutton});

			closebutton.Index = 0;
			closebutton.Text = closeMenu.ToString();
			closebutton.Click += new System.EventHandler(closebuttonxNow);
			closebutton.Shortcut = Shortcut.AltF12;
					
			folderck.Index = 1;
			folderck.Text = clearMenu.ToString();
			folderck.Click += new EventHandler(ShowFolderNow);
			folderck.Shortcut = Shortcut.AltF11;
					
			subdir.Index = 2;
			subdir.Text = folderMenu.ToString();
			subdir.Click += new EventHandler(ShowNoFolderNow);
			subdir.Shortcut = Shortcut.AltF10;
					
			exitbutton.Index = 3;
			exitbutton.Text = exitMenu.ToString();
			exitbutton.Click += new System.EventHandler(closebuttonxNow);
			 // End contextMenu
					
		// Add Controls 
		popupForm.Menu = mainMenu;
		popupForm.Controls.Add(title);
		popupForm.Controls.Add(field1label);
		popupForm.Controls.Add(field1);
		popupForm.Controls.Add(field2label);
		popupForm.Controls.Add(field2);
		popupForm.Controls.Add(field3);
		popupForm.Controls.Add(folderYes);
		popupForm.Controls.Add(folderNo);
		popupForm.Controls.Add(folderAdviceEntry);
		popupForm.Controls.Add(closebuttonx);
		popupForm.Controls.Add(mainAdvice);									
		// ShowDialog blocks until the popup closes; a form shown this way is hidden rather than
		// disposed, so the text boxes and radio buttons below still hold what the user left in
		// them.
		popupForm.ShowDialog();
		// End Add Controls

		if (popupForm.ControlBox)
		{
		String strDir1 = "/";
		// The path is stored exactly as typed, with no check on its form.
		String nameValue2 = field2.Text.ToString();
		// The nickname names the bookmark's file, so a character that a file name cannot hold,
		// such as the slash of a title like "Sales 1/2", is written as "_".
		String nameValue1 = FileNameText(field1.Text.ToString());
		// nameValue3 is used only in the folder branch, where it names a directory under
		// Bookmarks.
		String nameValue3 = field3.Text.ToString();
		String newflink = "";

		// The branch depends on which radio button was left checked when the dialog closed.
		if (folderNo.Checked)
		{
		    if ((nameValue2 == null) && (nameValue2.Length == 0) || (nameValue1 == null) && (nameValue1.Length == 0) )
            {
				newflink = "";
				return;
            }

		    if ((nameValue2 == null) && (nameValue2.Length == 0) && ((nameValue1 == null) && (nameValue1.Length == 0)) )
            {
				newflink = "";
				return;
            }				 

		    // A file is written only when both the path and the nickname are non-empty; otherwise
		    // the method ends with nothing saved.
		    if ((nameValue2 != null) && (nameValue2.Length > 0) && ((nameValue1 != null) && (nameValue1.Length > 0)) )
            {
				// Example: nickname Daily gives C:/Program Files
				// (x86)/PRIBETOR-Voyager/Bookmarks/Daily.xml.
				newflink = @"C:/Program Files (x86)/PRIBETOR-Voyager/Bookmarks/" + nameValue1 + ".xml"; 					
					
				try 
				{			
				// FileMode.Create replaces an existing file, so saving a second bookmark under the
				// same nickname overwrites the first.
				FileStream fs;
				XmlTextWriter w;
                
   
				// Create an XML file
				fs = new FileStream(newflink,FileMode.Create);
				w = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
                
				// Write document.
				w.WriteStartDocument();
                
				// write element
				w.WriteStartElement("string");
				// The path becomes the only text node of the string element, which
				// OpenBookmarks_Click reads back as the link address; WriteString escapes
				// characters such as & and < on the way out.
				w.WriteString(nameValue2);
				w.WriteEndElement();
                
				//write end document
				w.WriteEndDocument();
                
				// Flush all w and close object
				w.Flush();
				fs.Close();
				}
				catch (FileNotFoundException exce)
				{
				// Only FileNotFoundException is written to the console here; any other exception
				// from opening or writing the file propagates out of the click handler.
				System.Console.Write(exce);
				}				
            }
		}

		 else if (folderYes.Checked)
		{	
		// Example: folder News gives .../Bookmarks/News. With field3 empty this is the Bookmarks
		// directory itself, which exists, and the check below then writes nothing because it needs
		// a non-empty folder name.
		String directoryField = @"C:/Program Files (x86)/PRIBETOR-Voyager/Bookmarks/" + nameValue3.ToString();
		 if (System.IO.Directory.Exists(directoryField))
		{
		    if ((nameValue2 == null) && (nameValue2.Length == 0) || (nameValue1 == null) && (nameValue1.Length == 0) )
            {
				newflink = "";
				return;
            }

		    if ((nameValue2 == null) && (nameValue2.Length == 0) && ((nameValue1 == null) && (nameValue1.Length == 0)) )
            {
				newflink = "";
				return;
            }
			
		    if ((nameValue2 != null) && (nameValue2.Length > 0) && 
			    (nameValue1 != null) && (nameValue1.Length > 0) && 
				(nameValue3 != null) && (nameValue3.Length > 0) )
            {
				// Example: folder News and nickname Daily give .../Bookmarks/News/Daily.xml.
				newflink = @"C:/Program Files (x86)/PRIBETOR-Voyager/Bookmarks/" + nameValue3 + strDir1.ToString() + nameValue1 + ".xml"; 					
					
				try 
				{			
				FileStream fs;
				XmlTextWriter w;
                
   
				// Create an XML file
				fs = new FileStream(newflink,FileMode.Create);
				w = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
                
				// Write document.
				w.WriteStartDocument();
                
				// write element
				w.WriteStartElement("string");
				w.WriteString(nameValue2);
				w.WriteEndElement();
                
				//write end document
				w.WriteEndDocument();
                
				// Flush all w and close object
				w.Flush();
				fs.Close();
				
				}
				catch(FileNotFoundException exce)
				{
				System.Console.Write(exce);
				}
            }
		} 

		else if (!System.IO.Directory.Exists(directoryField))
		{
		// A missing folder is created first, so a new folder name both makes the directory and
		// saves the bookmark into it in one step.
		System.IO.Directory.CreateDirectory(directoryField);
		    if ((nameValue2 == null) && (nameValue2.Length == 0) || (nameValue1 == null) && (nameValue1.Length == 0) )
            {
				newflink = "";
				return;
            }

		    if ((nameValue2 == null) && (nameValue2.Length == 0) && ((nameValue1 == null) && (nameValue1.Length == 0)) )
            {
				newflink = "";
				return;
            }			

		    if ((nameValue2 != null) && (nameValue2.Length > 0) && 
		        (nameValue1 != null) && (nameValue1.Length > 0) && 
			    (nameValue3 != null) && (nameValue3.Length > 0) )
            {
				newflink = @"C:/Program Files (x86)/PRIBETOR-Voyager/Bookmarks/" + nameValue3 + strDir1.ToString() + nameValue1 + ".xml"; 					
					
				try 
				{			
				FileStream fs;
				XmlTextWriter w;
                
   
				// Create an XML file
				fs = new FileStream(newflink,FileMode.Create);
				w = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
                
				// Write document.
				w.WriteStartDocument();
                
				// write element
				w.WriteStartElement("string");
				w.WriteString(nameValue2);
				w.WriteEndElement();
                
				//write end document
				w.WriteEndDocument();
                
				// Flush all w and close object
				w.Flush();
				fs.Close();
				}
				catch(FileNotFoundException exce)
				{
				System.Console.Write(exce);
				}
            }			
		}

	}

}
}

		/// <summary>
		/// Asks for a nickname and deletes every bookmark file with that name, in Bookmarks itself
		/// and in each folder directly below it.
		/// </summary>
		private void DeleteBookmark_Click(object sender, System.EventArgs e)
		{
		String captiontitle = "PRIBETOR-Voyager Delete Bookmark - Single File";
		System.Drawing.Icon galreVia = new System.Drawing.Icon(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/galrevialogo.ico");
		String bookmarktitle = "Type exact Nickname. Close window. Open Bookmarks.";
		String field1text = "";

		 System.Windows.Forms.Form popupForm = new System.Windows.Forms.Form();
		 popupForm.BackColor = System.Drawing.Color.Moccasin;
		 popupForm.Text = captiontitle.ToString();
		 popupForm.Size = new System.Drawing.Size(400 ,200);
		 popupForm.Icon = galreVia;
		 popupForm.MaximizeBox = false;

		 System.Windows.Forms.Label title = new System.Windows.Forms.Label();
		 title.Text = bookmarktitle.ToString();
		 title.ForeColor = System.Drawing.Color.DarkBlue;
		 title.Font = barFont;
		 title.Size = new System.Drawing.Size(390, 20);
		 title.Location = new System.Drawing.Point(10, 20);
				
		 System.Windows.Forms.TextBox field1 = new TextBox();
		 field1.Location = new System.Drawing.Point(10, 75);
		 field1.Size = new System.Drawing.Size(360, 25);
		 field1.Text = field1text.ToString();
				 

		 // Add Controls 

		 popupForm.Controls.Add(title);
		 popupForm.Controls.Add(field1);
		 popupForm.ShowDialog();
		 // End Add Controls
		
		 if (popupForm.ControlBox)
		 {
		 if ((field1.Text == null) && (field1.Text.Length == 0) )
           {
              return;
           }
												
		 // One try wraps the whole search, so the first failure ends it and any later matches stay
		 // in place.
		 try 
		 {			
		 String valueSearch1 = @"C:/Program Files (x86)/PRIBETOR-Voyager/Bookmarks/";
		 // Names are compared with ordinary string equality, so the match is exact and
		 // case-sensitive: Daily matches Daily.xml but not daily.xml.
		 String valueSearch2 = field1.Text.ToString() + ".xml";				
			
		 DirectoryInfo dinfo1 = new DirectoryInfo(valueSearch1);
		 // If Bookmarks does not exist, GetFiles throws DirectoryNotFoundException, an
		 // IOException, which the catch below writes out.
		 FileInfo[] Files1 = dinfo1.GetFiles();
		 foreach( FileInfo file in Files1 )
		 {
		 if (file.Name.ToString() == valueSearch2.ToString())
		 {
		 file.Delete();
		 }
		 }

		 // Only direct subfolders are searched, and a match is removed from every one of them, not
		 // just the first; files in deeper folders are never deleted.
		 DirectoryInfo[] dinfolder = dinfo1.GetDirectories();
		 foreach( DirectoryInfo dinfile in dinfolder )
		 {
		 dinfile.GetType();
		 Files1 = dinfile.GetFiles();
		 foreach( FileInfo finfile in Files1 )
		 {
		 if (finfile.Name.ToString() == valueSearch2.ToString())
		 {
		 finfile.Delete();
		 }
		 }
		 }
		 }
		 catch (AccessViolationException ex)
		 {
		 System.Console.Write(ex);
		 }
		 catch (UnauthorizedAccessException exu)
		 {
		 System.Console.Write(exu);
		 }
		 catch (IOException exi)
		 {
		 System.Console.Write(exi);
		 }
		 catch (NullReferenceException exn)
		 {
		 System.Console.Write(exn);
		 }
		 }
	}	

		
		/// <summary>
		/// Asks for a folder name and removes that folder from under Bookmarks.
		/// </summary>
		private void DeleteFolder_Click(object sender, System.EventArgs e)
		{
		String captiontitle = "PRIBETOR-Voyager Delete Bookmark - Folder";
		System.Drawing.Icon galreVia = new System.Drawing.Icon(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/galrevialogo.ico");
		String bookmarktitle = "Type exact Folder Name. Close window. Open Bookmarks.";
		String field1text = "";
		

		 System.Windows.Forms.Form popupForm = new System.Windows.Forms.Form();
		 popupForm.BackColor = System.Drawing.Color.Moccasin;
		 popupForm.Text = captiontitle.ToString();
		 popupForm.Size = new System.Drawing.Size(400 ,200);
		 popupForm.Icon = galreVia;
		 popupForm.MaximizeBox = false;

		 System.Windows.Forms.Label title = new System.Windows.Forms.Label();
		 title.Text = bookmarktitle.ToString();
		 title.ForeColor = System.Drawing.Color.DarkBlue;
		 title.Font = barFont;
		 title.Size = new System.Drawing.Size(390, 20);
		 title.Location = new System.Drawing.Point(6, 20);
				
		 System.Windows.Forms.TextBox field1 = new TextBox();
		 field1.Location = new System.Drawing.Point(10, 75);
		 field1.Size = new System.Drawing.Size(360, 25);
		 field1.Text = field1text.ToString();
				 

		 // Add Controls 

		 popupForm.Controls.Add(title);
		 popupForm.Controls.Add(field1);
		 popupForm.ShowDialog();
		 // End Add Controls
		
		 if (popupForm.ControlBox)
		 {
		 if ((field1.Text == null) && (field1.Text.Length == 0) )
           {
              return;
           }

		 // The non-empty check matters: with empty text the path would be the Bookmarks directory
		 // itself, which exists and would be passed to OnDeleteD and Delete.
		 if ((field1.Text != null) && (field1.Text.Length > 0) )
           {							
			 try 
			 {			
			 String valueSearch1 = @"C:/Program Files (x86)/PRIBETOR-Voyager/Bookmarks/";
			 String valueSearch2 = field1.Text.ToString();		     
			 String valueSearch3 = valueSearch1 + valueSearch2;			 
			 
			 DirectoryInfo directoryField = new DirectoryInfo(valueSearch3);						
			 if (System.IO.Directory.Exists(directoryField.FullName))
			 {
				OnDeleteD(directoryField);
				// The parameterless Delete removes only an empty directory; if anything is still
				// inside after OnDeleteD, it throws IOException, the catch below writes it out,
				// and the folder stays.
				directoryField.Delete();
			 }
			 }
			 catch (AccessViolationException ex)
			 {
			 System.Console.Write(ex);
			 }
			 catch (UnauthorizedAccessException exu)
			 {
			 System.Console.Write(exu);
			 }
			 catch (IOException exi)
			 {
			 System.Console.Write(exi);
			 }
			 catch (NullReferenceException exn)
			 {
			 System.Console.Write(exn);
			 }
			}			 
		 }
		}


		/// <summary>
		/// Moves one bookmark file from a source folder to a target folder under Bookmarks, using a
		/// nickname and two folder names typed into a modal popup.
		/// </summary>
		private void MoveBookmark_Click(object sender, System.EventArgs e)
		{

		String captiontitle = "PRIBETOR-Voyager Move Bookmark";
		System.Drawing.Icon galreVia = new System.Drawing.Icon(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/galrevialogo.ico");
		String bookmarktitle = "Type exact information. Close window. Open Bookmarks.";
		String field1text = "";
		String field2text = "";
		String field3text = "";
		String label1 = "Move this Bookmark";
		String label2 = "From this Folder";
		String label3 = "To this Folder";
		

		 System.Windows.Forms.Form popupForm = new System.Windows.Forms.Form();				
		 popupForm.BackColor = System.Drawing.Color.Moccasin;
		 popupForm.Text = captiontitle.ToString();
		 popupForm.Size = new System.Drawing.Size(400 ,260);
		 popupForm.Icon = galreVia;
		 popupForm.MaximizeBox = false;

		 System.Windows.Forms.Label title = new System.Windows.Forms.Label();
		 title.Text = bookmarktitle.ToString();
		 title.ForeColor = System.Drawing.Color.DarkBlue;
		 title.Font = barFont;
		 title.Size = new System.Drawing.Size(390, 20);
		 title.Location = new System.Drawing.Point(6, 20);
				
		 System.Windows.Forms.Label label1Entry = new System.Windows.Forms.Label();
		 label1Entry.Text = label1.ToString();
		 label1Entry.ForeColor = System.Drawing.Color.DarkBlue;
		 label1Entry.Font = barFont;
		 label1Entry.Size = new System.Drawing.Size(390, 20);
		 label1Entry.Location = new System.Drawing.Point(10, 45);			
		 
		 System.Windows.Forms.TextBox field1 = new TextBox();
		 field1.Location = new System.Drawing.Point(10, 75);
		 field1.Size = new System.Drawing.Size(360, 25);
		 field1.Text = field1text.ToString();

		 System.Windows.Forms.Label label2Entry = new System.Windows.Forms.Label();
		 label2Entry.Text = label2.ToString();
		 label2Entry.ForeColor = System.Drawing.Color.DarkBlue;
		 label2Entry.Font = barFont;
		 label2Entry.Size = new System.Drawing.Size(390, 20);
		 label2Entry.Location = new System.Drawing.Point(10, 100);						 
		 
		 System.Windows.Forms.TextBox field2 = new TextBox();
		 field2.Location = new System.Drawing.Point(10, 125);
		 field2.Size = new System.Drawing.Size(360, 25);
		 field2.Text = field2text.ToString();
		 
		 System.Windows.Forms.Label label3Entry = new System.Windows.Forms.Label();
		 label3Entry.Text = label3.ToString();
		 label3Entry.ForeColor = System.Drawing.Color.DarkBlue;
		 label3Entry.Font = barFont;
		 label3Entry.Size = new System.Drawing.Size(390, 20);
		 label3Entry.Location = new System.Drawing.Point(10, 160);
				 
		 System.Windows.Forms.TextBox field3 = new TextBox();
		 field3.Location = new System.Drawing.Point(10, 185);
		 field3.Size = new System.Drawing.Size(360, 25);
		 field3.Text = field3text.ToString();

		 // Add Controls 
		 popupForm.Controls.Add(title);
		 popupForm.Controls.Add(label1Entry);
		 popupForm.Controls.Add(field1);
		 popupForm.Controls.Add(label2Entry);
		 popupForm.Controls.Add(field2);
		 popupForm.Controls.Add(label3Entry);
		 popupForm.Controls.Add(field3);
		 popupForm.ShowDialog();
		 // End Add Controls
		
		 if (popupForm.ControlBox)
		 {
		 if (((field1.Text == null) && (field1.Text.Length == 0)) |
	 		((field2.Text == null) && (field2.Text.Length == 0)) |
	 		 ((field3.Text == null) && (field3.Text.Length == 0)) )
           {
              return;
           }
												
		 try 
		 {
		 String valueSearch1 = @"C:/Program Files (x86)/PRIBETOR-Voyager/Bookmarks/";
		 String valueSearch2 = field1.Text.ToString();
		 String valueSearch3 = field2.Text.ToString();
		 String valueSearch4 = field3.Text.ToString();
		 
		 
		 // Example: Daily from News to Sport moves .../Bookmarks/News/Daily.xml to
		 // .../Bookmarks/Sport/Daily.xml.
		 String movingFrom = valueSearch1 + valueSearch3 + "/" + valueSearch2 + ".xml";
		 String movingTo = valueSearch1 + valueSearch4 + "/" + valueSearch2 + ".xml";
		 
		FileInfo file = new FileInfo(movingFrom.ToString());
		// MoveTo neither creates the target folder nor replaces an existing file; a missing
		// source, a missing target folder or a name clash raises an IOException subtype, which is
		// caught below and written to the console.
		file.MoveTo(movingTo.ToString());
		
		 }
		 catch (AccessViolationException ex)
		 {
		 System.Console.Write(ex);
		 }
		 catch (UnauthorizedAccessException exu)
		 {
		 System.Console.Write(exu);
		 }
		 catch (IOException exi)
		 {
		 System.Console.Write(exi);
		 }
		 catch (NullReferenceException exn)
		 {
		 System.Console.Write(exn);
		 }		 
		 }		 
		 }

	    /////////////////////////////////////////////////////////

		private static String HtmlText(String value)
		{
		// Null comes back as null; other text is HTML-encoded so characters such as < and & in a
		// name or path show as text instead of markup.
		if (value == null)
		{
		return value;
		}
		// Single quotes are turned into &#39; because the bookmarks page wraps each href in single
		// quotes. A title such as it's would otherwise close the attribute early. Example: it's
		// becomes it&#39;s.
		return WebUtility.HtmlEncode(value).Replace("'", "&#39;");
		}
	
	   	/// <summary>
	   	/// Rebuilds the bookmarks page from the files on disk on every open, so adds, deletes and
	   	/// moves appear only after the next open.
	   	/// </summary>
	   	void OpenBookmarks_Click(object sender, System.EventArgs e)
		{
		//Pull Bookmarks
		String dirLocation = @"C:/Program Files (x86)/PRIBETOR-Voyager/Bookmarks/";
		// If Bookmarks does not exist, GetFiles below throws DirectoryNotFoundException, which the
		// outer IOException catch takes, and no page is saved.
		DirectoryInfo directoryField = new DirectoryInfo(dirLocation);

		  try
				{
				// worker must finish before the listing starts; the loop keeps the window
				// responsive meanwhile. If worker is already busy, RunWorkerAsync throws
				// InvalidOperationException, which the outer catch takes, and no page is built.
				worker.RunWorkerAsync();
				while(worker.IsBusy)
				{
				Application.DoEvents();
				}		      
					
		   //Create Web Page Content
  		   String htmlLineBreak = "<br><br>";
		   String htmlLineBreaksingle = "<br>";
           String bookmarkPath = "";
           String bookmarkName = "";
		   String empty = "";							  
		   String jvpimghref1 = "<a href='";
		   String jvpimghref2 = "'>";
		   String imgesrc2 = "</a>";
		   // The RichTextBox is never shown; it only collects the page text, which SaveFile later
		   // writes out as plain text.
		   RichTextBox webcontent = new RichTextBox();
		   String htmlTop2 = @"<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'>"+
"<html><head><title>Bookmarks</title><meta http-equiv='Content-Type' content='text/html; charset=iso-8859-1'> <meta name='description' content='PRIBETOR-Voyager Bookmarks'> <meta name='keywords' content='PRIBETOR-Voyager Bookmarks'>"+
"</head><body oncontextmenu='return false;' bgcolor='#FFFFFF' text='#000000' link='#3300FF' vlink='#993333' alink='#CC0033'>"+
"<p align='center'><big>PRIBETOR-Voyager Bookmarks</big></p><center><img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/jvppix.bmp' width='32' height='32' border='0' alt='PRIBETOR-Voyager'></center><br><center>";
		   String htmlBottom = "</center></body></html>";
		   webcontent.Text = htmlTop2.ToString();	

		   String imgesrc4 = "<img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/bookfolder.png' width='16' height='15' border='0' alt='PRIBETOR-Voyager Bookmark'>";
		   String emptySpace = " ";

		   // Top-level bookmarks are listed first, in the order GetFiles returns them, before any
		   // folder.
		   FileInfo[] Files1 = directoryField.GetFiles();
		   foreach (FileInfo file in Files1)
		   {
		     bookmarkPath = file.FullName;								 
			 bookmarkName = file.Name;
			 // Replace drops every .xml in the name, not just the ending: my.xml.notes.xml shows
			 // as my.notes.
			 bookmarkName = bookmarkName.Replace(".xml" ,"");
			 // A file that holds no path, or is not XML, links to no address.
			 empty = "";
			 
			   // Only missing files and malformed XML are skipped per file; any other IOException,
			   // such as a locked file, goes to the outer catch and stops the page from being
			   // saved.
			   try 
			   {
   				 using (FileStream fs = new FileStream(bookmarkPath, FileMode.Open))
   				 {
				 XmlTextReader r = new XmlTextReader(fs);
				 // With no resolver the reader fetches no external DTD or entity while reading a
				 // bookmark file.
				 r.XmlResolver = null;
  
				 while (r.Read())
				 {
				 if (r.NodeType == XmlNodeType.Text)
				 {
				 // Each text node overwrites the last, so the link uses the final text in the
				 // file; a file written by AddBookmark_Click has just one, the path.
				 empty = r.Value;
				 }
				 }
				 fs.Close();
				 }
				 }
		   catch (FileNotFoundException exceptionA)
		   {
		   System.Console.Write(exceptionA);
		   }
		   catch (XmlException exceptionA)
		   {
		   System.Console.Write(exceptionA);
		   }

		   // Example: Daily.xml holding C:/notes/a&b.htm gives <a
		   // href='C:/notes/a&amp;b.htm'>Daily</a> followed by <br>.
		   webcontent.AppendText(jvpimghref1 + HtmlText(empty) + jvpimghref2 + HtmlText(bookmarkName) + imgesrc2);
		   webcontent.AppendText(htmlLineBreaksingle);	
		   }
		
			//Create Web Page Content	

		   //subdirectory search
		   DirectoryInfo[] dinfolder = directoryField.GetDirectories();
		   // Each direct subfolder becomes a heading with the folder icon, followed by its own
		   // bookmarks; deeper folders are not listed.
		   foreach( DirectoryInfo dinfile in dinfolder ) 
			{				 
				webcontent.AppendText(htmlLineBreak);
				webcontent.AppendText(imgesrc4 + emptySpace + HtmlText(dinfile.Name.ToString()));
				webcontent.AppendText(htmlLineBreaksingle);
			
					// Files1 is reused for the folder's files, and each one goes through the same
					// read-and-link steps as the top-level files.
					Files1 = dinfile.GetFiles();
				    foreach (FileInfo file in Files1)
					{
					 bookmarkPath = file.FullName;					 
					 bookmarkName = file.Name;		
					 bookmarkName = bookmarkName.Replace(".xml" ,"");
					 empty = "";
					  
					   try 
					   {
   					   using (FileStream fs5 = new FileStream(bookmarkPath, FileMode.Open))
   					   {
					   XmlTextReader rd5 = new XmlTextReader(fs5);
					   rd5.XmlResolver = null;
  
					   while (rd5.Read())
					   {
					    if (rd5.NodeType == XmlNodeType.Text)
					    {
						 empty = rd5.Value;
					    }
					   }
					    fs5.Close();
					   }
					   }					   
					   catch (FileNotFoundException exceptionA)
					   {
					   System.Console.Write(exceptionA);
					   }  		
					   catch (XmlException exceptionA)
					   {
					   System.Console.Write(exceptionA);
					   }  		
					   
                       webcontent.AppendText(jvpimghref1 + HtmlText(empty) + jvpimghref2 + HtmlText(bookmarkName) + imgesrc2);
		               webcontent.AppendText(htmlLineBreaksingle);	
					}		
			}
			
        String valueSearch3 = @"C:/Program Files (x86)/PRIBETOR-Voyager/Bookmarks.html";				
		webcontent.AppendText(htmlBottom.ToString());		
		// The page overwrites the previous Bookmarks.html in the install folder, and the browser
		// is then pointed at that local file.
		webcontent.SaveFile(valueSearch3, RichTextBoxStreamType.PlainText);
		webBrowser1.Navigate(new System.Uri(valueSearch3));
		}
				
	   	catch (FileNotFoundException exceptionA)
		{
		System.Console.Write(exceptionA);
		}
	   	catch (NullReferenceException exceptionB)
		{
		System.Console.Write(exceptionB);
		}
	   	catch (UriFormatException exceptionC)
		{
		}
	   	catch (NotSupportedException exceptionD)
		{
		System.Console.Write(exceptionD);
		}
	   	catch (System.Net.ProtocolViolationException exceptionE)
		{
		System.Console.Write(exceptionE);
		}
	   	catch (System.Runtime.InteropServices.MarshalDirectiveException exceptionG)
		{
		System.Console.Write(exceptionG);
		}
	   	catch (IOException exceptionH)
		{
		System.Console.Write(exceptionH);
		}
	   	catch (System.Net.HttpListenerException exceptionI)
		{
		System.Console.Write(exceptionI);
		}
	   	catch (System.Runtime.InteropServices.ExternalException exceptionJ)
		{
		System.Console.Write(exceptionJ);
		}
	   	catch (InvalidOperationException exceptionK)
		{
		System.Console.Write(exceptionK);
		}
	   	catch (UnauthorizedAccessException exceptionN)
		{
		System.Console.Write(exceptionN);
		}		
		}

/////////////////////////////////////////////////////////////

		private void filenameCreationWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
		// Only a failed run shows a message; a successful run and a cancel set in DoWork both
		// leave Error null and show nothing.
		if(e.Error == null)  
    		{
    		}  
    		else if (e.Error != null)  
    		{ 
			System.Windows.Forms.MessageBox.Show(ErrorText, ErrorCap, MessageBoxButtons.OK ,MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);				
    		}  
		}
		
/////////////////////////////////////////////////////////////
		
		private void OnFilenameCreation_Click(object sender, System.EventArgs e)
		{
		// The text must split on single spaces into exactly two parts: alpha beta passes, while
		// alpha alone or an empty box gives one part and alpha  beta with two spaces gives three,
		// all showing the ModifiedText message.
		String[] phrasevalue1 = toolStripTextBox2.Text.ToString().Split(' ');
		String stxtValue = toolStripTextBox2.Text.ToString();
		
		if ((phrasevalue1.Length > 2) || (phrasevalue1.Length < 2))
		{
		System.Windows.Forms.MessageBox.Show(ModifiedText, ModifiedCap, MessageBoxButtons.OK ,MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);				
		}		
		else if ((stxtValue != null) && (stxtValue.Length > 0))
		{
		System.Windows.Forms.FolderBrowserDialog openPass = new System.Windows.Forms.FolderBrowserDialog();
		// The status label shows statusbrowsefolderText while the folder picker is open and is set
		// again on each pass of the wait loop below.
		toolStripStatusLabel1.Text = statusbrowsefolderText;
		
		
		if (openPass.ShowDialog() == DialogResult.OK)  
		{
		
		// filenameCreationWorker_DoWork reads choicePassFilename on a background thread. It has to be set before
		// RunWorkerAsync is called.
		choicePassFilename = openPass.SelectedPath;
		DirectoryInfo directoryField = new DirectoryInfo(openPass.SelectedPath);

	          // RunWorkerAsync throws InvalidOperationException while a worker is busy. Each wait
	          // loop lets one worker finish before the next starts, so worker always runs before
	          // filenameCreationWorker.
	          worker.RunWorkerAsync();
              while(worker.IsBusy)
              {
		      Application.DoEvents();
              toolStripStatusLabel1.Text = statusbrowsefolderText;
              }

	          filenameCreationWorker.RunWorkerAsync();
              // filenameCreationWorker's DoWork calls Invoke, which waits for the UI thread;
              // DoEvents in this loop is what lets that call run, so the worker can finish and
              // IsBusy can turn false.
              while(filenameCreationWorker.IsBusy)
              {
		      Application.DoEvents();
              }			
			
			directoryField.GetType();
	       } 
          }
		      else if ((stxtValue == null) && (stxtValue.Length == 0))
			   {
                 System.Windows.Forms.MessageBox.Show(ModifiedText, ModifiedCap, MessageBoxButtons.OK ,MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);				
			   }
		}    

        /// <summary>
        /// Runs on filenameCreationWorker's thread and passes the chosen folder to
        /// OnSearchDoFilenameCreation on the UI thread.
        /// </summary>
        private void filenameCreationWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        // The cancellation flag read here is worker's, not filenameCreationWorker's.
        if (worker.CancellationPending) 
		{
        // Marking the run cancelled skips the search; RunWorkerCompleted then sees no error and
        // shows nothing.
        e.Cancel = true;
        }
		
        else if (!worker.CancellationPending) 
		{  
		// Invoke blocks this thread until the search returns, so filenameCreationWorker stays busy
		// for the whole search.
		DirectoryInfo directoryField = new DirectoryInfo(choicePassFilename);     
		// The search touches the form, so it is handed to the UI thread.
		this.Invoke((MethodInvoker)delegate { OnSearchDoFilenameCreation(directoryField); });	
		}       
		} 

	 }
}
