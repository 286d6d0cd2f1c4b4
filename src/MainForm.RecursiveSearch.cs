/*
 * Builds an HTML page listing the files under a user-chosen folder that match the search box text,
 * and shows it in webBrowser1. OnSearchDoRecursive matches either file names or file contents,
 * depending on which of filenameB and contentB is checked. It walks the folder and up to three
 * levels of subfolders, skipping any subfolder whose path ends in "_files". Each run writes a
 * numbered page basicN.html, where N comes from numeral.xml and is raised by one afterwards.
 * keyword_Click checks the search text, stores the chosen folder in choicePassKeyword, then runs
 * worker and keywordWorker one after the other while pumping UI messages. keywordWorker_DoWork
 * passes OnSearchDoKeyword back to the UI thread.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace Galrevia
{
	public partial class MainForm : Form
	{
		#region On Search Do Recursive

		/// <summary>
		/// Searches info and three nested levels below it (directory, directory2, directory3);
		/// files deeper than that are never listed. For example, with info at C:\a, the file
		/// C:\a\b\c\d\x.txt is found but C:\a\b\c\d\e\x.txt is not. If neither filenameB nor
		/// contentB is checked, nothing happens.
		/// </summary>
		private void OnSearchDoRecursive(DirectoryInfo info)
		{
			// Filename mode compares the search text against each file's name only, never its
			// contents.
			if (filenameB.Checked == true)
			{
				try
				{
					// Pumps messages until the shared worker finishes, so the form stays
					// responsive while this method blocks. RunWorkerAsync throws
					// InvalidOperationException if the worker is already busy, so a run that
					// another handler waits on ends first.
					while (worker.IsBusy)
					{
						// While DoEvents runs, other UI events such as a second click can be
						// handled before this method continues.
						Application.DoEvents();
					}
					worker.RunWorkerAsync(); //DOT NET WORKER THREAD
					while (worker.IsBusy)
					{
						Application.DoEvents();
					}

	            // Both the search text and each file name are lowered with the invariant culture,
	            // so matching is a case-insensitive substring test. Empty search text matches
	            // every file, because string.Contains returns true for an empty string.
	            string toolstrip2 = toolStripTextBox2.Text.ToLowerInvariant().ToString();
	            string tag = "<br><br>";
	            string doc = "";
	            string Filename = "";
	            string fileuri = "<a href='file:///";
	            string quote = "'>";
	            string closea = "</a>";
	            string folder = "Folder: ";

	            // The RichTextBox is never shown; it only collects the page text, which SaveFile
	            // later writes out.
	            RichTextBox rtf = new RichTextBox();
	            string style = @"<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'><html><head><title>Search</title><meta http-equiv='Content-Type' content='text/html; charset=iso-8859-1'> <meta name='description' content='PRIBETOR-Voyager Search Results'> <meta name='keywords' content='PRIBETOR-Voyager Search'></head><body oncontextmenu='return false;' bgcolor='#FFFFFF' text='#000000' link='#3300FF' vlink='#993333' alink='#CC0033'><p align='center'><big>PRIBETOR-Voyager Search<br>On the Desktop</big></p><center><img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/jvppix.bmp' width='32' height='32' border='0' alt='PRIBETOR-Voyager'></center><br><center>";
	            string endpage = "</center></body></html>";
	            // The page opens inside a <center> element, so every heading and link appended
	            // below sits in it until endpage closes it.
	            rtf.Text = style.ToString();

					string count = "1";
					try
					{
						// numeral.xml holds the page counter. The reader keeps the last text node
						// it meets, so <string>7</string> gives count "7".
						using (FileStream fs = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Open))
						{
							XmlTextReader r = new XmlTextReader(fs);
							while (r.Read())
							{
								if (r.NodeType == XmlNodeType.Text)
								{
									count = r.Value;
								}
							}
							fs.Close();
						}
					}
					catch (FileNotFoundException exc)
					{
						Console.Write(exc);
					}
					catch (XmlException exc)
					{
						Console.Write(exc);
					}

					// If numeral.xml is missing, holds no text or is not XML, count stays "1". A
					// value like "7.9" is cut to 7 for the next number, but the page name still
					// uses "7.9".
					int intC = (int) Convert.ToDecimal(count, System.Globalization.NumberFormatInfo.InvariantInfo);
					// With count "7" the page is HTML/basic7.html, and the counter stored
					// afterwards becomes 8.
					string webpage = "C:/Program Files (x86)/PRIBETOR-Voyager/HTML/basic" + count + ".html";					

	            // The folder path is HTML-encoded so characters such as & or < in it do not break
	            // the markup.
	            rtf.AppendText(folder.ToString() + System.Net.WebUtility.HtmlEncode(info.ToString()) + tag.ToString());

	            // Only files directly in info are matched here; the loops below handle the
	            // subfolders.
	            foreach (FileInfo file in info.GetFiles())
	            {
	                doc = file.FullName.ToString();
	                Filename = file.Name.ToString();
	                string lowercase = Filename.ToLowerInvariant();
	                if (lowercase.Contains(toolstrip2))
	                {
	                    rtf.AppendText(fileuri.ToString() + System.Net.WebUtility.HtmlEncode(doc) + quote.ToString() + System.Net.WebUtility.HtmlEncode(Filename) + closea.ToString());
	                    rtf.AppendText(tag.ToString());
	                }
	            }

				// A subfolder whose full path ends in "_files" is skipped along with everything
				// under it. EndsWith here is case-sensitive, so a folder ending in "_FILES" is
				// still searched.
				foreach (DirectoryInfo directory in info.GetDirectories())
	            {
	                if (directory.FullName.ToString().EndsWith("_files") == false)
					{
					    foreach (FileInfo file in directory.GetFiles())
					    {
					        doc = file.FullName.ToString();
					        Filename = file.Name.ToString();
					        string lowercase = Filename.ToLowerInvariant();
					        if (lowercase.Contains(toolstrip2))
					        {
					            rtf.AppendText(fileuri.ToString() + System.Net.WebUtility.HtmlEncode(doc) + quote.ToString() + System.Net.WebUtility.HtmlEncode(Filename) + closea.ToString());
					            rtf.AppendText(tag.ToString());
					        }
					    }
				        // Second level: subfolders of each first-level folder, with the same
				        // "_files" rule and name test.
				        foreach (DirectoryInfo directory2 in directory.GetDirectories())
				        {
					        if (directory2.FullName.ToString().EndsWith("_files") == false)
							{
							    foreach (FileInfo file in directory2.GetFiles())
							    {
							        doc = file.FullName.ToString();
							        Filename = file.Name.ToString();
							        string lowercase = Filename.ToLowerInvariant();
							        if (lowercase.Contains(toolstrip2))
							        {
							            rtf.AppendText(fileuri.ToString() + System.Net.WebUtility.HtmlEncode(doc) + quote.ToString() + System.Net.WebUtility.HtmlEncode(Filename) + closea.ToString());
							            rtf.AppendText(tag.ToString());
							        }
							    }
					            // Third and last level; subfolders of directory3 are not opened.
					            foreach (DirectoryInfo directory3 in directory2.GetDirectories())
					            {
					                if (directory3.FullName.ToString().EndsWith("_files") == false)
					                {
					                    foreach (FileInfo file in directory3.GetFiles())
					                    {
					                        doc = file.FullName.ToString();
					                        Filename = file.Name.ToString();
					                        string lowercase = Filename.ToLowerInvariant();
					                        if (lowercase.Contains(toolstrip2))
					                        {
					                            rtf.AppendText(fileuri.ToString() + System.Net.WebUtility.HtmlEncode(doc) + quote.ToString() + System.Net.WebUtility.HtmlEncode(Filename) + closea.ToString());
					                            rtf.AppendText(tag.ToString());
					                        }
					                    }
					                }
					            }
					        }
					    }
					}
	            }

	            // SaveFile with PlainText writes the text as typed, so the HTML tags reach the
	            // file unchanged.
	            rtf.AppendText(endpage.ToString());
					rtf.SaveFile(webpage, RichTextBoxStreamType.PlainText);
					rtf.Dispose();

					// The next number builds on the truncated intC, not on the raw text in count.
					int count2 = intC + 1;
					string countE = Convert.ToString(count2, System.Globalization.NumberFormatInfo.InvariantInfo);						

					try
					{
						string targetpathA = countE;
						// FileMode.Create truncates numeral.xml before writing, so a failure part
						// way through can leave it empty. The next read then starts again at 1.
						using (FileStream fs = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Create))
						{
							// Produces an XML declaration and a single <string> element holding
							// the new number, which is what the reader above expects to find.
							XmlTextWriter w = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
							w.WriteStartDocument();
							w.WriteStartElement("string");
							w.WriteString(targetpathA);
							w.WriteEndElement();
							w.WriteEndDocument();
							w.Flush();
							fs.Close();
						}
					}
					catch (FileNotFoundException exc)
					{
						Console.Write(exc);
					}

		         // The page is shown only after both the results file and the new counter have
		         // been written.
		         webBrowser1.Navigate(new Uri(webpage));
	         }
	         catch (FileNotFoundException exc) 
			 { 
				 Console.Write(exc); 
			 }
	         catch (NullReferenceException exc) 
			 { 
				 Console.Write(exc); 
			 }
             catch (UriFormatException) 
			 { 
			 }         
	         catch (NotSupportedException exc) 
			 { 
				 Console.Write(exc); 
			 }
	         catch (System.Net.ProtocolViolationException exc) 
			 { 
				 Console.Write(exc); 
			 }
	         catch (MarshalDirectiveException exc) 
			 { 
				 Console.Write(exc); 
			 }         
	         catch (IOException exc) 
			 { 
				 Console.Write(exc); 
			 }					
	         catch (System.Net.HttpListenerException exc) 
			 { 
				 Console.Write(exc); 
			 }					
	         catch (ExternalException exc) 
			 { 
				 Console.Write(exc); 
			 }					
	         catch (InvalidOperationException exc) 
			 { 
				 Console.Write(exc); 
			 }					
	         catch (UnauthorizedAccessException exc) 
			 { 
				 Console.Write(exc); 
			 }					
		   }
			else if (contentB.Checked == true)
			{
				try
				{
					// Waits for any earlier run of worker to end before starting it again, as in
					// the filename branch.
					while (worker.IsBusy)
					{
						Application.DoEvents();
					}
					worker.RunWorkerAsync(); //DOT NET WORKER THREAD
					while (worker.IsBusy)
					{
						Application.DoEvents();
					}

	            string toolstrip2 = toolStripTextBox2.Text.ToLowerInvariant().ToString();
	            string tag = "<br><br>";
	            string doc = "";
	            string Filename = "";
	            string fileuri = "<a href='file:///";
	            string quote = "'>";
	            string closea = "</a>";
	            string folder = "Folder: ";

	            RichTextBox rtf = new RichTextBox();
	            string style = @"<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'><html><head><title>Search</title><meta http-equiv='Content-Type' content='text/html; charset=iso-8859-1'> <meta name='description' content='PRIBETOR-Voyager Search Results'> <meta name='keywords' content='PRIBETOR-Voyager Search'></head><body oncontextmenu='return false;' bgcolor='#FFFFFF' text='#000000' link='#3300FF' vlink='#993333' alink='#CC0033'><p align='center'><big>PRIBETOR-Voyager Search<br>On the Desktop</big></p><center><img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/jvppix.bmp' width='32' height='32' border='0' alt='PRIBETOR-Voyager'></center><br><center>";
	            string endpage = "</center></body></html>";
	            rtf.Text = style.ToString();

					string count = "1";
					try
					{
						using (FileStream fs = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Open))
						{
							XmlTextReader r = new XmlTextReader(fs);
							while (r.Read())
							{
								if (r.NodeType == XmlNodeType.Text)
								{
									count = r.Value;
								}
							}
							fs.Close();
						}
					}
					catch (FileNotFoundException exc)
					{
						Console.Write(exc);
					}
					catch (XmlException exc)
					{
						Console.Write(exc);
					}

					// As above, a missing or empty numeral.xml leaves count at "1", so the page is
					// basic1.html.
					int intC = (int) Convert.ToDecimal(count, System.Globalization.NumberFormatInfo.InvariantInfo);
					string webpage = "C:/Program Files (x86)/PRIBETOR-Voyager/HTML/basic" + count + ".html";

	            rtf.AppendText(folder.ToString() + System.Net.WebUtility.HtmlEncode(info.ToString()) + tag.ToString());

	            foreach (FileInfo file in info.GetFiles())
	            {
	                doc = file.FullName.ToString();
	                Filename = file.Name.ToString();
						 // Every file in each searched folder is read fully into memory as text,
						 // binary files included. An unreadable file is skipped.
						 string wordcheck = FileText(file).ToLowerInvariant().ToString();
	                // A file is listed whenever the lowered search text appears anywhere in its
	                // lowered text, even inside a longer word.
	                if (wordcheck.Contains(toolstrip2))
	                {
	                    rtf.AppendText(fileuri.ToString() + System.Net.WebUtility.HtmlEncode(doc) + quote.ToString() + System.Net.WebUtility.HtmlEncode(Filename) + closea.ToString());
	                    rtf.AppendText(tag.ToString());
	                }
	            }

				// Same three-level walk and "_files" skip as the filename branch, with the content
				// test applied at each level.
				foreach (DirectoryInfo directory in info.GetDirectories())
	            {
	                if (directory.FullName.ToString().EndsWith("_files") == false)
					{
					    foreach (FileInfo file in directory.GetFiles())
					    {
					        doc = file.FullName.ToString();
					        Filename = file.Name.ToString();
						string wordcheck = FileText(file).ToLowerInvariant().ToString();
					        if (wordcheck.Contains(toolstrip2))
					        {
					            rtf.AppendText(fileuri.ToString() + System.Net.WebUtility.HtmlEncode(doc) + quote.ToString() + System.Net.WebUtility.HtmlEncode(Filename) + closea.ToString());
					            rtf.AppendText(tag.ToString());
					        }
					    }
				        foreach (DirectoryInfo directory2 in directory.GetDirectories())
				        {
					        if (directory2.FullName.ToString().EndsWith("_files") == false)
							{
							    foreach (FileInfo file in directory2.GetFiles())
							    {
							        doc = file.FullName.ToString();
							        Filename = file.Name.ToString();
							        string wordcheck = FileText(file).ToLowerInvariant().ToString();
							        if (wordcheck.Contains(toolstrip2))
							        {
							            rtf.AppendText(fileuri.ToString() + System.Net.WebUtility.HtmlEncode(doc) + quote.ToString() + System.Net.WebUtility.HtmlEncode(Filename) + closea.ToString());
							            rtf.AppendText(tag.ToString());
							        }
							    }
					            foreach (DirectoryInfo directory3 in directory2.GetDirectories())
					            {
					                if (directory3.FullName.ToString().EndsWith("_files") == false)
					                {
					                    foreach (FileInfo file in directory3.GetFiles())
					                    {
					                        doc = file.FullName.ToString();
					                        Filename = file.Name.ToString();
						string wordcheck = FileText(file).ToLowerInvariant().ToString();
					                        if (wordcheck.Contains(toolstrip2))
					                        {
					                            rtf.AppendText(fileuri.ToString() + System.Net.WebUtility.HtmlEncode(doc) + quote.ToString() + System.Net.WebUtility.HtmlEncode(Filename) + closea.ToString());
					                            rtf.AppendText(tag.ToString());
					                        }
					                    }
					                }
					            }
					        }
					    }
					}
	            }

	            rtf.AppendText(endpage.ToString());
					rtf.SaveFile(webpage, RichTextBoxStreamType.PlainText);
					rtf.Dispose();

					int count2 = intC + 1;
					string countE = Convert.ToString(count2, System.Globalization.NumberFormatInfo.InvariantInfo);						

					try
					{
						string targetpathA = countE;
						// Rewrites the counter exactly as the filename branch does, so both modes
						// share one sequence of page numbers.
						using (FileStream fs = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Create))
						{
							XmlTextWriter w = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
							w.WriteStartDocument();
							w.WriteStartElement("string");
							w.WriteString(targetpathA);
							w.WriteEndElement();
							w.WriteEndDocument();
							w.Flush();
							fs.Close();
						}
					}
					catch (FileNotFoundException exc)
					{
						Console.Write(exc);
					}

		         // Navigates to the page just saved; webpage is an absolute path, so the Uri is a
		         // file URI.
		         webBrowser1.Navigate(new Uri(webpage));
	         }
	         catch (FileNotFoundException exc) 
			 { 
				 Console.Write(exc); 
			 }
	         catch (NullReferenceException exc) 
			 { 
				 Console.Write(exc); 
			 }
             catch (UriFormatException) 
			 { 
			 }         
	         catch (NotSupportedException exc) 
			 { 
				 Console.Write(exc); 
			 }
	         catch (System.Net.ProtocolViolationException exc) 
			 { 
				 Console.Write(exc); 
			 }
	         catch (MarshalDirectiveException exc) 
			 { 
				 Console.Write(exc); 
			 }         
	         catch (IOException exc) 
			 { 
				 Console.Write(exc); 
			 }					
	         catch (System.Net.HttpListenerException exc) 
			 { 
				 Console.Write(exc); 
			 }					
	         catch (ExternalException exc) 
			 { 
				 Console.Write(exc); 
			 }					
	         catch (InvalidOperationException exc) 
			 { 
				 Console.Write(exc); 
			 }					
	         catch (UnauthorizedAccessException exc) 
			 { 
				 Console.Write(exc); 
			 }					
		   }
		}
		#endregion


		#region Keyword Worker
		/// <summary>
		/// A keywordWorker failure is shown only as a generic message, and the exception details are not
		/// displayed. A successful run needs no action here.
		/// </summary>
		private void keywordWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error == null)
			{
			}
			else if (e.Error != null)
			{
				MessageBox.Show(@ErrorText, @ErrorCap, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		#endregion Keyword Worker

		#region Keyword Click

		/// <summary>
		/// Checks the search text, asks for a folder, then runs worker followed by keywordWorker.
		/// </summary>
		private void keyword_Click(object sender, EventArgs e)
		{
			string toolstrip = toolStripTextBox2.Text.ToString();
			// Splitting on single spaces counts empty parts too: "a b c d" gives 4 parts and is
			// refused, and so does "a b c " because the trailing space adds an empty fourth part.
			// "a  b" (two spaces) gives 3 parts and is allowed.
			string[] toolstripcontents = toolstrip.Split(' ');
			string toolstripsubmit = toolStripTextBox2.Text.ToString();
			// Empty text is refused before any folder dialog opens.
			if (string.IsNullOrEmpty(toolstripsubmit))
			{
				MessageBox.Show(@searchText, @searchCap, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else if (toolstripcontents.Length > 3)
			{
				MessageBox.Show(@FourText, @FourCap, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else if (toolstripcontents.Length > 0 && toolstripcontents.Length <= 3)
			{
				FolderBrowserDialog choose = new FolderBrowserDialog();
				// The status label is set before the dialog opens. If the dialog is cancelled, no
				// worker starts and the label keeps this text.
				this.toolStripStatusLabel1.Text = @"" + statusbrowsefolderText;
				if (choose.ShowDialog() == DialogResult.OK)
				{
				    // The chosen path is stored in a field because keywordWorker_DoWork reads it from
				    // the worker thread rather than taking it as an argument.
				    choicePassKeyword = choose.SelectedPath;
					DirectoryInfo info = new DirectoryInfo(choose.SelectedPath);
					// worker is started here without first waiting on IsBusy, unlike
					// OnSearchDoRecursive.
					worker.RunWorkerAsync(); //DOT NET WORKER THREAD
					while (worker.IsBusy)
					{
						Application.DoEvents();
						// The status text is set again on every pass of the loop, for as long as
						// worker is busy.
						this.toolStripStatusLabel1.Text = @"" + statusbrowsefolderText;
					}
					// keywordWorker starts only after worker has finished. Both handlers check worker's
					// cancellation state, so starting them together would race on it.
					keywordWorker.RunWorkerAsync(); //DOT NET WORKER THREAD
					while (keywordWorker.IsBusy)
					{
						Application.DoEvents();
					}
					info.GetType();
				}
			}
		}

		#endregion Keyword Click

		#region Keyword Worker DoWork

		private void keywordWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Cancellation is read from worker, not keywordWorker. A cancel requested on keywordWorker
			// itself is never seen here.
			if (worker.CancellationPending)
			{
				// Setting Cancel marks the run as cancelled for RunWorkerCompleted, and no search
				// is made.
				e.Cancel = true;
			}
			else if (!worker.CancellationPending)
			{
				// choicePassKeyword holds the folder keyword_Click stored just before it started
				// the workers.
				DirectoryInfo info = new DirectoryInfo(choicePassKeyword);
				// OnSearchDoKeyword uses the form's controls, so it runs on the UI thread.
				this.Invoke((MethodInvoker)delegate { OnSearchDoKeyword(info); });
			}

		}

		#endregion 
	}
}
