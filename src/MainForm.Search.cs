/*
 * Event handlers on the main form for browser buttons, web search, printing, the window caption
 * and a desktop folder search that writes its results as a local HTML page. Most handlers that do
 * work first start `worker` and pump messages with Application.DoEvents until it finishes, because
 * RunWorkerAsync throws while that worker is still busy. The folder and recursive buttons store
 * the chosen folder in choicePassFolder or choicePassRecursive, wait on `worker`, then start
 * folderWorker or recursiveWorker. Those workers' DoWork marshal back to the UI thread with
 * Invoke, so OnSearchDo and OnSearchDoRecursive run on the UI thread. OnSearchDo matches by file
 * name or by content, depending on filenameB and contentB. It saves a numbered results file,
 * advances the counter in numeral.xml and navigates the browser to the page.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;

#endregion

namespace Galrevia
{
	  public partial class MainForm : Form
	{
        /// <summary>
        /// Raised by the browser whenever its forward history changes, so the button tracks whether
        /// a forward step exists.
        /// </summary>
        private void webBrowser1_CanGoForwardChanged(object sender, EventArgs e)
        {
            forwardButton.Enabled = webBrowser1.CanGoForward;
        }
        /// <summary>
        /// Sets the label before calling Stop, so the stopping text is shown while the browser
        /// halts. The browser's own status events may replace it afterwards.
        /// </summary>
        private void stopButton_Click(object sender, EventArgs e)
        {
            toolStripStatusLabel1.Text = statusstoppingText;
            this.webBrowser1.Stop();

            // Takes the blinker item off toolStrip1 once loading is stopped.
            toolStrip1.Items.Remove(blinker);
        }  
		/// <summary>
		/// Waits for `worker`, then reloads the address typed in toolStripTextBox1 unless the
		/// browser is on about:blank. Every listed exception is written to the console, or dropped
		/// for a bad URI, so a failed refresh leaves the page as it was.
		/// </summary>
		private void refreshButton_Click(object sender, EventArgs e)
        {
            try
            {
                // If `worker` is already running, for example from a handler that is waiting in
                // its own DoEvents loop, this throws InvalidOperationException. The last catch
                // takes it, and no refresh happens.
                this.worker.RunWorkerAsync();

                // Blocks this handler until DoWork ends but keeps pumping messages. Other
                // handlers, including this one again, can run during each DoEvents call.
                while (this.worker.IsBusy)
                {
                    Application.DoEvents();
                }

                // A null Url makes this throw NullReferenceException, which the catch below logs,
                // so nothing is reloaded.
                if (this.webBrowser1.Url.Equals("about:blank") == false)
                {
                    // Loads the text in the address box rather than webBrowser1.Url, so an edited
                    // address is what gets loaded. Text that is not an absolute URI throws
                    // UriFormatException, which the empty catch ignores.
                    this.webBrowser1.Navigate(new Uri(toolStripTextBox1.Text.ToString()));
                    // Document can be null right after Navigate; the resulting
                    // NullReferenceException is caught and only logged.
                    webBrowser1.Document.Focus();
                }
            }
            catch (System.IO.FileNotFoundException fnfE)
            {
                // C# requires derived exceptions before their bases. FileNotFoundException must
                // precede IOException. HttpListenerException, through Win32Exception, must precede
                // ExternalException. ProtocolViolationException must precede
                // InvalidOperationException.
                Console.Write(fnfE);
            }
            catch (System.NullReferenceException nullE)
            {
                Console.Write(nullE);
            }
            catch (System.UriFormatException)
            {
            }
            catch (System.NotSupportedException NSE)
            {
                Console.Write(NSE);
            }
            catch (System.Net.ProtocolViolationException PVE)
            {
                Console.Write(PVE);
            }
            catch (System.Runtime.InteropServices.MarshalDirectiveException ED)
            {
                Console.Write(ED);
            }
            catch (System.IO.IOException IOE)
            {
                Console.Write(IOE);
            }
            catch (System.Net.HttpListenerException httpE)
            {
                Console.Write(httpE);
            }
            catch (System.Runtime.InteropServices.ExternalException Exte)
            {
                Console.Write(Exte);
            }
            catch (System.InvalidOperationException invE)
            {
                Console.Write(invE);
            }
            catch (System.UnauthorizedAccessException uaaE)
            {
                Console.Write(uaaE);
            }
        }
        /// <summary>
        /// Builds a search URL for the engine named in searchBox and navigates to it. An empty
        /// query shows a message box. A searchBox text other than exactly "Bing" or "Google" does
        /// nothing.
        /// </summary>
        private void searchButton_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(toolStripTextBox2.Text))
            {
                MessageBox.Show(this.SearchText, this.SearchCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if
                (searchBox.Text == "Bing")
            {
                try
                {
                    // Percent-encodes the query and turns encoded spaces into '+'. For example,
                    // "cats & dogs" becomes "cats%20%26%20dogs" and then "cats+%26+dogs". The '&'
                    // stays encoded, so it cannot split the q parameter.
                    string q = Uri.EscapeDataString(toolStripTextBox2.Text).Replace("%20", "+");
                    string pfx = "http://www.bing.com/search?q=";
                    string s = pfx + q;

                    // The same wait-for-worker step as in refreshButton_Click. A busy worker
                    // throws here and lands in the InvalidOperationException catch, so no search
                    // is made.
                    this.worker.RunWorkerAsync();

                    while (this.worker.IsBusy)
                    {
                        Application.DoEvents();
                    }

                    // The status line is set only after Navigate and Focus succeed; any caught
                    // exception skips it.
                    this.webBrowser1.Navigate(new Uri(s));
                    webBrowser1.Document.Focus();
                    this.toolStripStatusLabel1.Text = this.statusWeb;
                }
                catch (System.IO.FileNotFoundException fnfE)
                {
                    Console.Write(fnfE);
                }
                catch (System.NullReferenceException nullE)
                {
                    Console.Write(nullE);
                }
                catch (System.UriFormatException)
                {
                    // Returning here ends the handler just as falling through would, since nothing
                    // follows the if chain.
                    return;
                }
                catch (System.NotSupportedException NSE)
                {
                    Console.Write(NSE);
                }
                catch (System.Net.ProtocolViolationException PVE)
                {
                    Console.Write(PVE);
                }
                catch (System.Runtime.InteropServices.MarshalDirectiveException ED)
                {
                    Console.Write(ED);
                }
                catch (System.IO.IOException IOE)
                {
                    Console.Write(IOE);
                }
                catch (System.Net.HttpListenerException httpE)
                {
                    Console.Write(httpE);
                }
                catch (System.Runtime.InteropServices.ExternalException Exte)
                {
                    Console.Write(Exte);
                }
                catch (System.InvalidOperationException invE)
                {
                    Console.Write(invE);
                }
                catch (System.UnauthorizedAccessException uaaE)
                {
                    Console.Write(uaaE);
                }
            }

            else if (searchBox.Text == "Google")
            {
                try
                {
                    // Same steps as the Bing branch; only the URL prefix differs.
                    string q = Uri.EscapeDataString(toolStripTextBox2.Text).Replace("%20", "+");
                    string pfx = "http://www.google.com/search?q=";
                    string s = pfx + q;

                    this.worker.RunWorkerAsync();

                    while (this.worker.IsBusy)
                    {
                        Application.DoEvents();
                    }

                    this.webBrowser1.Navigate(new Uri(s));
                    webBrowser1.Document.Focus();
                    this.toolStripStatusLabel1.Text = this.statusWeb;
                }
                catch (System.IO.FileNotFoundException fnfE)
                {
                    Console.Write(fnfE);
                }
                catch (System.NullReferenceException nullE)
                {
                    Console.Write(nullE);
                }
                catch (System.UriFormatException)
                {
                    return;
                }
                catch (System.NotSupportedException NSE)
                {
                    Console.Write(NSE);
                }
                catch (System.Net.ProtocolViolationException PVE)
                {
                    Console.Write(PVE);
                }
                catch (System.Runtime.InteropServices.MarshalDirectiveException ED)
                {
                    Console.Write(ED);
                }
                catch (System.IO.IOException IOE)
                {
                    Console.Write(IOE);
                }
                catch (System.Net.HttpListenerException httpE)
                {
                    Console.Write(httpE);
                }
                catch (System.Runtime.InteropServices.ExternalException Exte)
                {
                    Console.Write(Exte);
                }
                catch (System.InvalidOperationException invE)
                {
                    Console.Write(invE);
                }
                catch (System.UnauthorizedAccessException uaaE)
                {
                    Console.Write(uaaE);
                }
            }
        }
        /// <summary>
        /// Shows the printing status, then prints whatever document the browser currently holds.
        /// </summary>
        private void printButton_Click(object sender, EventArgs e)
        {
            this.toolStripStatusLabel1.Text = this.statusprintingText;
            this.webBrowser1.Print();
        }
        /// <summary>
        /// Copies the browser's status text into the label. This can overwrite text set by other
        /// handlers, such as the stopping or printing messages.
        /// </summary>
        private void webBrowser1_StatusTextChanged(System.Object sender, System.EventArgs e)
        {
            this.toolStripStatusLabel1.Text = this.webBrowser1.StatusText;
        }
        private void webBrowser1_DocumentTitleChanged(System.Object sender, System.EventArgs e)
        {
            // This runs on every title change, also while another handler waits on the worker;
            // that run ends first, as RunWorkerAsync throws while the worker is busy.
            while (this.worker.IsBusy)
            {
                Application.DoEvents();
            }
            // Starts `worker` only after any earlier run has finished, then waits again, so the
            // caption changes only after this run's DoWork completes.
            this.worker.RunWorkerAsync();

            // The caption becomes the title field followed by DocumentTitle. An empty
            // DocumentTitle leaves only the title field.
            while (this.worker.IsBusy)
            {
                Application.DoEvents();
            }
            //Affix Dynamic Title
            this.Text = this.title + this.webBrowser1.DocumentTitle;
        }
        /// <summary>
        /// Shows only a fixed message box; no search in the page is performed here.
        /// </summary>
        private void findButtonMsg_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this.FindMsgText, this.FindMsgCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// Selects the whole query on click, so typing replaces the previous search text.
        /// </summary>
        private void toolStripTextBox2_Click(object sender, EventArgs e)
        {
            this.toolStripTextBox2.SelectAll();
        }
        /// <summary>
        /// Only a DoWork exception, including one thrown inside OnSearchDo and carried back through
        /// Invoke, reaches the user as the error box. Success and cancellation both show nothing,
        /// because e.Cancelled is not checked.
        /// </summary>
        private void folderWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                
            }
            else
                if (e.Error != null)
                {
                    MessageBox.Show(this.ErrorText, this.ErrorCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

        }
		/// <summary>
		/// Needs a non-empty query before a folder is asked for. The query text itself is read
		/// later by OnSearchDo, not passed along from here.
		/// </summary>
		private void folderButton_Click(object sender, System.EventArgs e)
		{
			String dir = toolStripTextBox2.Text.ToString();
			
			if(dir != null && dir.Length > 0)
			{
	            FolderBrowserDialog dialog = new FolderBrowserDialog();
                this.toolStripStatusLabel1.Text = this.statusbrowsefolderText;
				
				// Cancelling the dialog ends the handler, leaving the browse-folder text on the
				// status line.
				if(DialogResult.OK == dialog.ShowDialog())
				{
					// The chosen path is handed to folderWorker through this field, because DoWork is
					// given no argument.
					this.choicePassFolder = dialog.SelectedPath;
					
		            DirectoryInfo searchFolder = new DirectoryInfo(dialog.SelectedPath);
                    
                    // This runs `worker` to completion before folderWorker starts. A busy `worker`
                    // throws InvalidOperationException here, and nothing in this handler catches
                    // it.
                    this.worker.RunWorkerAsync();

                    while (this.worker.IsBusy)
                    {
                        Application.DoEvents();
                        // Reset on each pass because webBrowser1_StatusTextChanged can replace the
                        // label while messages are pumped.
                        this.toolStripStatusLabel1.Text = this.statusbrowsefolderText;
                    }
                    
		            // folderWorker hands OnSearchDo to the UI thread, which reads control state and
		            // calls webBrowser1.Navigate. Any exception that escapes is reported by
		            // folderWorker_RunWorkerCompleted as the generic error box.
		            folderWorker.RunWorkerAsync();
		            
		            // While this loop pumps messages, folderWorker's Invoke call is served, so
		            // OnSearchDo runs nested inside this handler on the UI thread.
		            while(this.folderWorker.IsBusy)
					{
						Application.DoEvents();
					}
                    
		            searchFolder.GetType();;
				}
			}
			else
			{
                MessageBox.Show(this.searchText, this.searchCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		/// <summary>
		/// Runs on a pool thread, but the work itself is moved to the UI thread by Invoke, because
		/// OnSearchDo reads and writes controls. Invoke blocks until OnSearchDo returns and
		/// rethrows its exceptions here, and they end up in e.Error.
		/// </summary>
		private void folderWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// This tests the other worker's CancellationPending, not folderWorker's, so a cancel
			// request on folderWorker itself is never seen here.
			if(this.worker.CancellationPending)
			{
				e.Cancel = true;
			}
			else
			{
				if(this.worker.CancellationPending == false)
				{
					// Built from the path stored by folderButton_Click, so the dialog's choice at
					// that moment is what gets searched.
					DirectoryInfo searchFolder = new DirectoryInfo(choicePassFolder);
                	
					this.Invoke((MethodInvoker)delegate { OnSearchDo(searchFolder); });
				}
			}
		}
        /// <summary>
        /// Searches only the direct contents of one folder, in file-name mode when filenameB is
        /// checked and in content mode when contentB is checked. If neither is checked, nothing
        /// happens. Both branches build one HTML page, save it under a number read from
        /// numeral.xml, store that number plus one and navigate to the page.
        /// </summary>
        private void OnSearchDo(DirectoryInfo info)
        {
            if (filenameB.Checked == true)
            {
                try
                {
                    // When this runs from folderWorker, the UI thread is already spinning DoEvents in
                    // folderButton_Click, and this nested wait loops inside it. A run of the worker
                    // that another handler waits on ends first.
                    while (this.worker.IsBusy)
                    {
                        Application.DoEvents();
                    }
                    this.worker.RunWorkerAsync();

                    while (this.worker.IsBusy)
                    {
                        Application.DoEvents();
                    }

                    // Read after the wait, so the query is the box's text at that time, not when
                    // the button was clicked.
                    String searchItem = toolStripTextBox2.Text.ToString();
                    String trailer = "<br><br>";
                    String fullName = "";
                    String name = "";
                    String linkBefore = "<a href='file:///";
                    String linkMiddle = "'>";
                    String linkAfter = "</a>";
                    String srchRsltsFolder = "Folder: ";
                    String imgLink = "<img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/bookfolder.png' width='16' height='15' border='0' alt='PRIBETOR-Voyager Bookmark'>";
                    String pad = " ";

                    // The RichTextBox serves only as a text buffer. The markup is collected in its
                    // Text and later saved as plain text, so no RTF formatting is written.
                    RichTextBox sr = new RichTextBox();
                    String header1 = "<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'><html><head><title>Search</title>";
                    String header2 = "<meta http-equiv='Content-Type' content='text/html; charset=iso-8859-1'> <meta name='description' content='PRIBETOR-Voyager Search Results'> <meta name='keywords' content='PRIBETOR-Voyager Search'></head><body oncontextmenu='return false;' bgcolor='#FFFFFF' text='#000000' link='#3300FF' vlink='#993333' alink='#CC0033'>";
                    String header3 = "<p align='center'><big>PRIBETOR-Voyager Search<br>On the Desktop</big></p><center><img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/jvppix.bmp' width='32' height='32' border='0' alt='PRIBETOR-Voyager'></center><br>";
                    String header4 = "<center>";
                    String fini = "</center></body></html>";
                    // The header opens html, head, body and a centered block. The fini string
                    // closes that block and the document after all result links are added.
                    sr.Text = header1.ToString() + header2.ToString() + header3.ToString() + header4.ToString();

                    // With the invariant culture, the counter is read and written with '.' as the
                    // decimal point whatever the user's locale is.
                    IFormatProvider provider = NumberFormatInfo.InvariantInfo;
                    String nmrl = "1";

                    try
                    {
                        // numeral.xml holds the running number used to name each results file.
                        // Only a missing file is caught here, and the stream is left open if
                        // reading throws. Without the file the count starts again at 1.
                        Stream stream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Open);
                        // Reading keeps the last text node in the document, so for the file
                        // written below it yields the counter value. Malformed XML throws
                        // XmlException, which no catch in this method lists.
                        XmlTextReader reader = new XmlTextReader(stream);

                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Text)
                            {
                                nmrl = reader.Value;
                            }
                        }
                        stream.Close();
                    }
                    catch (FileNotFoundException fnfE)
                    {
                        Console.Write(fnfE);
                    }

                    // A missing numeral.xml, or one without text, leaves nmrl as "1". The decimal
                    // is cast to Int32, so a stored "3.7" becomes 3 while the file name still uses
                    // the text "3.7".
                    int numval = (Int32)Convert.ToDecimal(nmrl, provider);
                    String tmpFile = "C:/Program Files (x86)/PRIBETOR-Voyager/HTML/basic" + nmrl + ".html";

                    // The folder heading shows DirectoryInfo's path text passed through HtmlText.
                    sr.AppendText(srchRsltsFolder.ToString() + HtmlText(info.ToString()) + trailer.ToString());

                    // GetFiles with no options lists only files directly in this folder;
                    // subfolders are not searched.
                    foreach (FileInfo file in info.GetFiles())
                    {
                        fullName = file.FullName.ToString();
                        name = file.Name.ToString();
                        String matchName = name.ToLowerInvariant();

                        // Case-insensitive substring test on the file name. A query of "Rep"
                        // matches "report.txt" and "MyREPO.cs".
                        if (matchName.Contains(searchItem.ToLowerInvariant()))
                        {
                            sr.AppendText(linkBefore.ToString() + HtmlText(fullName.ToString()) + linkMiddle.ToString() + HtmlText(name.ToString()) + linkAfter.ToString());
                            sr.AppendText(trailer.ToString());
                        }
                    }
                    // Every subfolder is listed as a link whether or not its name matches the
                    // query, so the user can browse further by hand.
                    foreach (DirectoryInfo subDir in info.GetDirectories())
                    {
                        // Skips folders whose full path ends in "_files". EndsWith is
                        // case-sensitive here, so "Page_Files" is still listed.
                        if (subDir.FullName.ToString().EndsWith("_files") == false)
                        {
                            sr.AppendText(imgLink.ToString() + pad.ToString() + linkBefore.ToString() + HtmlText(subDir.FullName.ToString()) + linkMiddle.ToString() + HtmlText(subDir.Name.ToString()) + linkAfter.ToString());
                            sr.AppendText(trailer.ToString());
                        }
                    }
                    sr.AppendText(fini.ToString());
                    // Overwrites any earlier results file with the same number.
                    sr.SaveFile(tmpFile, RichTextBoxStreamType.PlainText);
                    sr.Dispose();

                    // If numval is Int32.MaxValue, the checked add throws OverflowException. That
                    // is not among the catches, so it escapes the method, and under folderWorker
                    // it shows as the error box.
                    Int32 vPlus = checked(numval + 1);
                    String code = Convert.ToString(vPlus, provider);

                    try
                    {
                        String message = code;
                        // FileMode.Create truncates numeral.xml before writing. If writing fails
                        // partway, the next read may find no text node and start again at 1.
                        FileStream stream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Create);
                        XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);

                        // The written document is an XML declaration plus one string element
                        // holding the new number, for example 8, which the reader above picks up
                        // next time.
                        writer.WriteStartDocument();
                        writer.WriteStartElement("string");
                        writer.WriteString(message);
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Flush();

                        stream.Close();
                    }
                    catch (FileNotFoundException fnfE)
                    {
                        Console.Write(fnfE);
                    }

                    // A plain drive path such as the one in tmpFile parses as a file URI, so the
                    // browser opens the saved page from disk.
                    this.webBrowser1.Navigate(new Uri(tmpFile));
                }
                catch (System.IO.FileNotFoundException fnfE)
                {
                    Console.Write(fnfE);
                }
                catch (System.NullReferenceException nullE)
                {
                    Console.Write(nullE);
                }
                catch (System.UriFormatException)
                {
                }
                catch (System.NotSupportedException NSE)
                {
                    Console.Write(NSE);
                }
                catch (System.Net.ProtocolViolationException PVE)
                {
                    Console.Write(PVE);
                }
                catch (System.Runtime.InteropServices.MarshalDirectiveException ED)
                {
                    Console.Write(ED);
                }
                catch (System.IO.IOException IOE)
                {
                    Console.Write(IOE);
                }
                catch (System.Net.HttpListenerException httpE)
                {
                    Console.Write(httpE);
                }
                catch (System.Runtime.InteropServices.ExternalException Exte)
                {
                    Console.Write(Exte);
                }
                catch (System.InvalidOperationException invE)
                {
                    Console.Write(invE);
                }
                catch (System.UnauthorizedAccessException uaaE)
                {
                    Console.Write(uaaE);
                }
            }
            else
                if (contentB.Checked == true)
                {
                    try
                    {
                        while (this.worker.IsBusy)
                        {
                            Application.DoEvents();
                        }
                        this.worker.RunWorkerAsync();

                        while (this.worker.IsBusy)
                        {
                            Application.DoEvents();
                        }

                        // Taken after the wait, like the file-name branch.
                        String searchItem = toolStripTextBox2.Text.ToString();
                        String trailer = "<br><br>";
                        String fullName = "";
                        String name = "";
                        String linkBefore = "<a href='file:///";
                        String linkMiddle = "'>";
                        String linkAfter = "</a>";
                        String srchRsltsFolder = "Folder: ";
                        String imgLink = "<img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/bookfolder.png' width='16' height='15' border='0' alt='PRIBETOR-Voyager Bookmark'>";
                        String pad = " ";

                        RichTextBox sr = new RichTextBox();
                        String header1 = "<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'><html><head><title>Search</title>";
                        String header2 = "<meta http-equiv='Content-Type' content='text/html; charset=iso-8859-1'> <meta name='description' content='PRIBETOR-Voyager Search Results'> <meta name='keywords' content='PRIBETOR-Voyager Search'></head><body oncontextmenu='return false;' bgcolor='#FFFFFF' text='#000000' link='#3300FF' vlink='#993333' alink='#CC0033'>";
                        String header3 = "<p align='center'><big>PRIBETOR-Voyager Search<br>On the Desktop</big></p><center><img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/jvppix.bmp' width='32' height='32' border='0' alt='PRIBETOR-Voyager'></center><br>";
                        String header4 = "<center>";
                        String fini = "</center></body></html>";
                        sr.Text = header1.ToString() + header2.ToString() + header3.ToString() + header4.ToString();

                        IFormatProvider provider = NumberFormatInfo.InvariantInfo;
                        String nmrl = "1";

                        try
                        {
                            // Same counter file and the same last-text-node rule as in the
                            // file-name branch.
                            Stream stream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Open);
                            XmlTextReader reader = new XmlTextReader(stream);

                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Text)
                                {
                                    nmrl = reader.Value;
                                }
                            }
                            stream.Close();
                        }
                        catch (FileNotFoundException fnfE)
                        {
                            Console.Write(fnfE);
                        }

                        // Same conversion as in the file-name branch; non-numeric text throws
                        // FormatException out of this method.
                        int numval = (Int32)Convert.ToDecimal(nmrl, provider);
                        String tmpFile = "C:/Program Files (x86)/PRIBETOR-Voyager/HTML/basic" + nmrl + ".html";

                        sr.AppendText(srchRsltsFolder.ToString() + HtmlText(info.ToString()) + trailer.ToString());

                        // Every file in the folder is opened and read for each search, so the time
                        // taken grows with the total size of the folder's files.
                        foreach (FileInfo file in info.GetFiles())
                        {
                            fullName = file.FullName.ToString();
                            name = file.Name.ToString();

                            // This reads each whole file as text with the default reader. Binary or
                            // very large files are read in full; an unreadable file is skipped.
                            String matchList = FileText(file).ToLowerInvariant().ToString();

                            // Case-insensitive substring test on the file text. A file containing
                            // "Total: 42" matches the query "total:".
                            if (matchList.Contains(searchItem.ToLowerInvariant()))
                            {
                                sr.AppendText(linkBefore.ToString() + HtmlText(fullName.ToString()) + linkMiddle.ToString() + HtmlText(name.ToString()) + linkAfter.ToString());
                                sr.AppendText(trailer.ToString());
                            }
                        }
                        foreach (DirectoryInfo subDir in info.GetDirectories())
                        {
                            // Same "_files" exclusion as the file-name branch.
                            if (subDir.FullName.ToString().EndsWith("_files") == false)
                            {
                                sr.AppendText(imgLink.ToString() + pad.ToString() + linkBefore.ToString() + HtmlText(subDir.FullName.ToString()) + linkMiddle.ToString() + HtmlText(subDir.Name.ToString()) + linkAfter.ToString());
                                sr.AppendText(trailer.ToString());
                            }
                        }
                        sr.AppendText(fini.ToString());
                        // Same numbered file name and overwrite as the file-name branch.
                        sr.SaveFile(tmpFile, RichTextBoxStreamType.PlainText);
                        sr.Dispose();

                        // Same checked increment; an overflow escapes this method.
                        Int32 vPlus = checked(numval + 1);
                        String code = Convert.ToString(vPlus, provider);

                        try
                        {
                            String message = code;
                            // FileMode.Create truncates numeral.xml before the new number is
                            // written, the same as the file-name branch.
                            FileStream stream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Create);
                            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);

                            writer.WriteStartDocument();
                            writer.WriteStartElement("string");
                            writer.WriteString(message);
                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                            writer.Flush();

                            stream.Close();
                        }
                        catch (FileNotFoundException fnfE)
                        {
                            Console.Write(fnfE);
                        }

                        // Shows the saved results page in the browser.
                        this.webBrowser1.Navigate(new Uri(tmpFile));
                    }
                    catch (System.IO.FileNotFoundException fnfE)
                    {
                        Console.Write(fnfE);
                    }
                    catch (System.NullReferenceException nullE)
                    {
                        Console.Write(nullE);
                    }
                    catch (System.UriFormatException)
                    {
                    }
                    catch (System.NotSupportedException NSE)
                    {
                        Console.Write(NSE);
                    }
                    catch (System.Net.ProtocolViolationException PVE)
                    {
                        Console.Write(PVE);
                    }
                    catch (System.Runtime.InteropServices.MarshalDirectiveException ED)
                    {
                        Console.Write(ED);
                    }
                    catch (System.IO.IOException IOE)
                    {
                        Console.Write(IOE);
                    }
                    catch (System.Net.HttpListenerException httpE)
                    {
                        Console.Write(httpE);
                    }
                    catch (System.Runtime.InteropServices.ExternalException Exte)
                    {
                        Console.Write(Exte);
                    }
                    catch (System.InvalidOperationException invE)
                    {
                        Console.Write(invE);
                    }
                    catch (System.UnauthorizedAccessException uaaE)
                    {
                        Console.Write(uaaE);
                    }
                }
        }
        /// <summary>
        /// Deletes each file directly inside target; subfolders and their files stay. The first
        /// file that cannot be deleted ends the loop, leaving the files after it in place, and the
        /// exception is only logged.
        /// </summary>
        private void OnDeleteD(DirectoryInfo target)	
         {
            try
            {
                foreach (FileInfo file in target.GetFiles())
                {
                    file.GetType();
                    file.Delete();
                }
             }
             catch (System.ArgumentOutOfRangeException argE)
             {
                 Console.Write(argE);
             }
             catch (UnauthorizedAccessException unaE)
             {
                 Console.Write(unaE);
             }
             catch (IOException ioE)
             {
                 Console.Write(ioE);
             }
        }
        /// <summary>
        /// Keeps the two search-mode buttons mutually exclusive and colours the active one dark
        /// blue. Clicking the already active mode leaves it checked, so one mode stays selected.
        /// </summary>
        private void filenameB_Click(object sender, EventArgs e)
        {
            if (filenameB.Checked == false)
            {
                this.filenameB.ForeColor = Color.DarkBlue;
                this.contentB.ForeColor = Color.DarkGoldenrod;

                filenameB.Checked = true;
                contentB.Checked = false;
            }
            else if (filenameB.Checked == true)
            {

            }
        }
        /// <summary>
        /// Mirror of filenameB_Click for content mode.
        /// </summary>
        private void contentB_Click(object sender, EventArgs e)
        {
            if (contentB.Checked == false)
            {
                this.filenameB.ForeColor = Color.DarkGoldenrod;
                this.contentB.ForeColor = Color.DarkBlue;

                contentB.Checked = true;
                filenameB.Checked = false;
            }
            else if (contentB.Checked == true)
            {

            }
        }
        /// <summary>
        /// Same reporting as folderWorker_RunWorkerCompleted: only an exception from DoWork or
        /// OnSearchDoRecursive shows the error box.
        /// </summary>
        private void recursiveWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {

            }
            else
                if (e.Error != null)
                {
                    MessageBox.Show(this.ErrorText, this.ErrorCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

        }
        /// <summary>
        /// Same flow as folderButton_Click, except the folder goes to choicePassRecursive and
        /// recursiveWorker does the search.
        /// </summary>
        private void recursiveButton_Click(object sender, System.EventArgs e)
		{
			String dir = toolStripTextBox2.Text.ToString();
			
			if(dir != null && dir.Length > 0)
			{
	            FolderBrowserDialog dialog = new FolderBrowserDialog();
                        this.toolStripStatusLabel1.Text = this.statusbrowsefolderText;

				if(DialogResult.OK == dialog.ShowDialog())
				{
					// This is kept apart from choicePassFolder, so the recursiveWorker path reads its own
					// folder choice.
					this.choicePassRecursive = dialog.SelectedPath;
					
		            DirectoryInfo searchFolder = new DirectoryInfo(dialog.SelectedPath);
                    
                    // As in folderButton_Click, a busy `worker` throws InvalidOperationException
                    // here, and nothing in this handler catches it.
                    this.worker.RunWorkerAsync();

                    while (this.worker.IsBusy)
                    {
                        Application.DoEvents();
                        // Restored on each pass, because browser status events can replace the
                        // label during DoEvents.
                        this.toolStripStatusLabel1.Text = this.statusbrowsefolderText;
                    }

		            // recursiveWorker runs OnSearchDoRecursive with the chosen folder. Its failures surface only
		            // through recursiveWorker_RunWorkerCompleted as the generic error box.
		            recursiveWorker.RunWorkerAsync();
                    
		            // Pumping messages here lets recursiveWorker's Invoke call run
		            // OnSearchDoRecursive on the UI thread.
		            while(this.recursiveWorker.IsBusy)
					{
						Application.DoEvents();
					}
                    
		            searchFolder.GetType();;
				}
			}
			else
			{
                MessageBox.Show(this.searchText, this.searchCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		private void recursiveWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Like folderWorker_DoWork, this checks the other worker's cancellation flag, not
			// recursiveWorker's own.
			if(this.worker.CancellationPending)
			{
				e.Cancel = true;
			}
			else
			{
				if(this.worker.CancellationPending == false)
				{
					// Built from the path stored by recursiveButton_Click.
					DirectoryInfo searchFolder = new DirectoryInfo(choicePassRecursive);
                	
					// Invoke blocks this worker thread until OnSearchDoRecursive returns on the UI
					// thread. An exception it throws is rethrown here and reported through
					// e.Error.
					this.Invoke((MethodInvoker)delegate { OnSearchDoRecursive(searchFolder); });
				}
			}
		}
	}
}
