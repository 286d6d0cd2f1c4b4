/*
 * Drives a browser main window built on a WebBrowser control: address entry, Back and Forward,
 * opening local files, help, print and save dialogs, focus shortcuts, a home-page setting stored
 * in XML, a page-source viewer and a file-properties box. Most navigating handlers first start the
 * shared worker and spin Application.DoEvents until it is no longer busy, and only then call the
 * browser; two such waits overlapping makes RunWorkerAsync throw InvalidOperationException.
 * toolStripTextBox1 serves as the address box: handlers read it to navigate, and
 * webBrowser1_Navigated writes the final Url back into it after each load. toolStripStatusLabel1
 * reports the latest action, and most failures are caught and written to the console rather than
 * shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Galrevia
{
    	        public partial class MainForm : Form
    	        { 
    	        	/// <summary>
    	        	/// Lets the user pick any file as the home page and stores its full path as the
    	        	/// text of a single "string" element in two XML files, home.xml then
    	        	/// home2s.xml, in the install folder. FileMode.Create truncates each file, so
    	        	/// only the latest choice remains. If either write throws FileNotFoundException
    	        	/// or UnauthorizedAccessException the method returns at once: a failure on the
    	        	/// first file leaves the second untouched and no confirmation appears.
    	        	/// Cancelling the dialog changes nothing.
    	        	/// </summary>
    	        	private void changeHome_Click(object sender, EventArgs e)
    	        	{
    	        		// The filter lists All Files first, so any file type can be chosen by
    	        		// default; HTML and TXT are narrower options.
    	        		OpenFileDialog changehomeDlg = new OpenFileDialog();
                    	changehomeDlg.Filter = ("All Files|*.*|HTML Files|*.html;*.HTML;|TXT Files|*.txt;*.TXT;");
                    	if (changehomeDlg.ShowDialog() == DialogResult.OK)
                    	 {
	                    	string playhome = changehomeDlg.FileName;
	                    	// The status bar shows the chosen path as soon as the dialog closes,
	                    	// before either write is tried.
	                    	toolStripStatusLabel1.Text = changehomeDlg.FileName.ToString();
	                    	try 
			  	   		{
		  	   				string newhome = playhome.ToString();
                            
                            FileStream homeStream = new FileStream ("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home.xml", FileMode.Create);
                            // Each file ends up as the XML declaration plus one element, e.g.
                            // <string>C:\pages\start.html</string>; WriteString escapes characters
                            // such as & in the path.
                            XmlTextWriter homeWriter = new XmlTextWriter (homeStream, Encoding.UTF8);
                            homeWriter.WriteStartDocument();
                            homeWriter.WriteStartElement("string");
                            homeWriter.WriteString(newhome);
                            homeWriter.WriteEndElement();
                            homeWriter.WriteEndDocument();
                            // Flush moves the writer's buffered output into the file stream before
                            // the stream is closed, so the element is actually on disk.
                            homeWriter.Flush();
                            homeStream.Close();
	                    	}
	                    	catch (FileNotFoundException ex)
	                    	{
	                    		Console.Write(ex);
	                    		return;
	                    	} 
	                    	catch (UnauthorizedAccessException ex)
	                    	{
	                    		Console.Write(ex);
	                    		return;
	                    	} 
	                    	try 
			  	   		{
		  	   				string newhome = playhome.ToString();
                            
                            // Second copy with identical content; it is reached only when the
                            // first file was written without one of the two caught exceptions.
                            FileStream home2Stream = new FileStream ("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home2s.xml", FileMode.Create);
                            XmlTextWriter home2Writer = new XmlTextWriter (home2Stream, Encoding.UTF8);
                            home2Writer.WriteStartDocument();
                            home2Writer.WriteStartElement("string");
                            home2Writer.WriteString(newhome);
                            home2Writer.WriteEndElement();
                            home2Writer.WriteEndDocument();
                            home2Writer.Flush();
                            home2Stream.Close();
	                    	}
	                    	catch (FileNotFoundException ex)
	                    	{
	                    		Console.Write(ex);
	                    		return;
	                    	} 
	                    	catch (UnauthorizedAccessException ex)
	                    	{
	                    		Console.Write(ex);
	                    		return;
	                    	} 
	                    	// The confirmation is shown only once both writes above have succeeded.
	                    	string homenews = ("Your new Home Page is: " + changehomeDlg.FileName.ToString());
        					MessageBox.Show(homenews.ToString(), HomeCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    	}
    	        	}
    	        
    	        	/// <summary>
    	        	/// Opens a modal window showing the current page's markup as plain text in an
    	        	/// editable RichTextBox, with a File/Edit menu bar, a right-click menu and a
    	        	/// status strip. The fields pageBox, pageTitleLabel and pageLabel are replaced
    	        	/// on every call, so they always refer to the latest window. An
    	        	/// ArgumentException or NullReferenceException anywhere in the setup is written
    	        	/// to the console and no window appears.
    	        	/// </summary>
    	        	private void OnViewSource_Click(object sender, EventArgs e)
    	        	{
    	        		try
    	        		{
    	        	// The menu delegates below read pageBox through the field when clicked, so
    	        	// they act on the box created here while this window is open.
    	        	pageBox = new RichTextBox();
    	        	string newsource = webBrowser1.DocumentText.ToString();
    	        	Font pagefont = new Font("Georgia", 9F, System.Drawing.FontStyle.Regular);
    	        	string sourcetitle = "PRIBETOR-Voyager Page Source View";
        	Icon viewicon = new Icon("C:/Program Files (x86)/PRIBETOR-Voyager/Images/galrevialogo.ico");
        	// The status label shows the last path segment of the page title; a page without a
        	// title shows none.
        	string pagetitle = webBrowser1.DocumentTitle;
        	// LastIndexOfAny returns -1 when the title has no slash or backslash, and the +1 turns
        	// that into 0, so the whole title stays; "docs/guide" becomes "guide" and "a\b\c"
        	// becomes "c".
        	string newresource = ("Page Viewed:  " + pagetitle.Substring(pagetitle.LastIndexOfAny(new char[] { '/', '\\' }) + 1));
        	
        	Form sourceForm = new Form();
        		
            	sourceForm.Text = sourcetitle.ToString();
            	sourceForm.Size = new System.Drawing.Size(700, 444);
	        	sourceForm.Icon = viewicon;
	        	sourceForm.MaximizeBox = true;
	         	
	            pageBox.Location = new System.Drawing.Point(0, 0);
	            // Dock Fill below overrides this size once the box is in the form, so the box
	            // takes whatever client area the status strip leaves.
	            pageBox.Size = new System.Drawing.Size(10000, 444);
		        pageBox.Dock = DockStyle.Fill;
		         pageBox.Font = pagefont;
		         // WordWrap off together with both scroll bars keeps each source line on one row,
		         // so long lines scroll sideways instead of wrapping.
		         pageBox.WordWrap = false;
		        pageBox.BackColor = System.Drawing.Color.Moccasin;
		        pageBox.Multiline = true;
		        pageBox.Name = "boxmap";
		        pageBox.ScrollBars = RichTextBoxScrollBars.Both;
        
    				// The status strip shows "Page Viewed:  " followed by the trimmed title built
    				// above.
    				pageTitleLabel = new StatusStrip();
        		pageLabel = new ToolStripStatusLabel();
        		pageTitleLabel.Items.Add(pageLabel);
        		pageLabel.Text = newresource.ToString();
        		
        		string filemenuText = "File/Edit";
    	    	string copymenuText = "Copy";
    	    	string selectmenuText = "Select All";
    	    	string savemenuText = "Save As";
    	    	string closemenuText = "Close";
    	    	
        		MainMenu pageMenu = new MainMenu();
	
	            MenuItem filemenu = new MenuItem();
	            MenuItem copymenu = new MenuItem();
	            MenuItem selectmenu = new MenuItem();
	            MenuItem savemenu = new MenuItem();
	            MenuItem closemenu = new MenuItem();
	
	            // The menu bar has a single File/Edit entry; its four items appear in the order
	            // set by their Index values 0 to 3.
	            pageMenu.MenuItems.AddRange(new MenuItem[] { filemenu});
	         
	           filemenu.Index = 0;
	            filemenu.Text = filemenuText;
	            filemenu.MenuItems.AddRange(new MenuItem[] { copymenu, selectmenu, savemenu, closemenu});
	            
	            copymenu.Index = 0;
	            copymenu.Text = copymenuText;
	            selectmenu.Index = 1;
	            selectmenu.Text = selectmenuText;
	            savemenu.Index = 2;
	            savemenu.Text = savemenuText;
	            closemenu.Index = 3;
	            closemenu.Text = closemenuText;
	            
	            copymenu.Click += delegate
					{pageBox.Copy();};
				selectmenu.Click += delegate
					{pageBox.SelectAll();};
				// Saving writes the box's current text, including any edits made in the window, as
				// plain text rather than RTF.
				savemenu.Click += delegate
					{
					SaveFileDialog boxsave = new SaveFileDialog();
                        boxsave.Filter = ("TXT Files|*.txt;|All Files|*.*");
                        boxsave.AddExtension = true;
                        if (boxsave.ShowDialog() == DialogResult.OK)
						{
					 	 // A chosen name must end in ".txt", in any case, to be written; choosing "All
					 	 // Files" with another extension silently saves nothing.
					 	 if (boxsave.FileName.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
						    	{
							    pageBox.SaveFile(boxsave.FileName,RichTextBoxStreamType.PlainText);
						     	}
                        }
					};
	            // Closing the form ends the ShowDialog call below, after which the form and icon
	            // are disposed.
	            closemenu.Click += delegate
					{sourceForm.Close();};

            		sourceForm.Menu = pageMenu;
            		
            	// The right-click menu repeats Copy, Select All and Save As with captions from
            	// concopy, conselect and consave, but offers no Close.
            	ContextMenu innercontext = new ContextMenu();
            
          MenuItem infocopy = new MenuItem(concopy);
          MenuItem infoselect = new MenuItem(conselect);
          MenuItem infosave = new MenuItem(consave);
          
        infocopy.Click += delegate
		  		{pageBox.Copy();};
         infoselect.Click += delegate
			  	{pageBox.SelectAll();};
          infosave.Click += delegate
		  {
			  	// Same steps as the menu bar's save handler, including the ".txt" rule; a change
			  	// to one should be matched in the other.
			  	SaveFileDialog boxsave = new SaveFileDialog();
                        boxsave.Filter = ("TXT Files|*.txt;|All Files|*.*");
                        boxsave.AddExtension = true;
                        if (boxsave.ShowDialog() == DialogResult.OK)
						{
					 	 if (boxsave.FileName.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
						    	{
							    pageBox.SaveFile(boxsave.FileName,RichTextBoxStreamType.PlainText);
						     	}
                        }
		  };
		
            innercontext.MenuItems.AddRange(new MenuItem[] { infocopy, infoselect, infosave});
            pageBox.ContextMenu = innercontext;
         
            // The box is new and empty here, so AppendText leaves it holding exactly the page
            // markup; Select(0, 0) then puts the caret at the start with nothing selected.
            pageBox.AppendText(newsource.ToString());
            pageBox.Select(0, 0);
            		
            		sourceForm.Controls.Add(this.pageBox);
			        sourceForm.Controls.Add(this.pageTitleLabel);
			        
        		// ShowDialog blocks until the source window closes; only then are the form and its
        		// icon disposed.
        		sourceForm.ShowDialog();
        		sourceForm.Dispose();
        		viewicon.Dispose();
        		}
        		catch (ArgumentException el)
        		{
        			Console.Write(el);
        		}
        		catch (NullReferenceException el)
        		{
        			Console.Write(el);
        		}
            }
        
        		/// <summary>
        		/// These three handlers move keyboard focus to a toolbar box only when it does not
        		/// already have it: toolStripTextBox2 here, the address box toolStripTextBox1 and
        		/// searchBox below.
        		/// </summary>
        		private void OnToolsFocusSearch_Click(object sender, EventArgs e)
				{
					if (!toolStripTextBox2.Focused)
				  { 
				    toolStripTextBox2.Focus();
				  }
				}
				private void OnToolsFocusAddress_Click(object sender, EventArgs e)
				{
				  if (!toolStripTextBox1.Focused)
				  { 
				    toolStripTextBox1.Focus();
				  }
				}
				private void OnToolsFocusCombo_Click(object sender, EventArgs e)
				{
				  if (!searchBox.Focused)
				  { 
				    searchBox.Focus();
				  }
				}
				/// <summary>
				/// Document is null before the first page loads; that NullReferenceException is
				/// caught.
				/// </summary>
				private void OnToolsFocusDoc_Click(object sender, EventArgs e)
				{
				  try
				  {
				    // Focused and Focus act on the loaded HTML document rather than on the browser
				    // control itself.
				    if (!webBrowser1.Document.Focused)
				    { 
				      webBrowser1.Document.Focus();
				    }
				  }
				  catch (System.UnauthorizedAccessException er)
				  {
				  	Console.Write(er);
				  }
				  catch (NullReferenceException er)
				  {
				  	Console.Write(er);
				  }
				}


		/// <summary>
		/// Opens the help page from the install folder. The worker is started and the UI thread
		/// pumps messages with Application.DoEvents until it finishes, so the window stays
		/// responsive during the wait. RunWorkerAsync throws InvalidOperationException when the
		/// worker is already running, for instance on a second click during the wait; that lands in
		/// its catch and the help page is not opened for that click.
		/// </summary>
		private void OnHelp(object sender, EventArgs e)
        {
        	try
        	{
        		worker.RunWorkerAsync();
            	while (worker.IsBusy)
            	{
               		Application.DoEvents();
            	}       
        		string viewhelp = ("C:/Program Files (x86)/PRIBETOR-Voyager/Help/help.html");
        		// Navigate returns before the page loads, so the Document focused next is the one
        		// present at call time; if that throws, the status text is not updated.
        		webBrowser1.Navigate(new System.Uri(viewhelp));
        		webBrowser1.Document.Focus();
        		toolStripStatusLabel1.Text = statusHelp;
        	}
        	catch (FileNotFoundException ex)
            {
                Console.Write(ex);
            }
            catch (NullReferenceException ex)
            {
                Console.Write(ex);
            }
            catch (UriFormatException)
            {
            	// A malformed URI ends the method with no console output, unlike every other catch
            	// here.
            	return;
            }
            catch (NotSupportedException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.ProtocolViolationException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ex)
            {
                Console.Write(ex);
            }
            catch (System.IO.IOException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.HttpListenerException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Console.Write(ex);
            }
            catch (System.InvalidOperationException ex)
            {
                Console.Write(ex);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                Console.Write(ex);
            }
        }
        
        /// <summary>
        /// Each of these four handlers sets its status text first and then opens the browser's own
        /// dialog for saving, page setup, printing or print preview of the current page.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {	
        	toolStripStatusLabel1.Text = statussaveasText;
            webBrowser1.ShowSaveAsDialog();
        }
        
        private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
        	toolStripStatusLabel1.Text = statuspagesetupText;
            webBrowser1.ShowPageSetupDialog();
        }
        
       private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
        	toolStripStatusLabel1.Text = statusprintdialogText;
            webBrowser1.ShowPrintDialog();
        }
        
        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
        	toolStripStatusLabel1.Text = statusprintpreviewText;
            webBrowser1.ShowPrintPreviewDialog();
        }      
        
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
        	string addresscheck = toolStripTextBox1.Text.ToString();
        	if (addresscheck.StartsWith ("file:///"))
        	{
        	try 
			  	   		{
		  	   			string xaddresscheck = addresscheck.Replace("file:///", "");
		  	   			System.IO.FileInfo resourceName = new System.IO.FileInfo(xaddresscheck.ToString());
		  	   		// The whole file is read only so its length can be counted; that length picks
		  	   		// the unit below.
		  	   		byte[] resourceBytes = System.IO.File.ReadAllBytes(resourceName.ToString());
        	string theMessage = "";
        	string bytess = " Bytes";
            string bytesm = " KB";
            string bytesi = " MB";
        	string titlenews = "";
			string typenews = "";
			string ynamenews = "";
			string ypathnews = "";
			string lastnews = "";
			string createnews = "";
			string accessnews = "";
			IFormatProvider myProvider = System.Globalization.NumberFormatInfo.InvariantInfo;
			// Sizes use units of 1000, and origo is the size in KB. The three ranges cover every
			// length: 1,000 to 999,999 bytes in KB, under 1,000 in bytes, 1,000,000 and up in MB.
			// Examples: 2,500 bytes gives origo 2.5, shown as 2.5 KB; 640 bytes shows as 640
			// Bytes; 3,200,000 bytes gives origo 3200, divided again to 3.2 and shown in MB.
			decimal origo = resourceBytes.Length / 1000M;
			decimal news = 0.00M;
			if (origo >= 1.00M && origo < 1000.00M)
			{
			news = origo;
			// The invariant provider fixes the decimal separator as ".", so 2.5 never appears as
			// "2,5" under other cultures.
			string spelln = Convert.ToString(news, myProvider);
			theMessage = (spelln + bytesm);
			// The title comes from the browser's loaded document, while every other fact comes
			// from the file on disk.
			titlenews = (webBrowser1.Document.Title.ToString());
			typenews = (resourceName.Extension.ToString());
			ynamenews = (resourceName.Name.ToString());
			ypathnews = (resourceName.FullName.ToString());
			// The three dates use DateTime.ToString, so they follow the current culture's date
			// format.
			lastnews = (resourceName.LastWriteTime.ToString());
			createnews = (resourceName.CreationTime.ToString());
			accessnews = (resourceName.LastAccessTime.ToString());
			
			// The text grows one "Label = value" line at a time, e.g. "Title = Home\nType =
			// .html\nName = a.html", ending with Last Accessed.
			string fistnews = ("Title = " + titlenews.ToString() + "\nType = " + typenews.ToString());
			string secnews = (fistnews + "\nName = " + ynamenews.ToString());
    		string thinews = (secnews + "\nPath = " + ypathnews.ToString());
			string wannews = (thinews + "\nSize = " + theMessage.ToString());
			string fornews = (wannews + "\nLast Modified = " + lastnews.ToString());
			string filnews = (fornews + "\nCreated = " + createnews.ToString());
			
			// PropertiesText is a field; each of the three branches sets it before the message box
			// reads it, so a previous file's facts are never shown.
			PropertiesText = (filnews + "\nLast Accessed = " + accessnews.ToString());
			}
			else if (resourceBytes.Length < 1000)
			{
			news = resourceBytes.Length;
			string spelln = Convert.ToString(news, myProvider);
			theMessage = (spelln + bytess);
			titlenews = (webBrowser1.Document.Title.ToString());
			typenews = (resourceName.Extension.ToString());
			ynamenews = (resourceName.Name.ToString());
			ypathnews = (resourceName.FullName.ToString());
			lastnews = (resourceName.LastWriteTime.ToString());
			createnews = (resourceName.CreationTime.ToString());
			accessnews = (resourceName.LastAccessTime.ToString());
			
			string fistnews = ("Title = " + titlenews.ToString() + "\nType = " + typenews.ToString());
			string secnews = (fistnews + "\nName = " + ynamenews.ToString());
    		string thinews = (secnews + "\nPath = " + ypathnews.ToString());
			string wannews = (thinews + "\nSize = " + theMessage.ToString());
			string fornews = (wannews + "\nLast Modified = " + lastnews.ToString());
			string filnews = (fornews + "\nCreated = " + createnews.ToString());
			
			PropertiesText = (filnews + "\nLast Accessed = " + accessnews.ToString());
			}
			else if (origo >= 1000.00M)
			{
			news = (origo / 1000.00M);
			string spelln = Convert.ToString(news, myProvider);
			theMessage = (spelln + bytesi);
			titlenews = (webBrowser1.Document.Title.ToString());
			typenews = (resourceName.Extension.ToString());
			ynamenews = (resourceName.Name.ToString());
			ypathnews = (resourceName.FullName.ToString());
			lastnews = (resourceName.LastWriteTime.ToString());
			createnews = (resourceName.CreationTime.ToString());
			accessnews = (resourceName.LastAccessTime.ToString());
			
			string fistnews = ("Title = " + titlenews.ToString() + "\nType = " + typenews.ToString());
			string secnews = (fistnews + "\nName = " + ynamenews.ToString());
    		string thinews = (secnews + "\nPath = " + ypathnews.ToString());
			string wannews = (thinews + "\nSize = " + theMessage.ToString());
			string fornews = (wannews + "\nLast Modified = " + lastnews.ToString());
			string filnews = (fornews + "\nCreated = " + createnews.ToString());
			
			PropertiesText = (filnews + "\nLast Accessed = " + accessnews.ToString());
			}
				        	MessageBox.Show(PropertiesText.ToString(), PropertiesCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				        	// MessageBox.Show blocks, so the status text changes only after the
				        	// user dismisses the box.
				        	toolStripStatusLabel1.Text = statuspropertiesText;
				}
				catch (FileNotFoundException ex)
				{
					// A missing file or an invalid path is written to the console only; the user
					// sees no message.
					Console.Write(ex);
				}
				catch (ArgumentException exc)
				{
					Console.Write(exc);
				}
        	}
        	else if (string.IsNullOrEmpty(addresscheck))
        	{
        		MessageBox.Show(InText, InCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        	}
        	else if (addresscheck.Equals("about:blank"))
        	{
        		MessageBox.Show(In2Text, In2Cap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        	}
        	else
        	{
        		MessageBox.Show(InternetText, InternetCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        	}
        }
        
        /// <summary>
        /// Clicking the address box selects all its text, so typing replaces the current address.
        /// </summary>
        private void toolStripTextBox1_Click(object sender, EventArgs e)
        {
        	toolStripTextBox1.SelectAll();
        }
        
        private void toolStripTextBox1_KeyDown(object sender, KeyEventArgs e)
        {	
        	try
        	{ 
        	    // Only Enter acts; other keys reach the text box unchanged.
        	    if (e.KeyCode == Keys.Return)
        	    {
        	    	worker.RunWorkerAsync();
            		while (worker.IsBusy)
            		{
               			Application.DoEvents();
            		}       
            	// Navigate starts the worker again; that start succeeds because the loop above has
            	// already waited for the first run to end.
            	Navigate(toolStripTextBox1.Text);
            	webBrowser1.Document.Focus();
        }
        	}
        	catch (FileNotFoundException ex)
            {
                Console.Write(ex);
            }
            catch (NullReferenceException ex)
            {
                Console.Write(ex);
            }
            catch (UriFormatException)
            {
            	return;
            }
            catch (NotSupportedException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.ProtocolViolationException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ex)
            {
                Console.Write(ex);
            }
            catch (System.IO.IOException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.HttpListenerException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Console.Write(ex);
            }
            catch (System.InvalidOperationException ex)
            {
                Console.Write(ex);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                Console.Write(ex);
            }
        }
        
        /// <summary>
        /// Sends the address box text to the browser as it stands; unlike Navigate, an empty box or
        /// "about:blank" is not filtered out here.
        /// </summary>
        private void goButton_Click(object sender, EventArgs e)
        {
        	try{
        		worker.RunWorkerAsync();
            while (worker.IsBusy)
            {
               Application.DoEvents();
            }       
        	webBrowser1.Navigate(toolStripTextBox1.Text);
            webBrowser1.Document.Focus();
        	}
        	catch (FileNotFoundException ex)
            {
                Console.Write(ex);
            }
            catch (NullReferenceException ex)
            {
                Console.Write(ex);
            }
            catch (UriFormatException)
            {
            	return;
            }
            catch (NotSupportedException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.ProtocolViolationException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ex)
            {
                Console.Write(ex);
            }
            catch (System.IO.IOException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.HttpListenerException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Console.Write(ex);
            }
            catch (System.InvalidOperationException ex)
            {
                Console.Write(ex);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                Console.Write(ex);
            }
        }
        
        /// <summary>
        /// Setting Cancel stops the event's default action, and the current browser is sent to the
        /// address held in url instead.
        /// </summary>
        private void cdWindow(object sender, CancelEventArgs e) 
        {
        	try 
        	{
        		e.Cancel = true;
        		// If url is null, ToString throws NullReferenceException, caught below; Cancel was
        		// already set, so the event stays cancelled either way.
        		webBrowser1.Navigate(url.ToString());
        		webBrowser1.Document.Focus();
        	}
        	catch (FileNotFoundException ex)
            {
                Console.Write(ex);
            }
            catch (NullReferenceException ex)
            {
                Console.Write(ex);
            }
            catch (UriFormatException)
            {
            	return;
            }
            catch (NotSupportedException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.ProtocolViolationException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ex)
            {
                Console.Write(ex);
            }
            catch (System.IO.IOException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.HttpListenerException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Console.Write(ex);
            }
            catch (System.InvalidOperationException ex)
            {
                Console.Write(ex);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                Console.Write(ex);
            }
        }
        
        /// <summary>
        /// Used by the address box's Enter key. The worker is run and awaited before the address
        /// checks, so an empty or "about:blank" address still costs a full worker run before the
        /// method returns without navigating.
        /// </summary>
        private void Navigate(string address)
        {	
        	try
        	{ 
        	worker.RunWorkerAsync();
            while (worker.IsBusy)
            {
               Application.DoEvents();
            }       
            	if (String.IsNullOrEmpty(address)) 
            		return;
            	if (address.Equals("about:blank")) 
            		return;
            	// The address goes to the browser as typed, as goButton_Click does, so one without
            	// a scheme such as "example.com" opens too.
            	webBrowser1.Navigate(address);
            	webBrowser1.Document.Focus();
             
        }
        	catch (FileNotFoundException ex)
            {
                Console.Write(ex);
            }
            catch (NullReferenceException ex)
            {
                Console.Write(ex);
            }
            catch (UriFormatException)
            {
            	return;
            }
            catch (NotSupportedException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.ProtocolViolationException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ex)
            {
                Console.Write(ex);
            }
            catch (System.IO.IOException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.HttpListenerException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Console.Write(ex);
            }
            catch (System.InvalidOperationException ex)
            {
                Console.Write(ex);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                Console.Write(ex);
            }
        }
        
        /// <summary>
        /// Opens a local file chosen in a dialog. Image files, recognized by an extension in all
        /// lower or all upper case (".jpg" or ".JPG", but not ".Jpg"), open in a modal viewer;
        /// every other file, mixed-case image names included, goes to the browser as a file Uri
        /// after the usual worker wait.
        /// </summary>
        private void openDesktopMenuItem_Click(object sender, System.EventArgs e)
        {
        	OpenFileDialog aboutDlg = new OpenFileDialog();
                    	aboutDlg.Filter = ("All Files|*.*|HTML Files|*.html;*.HTML;|TXT Files|*.txt;*.TXT;");
                    	if (aboutDlg.ShowDialog() == DialogResult.OK)
                    	{
                    	string about = aboutDlg.FileName;
                    	toolStripStatusLabel1.Text = aboutDlg.FileName.ToString();
        if (!String.IsNullOrEmpty(about)) {
            if (!about.Equals("about:blank")) {
                if (about.EndsWith(".jpg") || about.EndsWith(".JPG") || about.EndsWith(".jpeg") || about.EndsWith(".JPEG") || about.EndsWith(".png") || about.EndsWith(".PNG") || about.EndsWith(".bmp") || about.EndsWith(".BMP") || about.EndsWith(".gif") || about.EndsWith(".GIF") || about.EndsWith(".tif") || about.EndsWith(".TIF") || about.EndsWith(".tiff") || about.EndsWith(".TIFF") || about.EndsWith(".ico") || about.EndsWith(".ICO")) {
        	string image = "PRIBETOR-Voyager Image Viewer (Scale to 360)";
        	// The viewer window is 400 by 444 with maximize disabled; its RichTextBox fills the
        	// client area and a status strip names the file, e.g. "Image Opened:  cat.png".
        	Icon adicon = new Icon("C:/Program Files (x86)/PRIBETOR-Voyager/Images/galrevialogo.ico");
        	FileInfo adname = new System.IO.FileInfo(aboutDlg.FileName.ToString());
        	string adnames = ("Image Opened:  " + adname.Name.ToString());
        	
        	Form optForm = new Form();
        		
            	optForm.Text = image.ToString();
            	optForm.Size = new System.Drawing.Size(400, 444);
	        	optForm.Icon = adicon;
	        	optForm.MaximizeBox = false;
	        	
	        	// textBox1, titleLabel and pixLabel are fields replaced on every open, so they
	        	// refer to the most recent viewer.
	        	textBox1 = new RichTextBox ();
	            textBox1.Location = new System.Drawing.Point(0, 0);
	            textBox1.Size = new System.Drawing.Size(394, 370);
		        textBox1.Dock = DockStyle.Fill;
		        textBox1.Font = barFont;
		        textBox1.BackColor = System.Drawing.Color.Moccasin;
		        textBox1.Multiline = true;
		        textBox1.Name = "textBox1";
		        textBox1.ScrollBars = RichTextBoxScrollBars.Both;
		        
		        titleLabel = new StatusStrip();
	        	pixLabel = new ToolStripStatusLabel();
	        	titleLabel.Items.Add(pixLabel);
	        	pixLabel.Text = adnames.ToString();
		    
			Image picture = new Bitmap(aboutDlg.FileName);
			
			int dsizex = picture.Width;
			int dsizey = picture.Height;
			
			// The scaled height keeps the aspect ratio with integer division: an 800 by 600 image
			// gives 600 * 360 / 800 = 270, so it shows at 360 by 270. The value is computed for
			// every image but used only when the width exceeds 360.
			int shrinks = dsizey*360;
			int enlarges = shrinks / dsizex;
			
			if (dsizex > 360)
			{
				dsizex = 360;
				dsizey = enlarges;
			
			    // The image enters the RichTextBox through the clipboard: it is placed there,
			    // pasted at position 0, then the clipboard is cleared, so whatever the user had
			    // copied before is gone once the viewer opens.
			    Image resizedPicture = new Bitmap(picture, dsizex, dsizey);
				Clipboard.SetImage(resizedPicture);
    			textBox1.SelectionStart = 0;
    			textBox1.Paste();
			    Clipboard.Clear();
			    resizedPicture.Dispose();
			}
			else if (!(dsizex > 360))
			{
				dsizex = picture.Width;
				dsizey = picture.Height;
				
			Clipboard.SetImage(picture);
    			textBox1.SelectionStart = 0;
    			textBox1.Paste();
			    Clipboard.Clear();
			}
			
			optForm.Controls.Add(this.textBox1);
			optForm.Controls.Add(this.titleLabel);
			
			// The source bitmap is disposed only after the viewer window closes.
			optForm.ShowDialog();
			picture.Dispose();
			}
				else {
    	try
        	{ 
        	worker.RunWorkerAsync();
            while (worker.IsBusy)
            {
               Application.DoEvents();
            }       
            		webBrowser1.Navigate(new System.Uri(about));
            		webBrowser1.Document.Focus();
        }
        	catch (FileNotFoundException ex)
            {
                Console.Write(ex);
            }
            catch (NullReferenceException ex)
            {
                Console.Write(ex);
            }
            catch (UriFormatException)
            {
            	return;
            }
            catch (NotSupportedException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.ProtocolViolationException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ex)
            {
                Console.Write(ex);
            }
            catch (System.IO.IOException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.HttpListenerException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Console.Write(ex);
            }
            catch (System.InvalidOperationException ex)
            {
                Console.Write(ex);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                Console.Write(ex);
            }
        }
    }
      }
      }
        }
        private void webBrowser1_Navigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {	
        	try
        	{
        		// Another handler may be waiting on the worker; its run ends first.
        		while (worker.IsBusy)
        		{
        			Application.DoEvents();
        		}
        		// After any earlier run has ended, the worker runs once more and is awaited before
        		// the address box is updated.
        		worker.RunWorkerAsync();
            	while (worker.IsBusy)
            	{
               		Application.DoEvents();
            }       
        	// A null Url throws NullReferenceException, caught below, and the box keeps its
        	// previous text.
        	toolStripTextBox1.Text = webBrowser1.Url.ToString();
        	}
        	catch (FileNotFoundException ex)
            {
                Console.Write(ex);
            }
            catch (NullReferenceException ex)
            {
                Console.Write(ex);
            }
            catch (UriFormatException)
            {
            	return;
            }
            catch (NotSupportedException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.ProtocolViolationException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ex)
            {
                Console.Write(ex);
            }
            catch (System.IO.IOException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.HttpListenerException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Console.Write(ex);
            }
            catch (System.InvalidOperationException ex)
            {
                Console.Write(ex);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                Console.Write(ex);
            }
        }
        
        /// <summary>
        /// Goes back only when history allows; otherwise nothing happens. An
        /// InvalidOperationException, which RunWorkerAsync throws when the worker is still busy
        /// from another handler, also shows SlowText to the user, unlike the other catches that
        /// only write to the console.
        /// </summary>
        private void backButton_Click(object sender, EventArgs e)
        {
            if (webBrowser1.CanGoBack)
            {
            	try
        		{
               		worker.RunWorkerAsync();
            	while (worker.IsBusy)
            	{
               	Application.DoEvents();
            	}       
               		webBrowser1.GoBack();
            	}
        	catch (FileNotFoundException ex)
            {
                Console.Write(ex);
            }
            catch (NullReferenceException ex)
            {
                Console.Write(ex);
            }
            catch (UriFormatException)
            {
            	return;
            }
            catch (NotSupportedException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.ProtocolViolationException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ex)
            {
                Console.Write(ex);
            }
            catch (System.IO.IOException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.HttpListenerException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Console.Write(ex);
            }
            catch (System.InvalidOperationException ex)
            {
            	Console.Write(ex);
                MessageBox.Show(SlowText, SlowCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            }
            else
            {
            }
        }
        
        /// <summary>
        /// Keeps the Back button enabled exactly while there is history to return to, so the
        /// CanGoBack test in backButton_Click acts as a second guard.
        /// </summary>
        private void webBrowser1_CanGoBackChanged(object sender, EventArgs e)
        {
            backButton.Enabled = webBrowser1.CanGoBack;
        }
        
        /// <summary>
        /// Mirrors backButton_Click for forward history: the same worker wait, the same SlowText
        /// message on InvalidOperationException, and no action when CanGoForward is false.
        /// </summary>
        private void forwardButton_Click(object sender, EventArgs e)
        {
            if (webBrowser1.CanGoForward)
            {
            	try 
        	{
            		worker.RunWorkerAsync();
            	while (worker.IsBusy)
            	{
               	Application.DoEvents();
            	}       
               		webBrowser1.GoForward();
            	}
        	catch (FileNotFoundException ex)
            {
                Console.Write(ex);
            }
            catch (NullReferenceException ex)
            {
                Console.Write(ex);
            }
            catch (UriFormatException)
            {
            	return;
            }
            catch (NotSupportedException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.ProtocolViolationException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ex)
            {
                Console.Write(ex);
            }
            catch (System.IO.IOException ex)
            {
                Console.Write(ex);
            }
            catch (System.Net.HttpListenerException ex)
            {
                Console.Write(ex);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                Console.Write(ex);
            }
            catch (System.InvalidOperationException ex)
            {
                Console.Write(ex);
                MessageBox.Show(SlowText, SlowCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            }
            else
            {
            }
        }
    }
}
