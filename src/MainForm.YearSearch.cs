/*
 * Builds HTML result pages for two desktop searches, driven by the two space-separated words in
 * toolStripTextBox2: a search term and a year. Each search walks a chosen folder and up to three
 * levels of subfolders, skipping any folder whose path ends in "_files" along with everything
 * below it. It lists files created in that year whose name, or whose text from FileText, contains
 * the term. The page is assembled as plain text in an off-screen RichTextBox and saved as
 * basicN.html, where N comes from the numeral.xml counter; the counter is then incremented and the
 * page is shown in webBrowser1. For the content search, the click handler stores the folder in
 * choicePassContent and starts contentCreationWorker, whose DoWork hands the search back to the UI
 * thread.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Net;
using System.Security.Permissions;
using System.Xml;
using System.Globalization;
using Microsoft.Win32;
using System.Media;

namespace Galrevia
{
	public partial class MainForm
	{
		
		/// <summary>
		/// Runs the filename search over info and displays the saved page. Nothing happens unless
		/// the box holds exactly two words: "report 2019" searches, but "report" does not, and
		/// neither does "report  2019", because two spaces split into three words. A file matches
		/// when its lowercased name contains the lowercased term and its CreationTime year equals
		/// the year word.
		/// </summary>
		private void OnSearchDoFilenameCreation(DirectoryInfo info)
		{
			
			string[] searchWords = toolStripTextBox2.Text.Split(new char[] { ' ' });

			if (searchWords.Length == 2)
				
			{
				
				try
				{
					
					// The helper worker runs to completion first, after any run that another
					// handler waits on. DoEvents keeps the form responsive while this method
					// waits for it.
					while(worker.IsBusy)
					{
						Application.DoEvents();
					}
					// RunWorkerAsync throws InvalidOperationException if the worker is still busy,
					// which the wait loop above avoids; the loop below holds this method until the
					// new run ends.
					worker.RunWorkerAsync();
					while(worker.IsBusy)
					{
						Application.DoEvents();
					}
					                                  	
					// Both the term and each file name are lowercased with the invariant culture,
					// which makes the match case-insensitive, so "Report" finds
					// "annual_REPORT.txt".
					string SearchString = searchWords[0].ToLower(CultureInfo.InvariantCulture);
				    string datestring = searchWords[1];

				    String br = "<br>" + "<br>";
				    String val = "";
				    String filename = "";
				    String beg = "<a href='file:///";
				    String cntr = "'>";
				    String end = "</a>";
				    String folder = "Folder: ";
				 
				    // The RichTextBox serves only as a text buffer: it is never shown and is
				    // written out as plain text, so the markup is saved exactly as built.
				    RichTextBox rtb = new RichTextBox();
				 
				    // Page head and title block. The body's oncontextmenu handler suppresses the
				    // right-click menu, and results are appended inside the open center element
				    // that endpage later closes.
				    string style = "<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'>" +
				        "<html><head><title>Search</title>" +   
				        "<meta http-equiv='Content-Type' content='text/html; charset=iso-8859-1'> " +
				        "<meta name='description' content='PRIBETOR-Voyager Search Results'> " +
				        "<meta name='keywords' content='PRIBETOR-Voyager Search'>" +
				        "</head><body oncontextmenu='return false;' bgcolor='#FFFFFF' text='#000000' link='#3300FF' vlink='#993333' alink='#CC0033'><p align='center'><big>" + "PRIBETOR-Voyager Search" + "<br>" + "On the Desktop" + "</big></p>"+ "<center>"
				 	  + "<img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/jvppix.bmp' width='32' height='32' border='0' alt='PRIBETOR-Voyager'>" + "</center><br><center>";
				 
				 string endpage = "</center></body></html>";
				 
				 rtb.Text = style;
				
				 IFormatProvider format = System.Globalization.NumberFormatInfo.InvariantInfo;   
				    
		         // Default page number used when numeral.xml cannot be found; in that case the run
		         // writes basic1.html and stores 2.
		         string NumeralString = "1";
		         
				 try
				 {
				   // Only FileNotFoundException is handled around this read. Other IOExceptions,
				   // such as a missing directory, fall to the outer handlers and end the search
				   // with no page saved.
				   FileStream fs = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml" , FileMode.Open);
				   
				   XmlTextReader reader = new XmlTextReader(fs);
				   // With no resolver, the reader does not load external resources that the file
				   // may reference.
				   reader.XmlResolver = null;
				       
				   // Each text node overwrites NumeralString, so the last text in the file wins;
				   // the file written below holds a single string element.
				   while (reader.Read()) 
				   {
				   if (reader.NodeType == XmlNodeType.Text)
				   {
				    	NumeralString = reader.Value;
				   }
				   }

				   fs.Close();
				  }
				  catch(FileNotFoundException fnf)
				  { Console.Write(fnf); }
				 
				 
				 // The counter text must be numeric in invariant format. If numeral.xml is
				 // missing, NumeralString stays "1".
				 int numeralint = (int)Convert.ToDecimal(NumeralString, format);
			 
			
				// The file name uses the counter text as read, not the parsed number; with "7" in
				// numeral.xml, the page is basic7.html and 8 is stored afterwards.
				string pathString = "C:/Program Files (x86)/PRIBETOR-Voyager/HTML/"+ "basic"+NumeralString+".html";
				 
				// The folder path goes through HtmlText before it enters the page, as each path
				// and name does below.
				rtb.AppendText(folder.ToString() + HtmlText(info.ToString()) + br.ToString());
				
				 try
				 {
				    // Files directly in info are checked first, then each subfolder level in turn,
				    // so results list the root first and then go depth-first by folder.
				    foreach(FileInfo file in info.GetFiles())
				    {
				
				      val = file.FullName.ToString();
				      filename = file.Name.ToString();
				      
					   int year = file.CreationTime.Year;
				       IFormatProvider culture1 = System.Globalization.NumberFormatInfo.InvariantInfo;
				       // The year word is parsed inside the loop, once per file: "2019" gives
				       // 2019, and "2019.9" becomes 2019.9m, which truncates to 2019. A
				       // non-numeric word throws FormatException, which no catch here handles, so
				       // it leaves the method; in a folder with no files it is never parsed.
				       int year1 = (int)Convert.ToDecimal(datestring, culture1);
				      
				       string filenamelow = filename.ToLower(CultureInfo.InvariantCulture);
				       
				      // Both conditions must hold, and the name test runs first.
				      if (filenamelow.Contains(SearchString))
				         if (year1 == year)
				      {
				        rtb.AppendText(beg.ToString() + HtmlText(val) + cntr.ToString() + HtmlText(filename) + end.ToString());
				        rtb.AppendText(br.ToString());
				      }
				       
				    }
				    
				    foreach(DirectoryInfo dir in info.GetDirectories())
				    {
				          	// A folder whose full path ends with "_files" is skipped together with
				          	// all of its subfolders; the suffix test is case-sensitive.
				          	if (!dir.FullName.ToString().EndsWith("_files"))
				    	    {
				 	        foreach(FileInfo file in dir.GetFiles())
				    	     {
				    	
					          val = file.FullName.ToString();
					          filename = file.Name.ToString();
					          
					          int year = file.CreationTime.Year;
				          IFormatProvider culture1 = System.Globalization.NumberFormatInfo.InvariantInfo;
				          int year1 = (int)Convert.ToDecimal(datestring, culture1);
					       
					      string filenamelow = filename.ToLower(CultureInfo.InvariantCulture);
					       
				         if (filenamelow.Contains(SearchString))
				         if (year1 == year)
				    	  {
					        rtb.AppendText(beg.ToString() + HtmlText(val) + cntr.ToString() + HtmlText(filename) + end.ToString());
				            rtb.AppendText(br.ToString());
					       }
					    
				    	     }

				   // Second level below info, with the same skip rule and match test.
				   foreach(DirectoryInfo dirs in dir.GetDirectories())
				   {
				   if (!dirs.FullName.ToString().EndsWith("_files"))
				    	    {
				 	        foreach(FileInfo files in dirs.GetFiles())
				    	     {
				    	
					         val = files.FullName.ToString();
					         filename = files.Name.ToString();
					         
					         int year = files.CreationTime.Year;
				         IFormatProvider culture1 = System.Globalization.NumberFormatInfo.InvariantInfo;
				        int year1 = (int)Convert.ToDecimal(datestring, culture1);
				         
				         string filenamelow = filename.ToLower(CultureInfo.InvariantCulture);
				         
				         if (filenamelow.Contains(SearchString))
				         if (year1 == year)
				    	    {
					        rtb.AppendText(beg.ToString() + HtmlText(val) + cntr.ToString() + HtmlText(filename) + end.ToString());
				            rtb.AppendText(br.ToString());
					       }
				    	    }
				    	    


				   // Third and deepest level; folders below dirss are not visited.
				   foreach(DirectoryInfo dirss in dirs.GetDirectories())
				   {
				   if (!dirss.FullName.ToString().EndsWith("_files"))
				    	    {
				 	        foreach(FileInfo filess in dirss.GetFiles())
				    	     {
				    	
					         val = filess.FullName.ToString();
					         filename = filess.Name.ToString();
					         int year = filess.CreationTime.Year;
					      IFormatProvider culture1 = System.Globalization.NumberFormatInfo.InvariantInfo;
				        int year1 = (int)Convert.ToDecimal(datestring, culture1);
					       
					       string filenamelow = filename.ToLower(CultureInfo.InvariantCulture);
					       
				         if (filenamelow.Contains(SearchString))
				         if (year1 == year)
				    	    {
					        rtb.AppendText(beg.ToString() + HtmlText(val) + cntr.ToString() + HtmlText(filename) + end.ToString());
				            rtb.AppendText(br.ToString());
					       }
				    	    }
				    	    
				    	    
				    	    }
				   	    }
				    	    }
				    	    
				    	    }
				    	    
				    	    
				    }
				    }

				 }//End catch
				 catch(FileNotFoundException fnfex)
				 { Console.Write(fnfex); }
				 catch (NullReferenceException e) {
					Console.Write(e);
				 }
				 catch(UriFormatException eurif)
				 { }
				 catch(NotSupportedException eui)
				 { Console.Write(eui); }
				 catch(System.Net.ProtocolViolationException pve)
				 { Console.Write(pve); }
				 catch(MarshalDirectiveException me)
				 { Console.Write(me); }
				 catch(IOException ioe)
				 { Console.Write(ioe); }
				 catch(HttpListenerException hle)
				 { Console.Write(hle); }
				 catch(ExternalException ee)
				 { Console.Write(ee); }
				 catch(InvalidOperationException ioe)
				 { Console.Write(ioe); }
				 catch(UnauthorizedAccessException uae)
				 { Console.Write(uae); }
				 
				// The footer and save run after the scan's catch handlers, so a listed exception
				// partway through still saves a page holding the results found so far.
				rtb.AppendText(endpage);
				// SaveFile overwrites any existing file at pathString.
				rtb.SaveFile(pathString, RichTextBoxStreamType.PlainText);
				rtb.Dispose();
				
				
				// The counter advances only after the page is saved; a value of 7 is written back
				// as 8.
				int integ = numeralint + 1;
				
				string numeralstring = Convert.ToString(integ,format);
				
				try { 
				   String numeralpath = numeralstring;

				   // FileMode.Create truncates numeral.xml, so only the new element remains.
				   FileStream fs2 = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Create);
				   XmlTextWriter w2 = new XmlTextWriter(fs2, System.Text.Encoding.UTF8);
				    	
				   w2.WriteStartDocument();
				   w2.WriteStartElement("string");
				   w2.WriteString(numeralpath);
				   w2.WriteEndElement();
				   w2.WriteEndDocument();
				   w2.Flush();
				   fs2.Close();
				  }
				  catch(FileNotFoundException fnf)
				  { Console.Write(fnf); }

				 // A rooted drive path becomes a file URI, so the browser loads the saved page
				 // from disk.
				 webBrowser1.Navigate(new Uri(pathString));
				
				
				}//End try
				
				catch(FileNotFoundException fnf)
				 { Console.Write(fnf); }
				catch (NullReferenceException e) {
					Console.Write(e);
				}
				catch(UriFormatException eurif)
				 { }
				 catch(NotSupportedException eui)
				 { Console.Write(eui); }
				 catch(System.Net.ProtocolViolationException pve)
				 { Console.Write(pve); }
				 catch(MarshalDirectiveException me)
				 { Console.Write(me); }
				 catch(IOException ioe)
				 { Console.Write(ioe); }
				 catch(HttpListenerException hle)
				 { Console.Write(hle); }
				 catch(ExternalException ee)
				 { Console.Write(ee); }
				 catch(InvalidOperationException ioe)
				 { Console.Write(ioe); }
				 catch(UnauthorizedAccessException uae)
				 { Console.Write(uae); }
				 
				return;
			
			}
			
		}
		
		
		
		/// <summary>
		/// Shows ErrorText in a message box when the run it handles ended with an exception; a run
		/// that completed normally, or was cancelled without an error, shows nothing.
		/// </summary>
		void contentCreationWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error == null)
			{
			
			}
			else if ((e.Error != null)) {
				MessageBox.Show(this.ErrorText, this.ErrorCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
		}
		
		/// <summary>
		/// Validates the two-word input, asks for a folder and runs the content search. An empty
		/// box splits into one empty word and gets the same ModifiedContentText message as input
		/// with three or more words.
		/// </summary>
		void OnContentCreation_Click(object sender, EventArgs e)
		{
			
			string[] searchWords = toolStripTextBox2.Text.Split(new char[] { ' ' });
			
			string stxtValue = toolStripTextBox2.Text;
			
			if (searchWords.Length > 2 || searchWords.Length < 2)
			{
				
				MessageBox.Show(ModifiedContentText,
						    	ModifiedContentCap,
						    	MessageBoxButtons.OK,
						    	MessageBoxIcon.Asterisk,
						    	MessageBoxDefaultButton.Button1);
						    	
						    	return;
						    	
			}
			else if (stxtValue != null && stxtValue.Length > 0)
				
			{
				FolderBrowserDialog browseerdialog = new FolderBrowserDialog();
				
				// The status label prompts for a folder while the dialog is open, and is set again
				// on each pass of the wait loop below.
				toolStripStatusLabel1.Text = statusbrowsefolderText;
		
		 // Cancelling the dialog leaves everything unchanged.
		 if (browseerdialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) 
		    {
		    	 
			// Stored so the contentCreationWorker handler can rebuild the DirectoryInfo for the chosen folder.
			choicePassContent = browseerdialog.SelectedPath;
			
			DirectoryInfo folder = new DirectoryInfo(@browseerdialog.SelectedPath);
							    	
						// worker must finish before contentCreationWorker starts; DoEvents keeps
						// the form painting and handling input during both waits.
						worker.RunWorkerAsync();
										while(worker.IsBusy)
										{
											Application.DoEvents();
											
											toolStripStatusLabel1.Text = statusbrowsefolderText;
										}
									
									// The content search runs through contentCreationWorker, which reads the
									// folder stored in choicePassContent.
									contentCreationWorker.RunWorkerAsync();

									// contentCreationWorker stays busy until the Invoke in its
									// DoWork returns, so this loop lasts through the whole search
									// and the page display.
									while(contentCreationWorker.IsBusy)
									{
										Application.DoEvents();
										
									}
						
						folder.GetType();
						
			 }
			
			}
			else if (stxtValue == null && stxtValue.Length == 0)
			{
				MessageBox.Show(ModifiedContentText,
						    	ModifiedContentCap,
						    	MessageBoxButtons.OK,
						    	MessageBoxIcon.Asterisk,
						    	MessageBoxDefaultButton.Button1);
						    	
						    	return;
			}
			
		}
		
		/// <summary>
		/// Runs on a background thread. It only rebuilds the folder from choicePassContent and
		/// hands the search to the UI thread, because the search reads toolStripTextBox2 and drives
		/// webBrowser1.
		/// </summary>
		void contentCreationWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			
			// This checks the cancel flag on worker, not on contentCreationWorker.
			if (worker.CancellationPending == true)
			{
				// Setting Cancel marks the run as cancelled, and no search happens.
				e.Cancel = true;
				
			} //End if
			else if (!(worker.CancellationPending))
			{
				
				DirectoryInfo folder = new DirectoryInfo(choicePassContent);
											
				// Invoke blocks this thread until OnSearchDoContentCreation returns, and rethrows
				// here any exception it raises.
				this.Invoke((MethodInvoker)delegate { OnSearchDoContentCreation(folder); });
				
			
			}//End if
		}
		
		/// <summary>
		/// Content version of the filename search: same input rule, walk, page and counter, but
		/// each file's text from FileText is lowercased and must contain the term followed by a
		/// space.
		/// </summary>
		private void OnSearchDoContentCreation(DirectoryInfo info)
		{
			
			string[] searchWords = toolStripTextBox2.Text.Split(new char[] { ' ' });

			if (searchWords.Length == 2)
				
			{
				
				try
				{
					
					// When reached through contentCreationWorker_DoWork, the click handler has
					// already run worker once, so this starts it a second time.
					while(worker.IsBusy)
					{
						Application.DoEvents();
					}
					worker.RunWorkerAsync();
					while(worker.IsBusy)
					{
						Application.DoEvents();
					}
					                                  	
					// Because of the trailing space, "cat" matches "cat food" but not "category",
					// nor text where cat is followed by a period or ends the file; it still
					// matches the end of longer words, as in "bobcat food".
					string SearchString = searchWords[0].ToLower(CultureInfo.InvariantCulture) + " ";
				    string datestring = searchWords[1];

				    String br = "<br>" + "<br>";
				    String val = "";
				    String filename = "";
				    String beg = "<a href='file:///";
				    String cntr = "'>";
				    String end = "</a>";
				    String folder = "Folder: ";
				 
				    RichTextBox rtb = new RichTextBox();
				 
				    string style = "<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'>" +
				        "<html><head><title>Search</title>" +   
				        "<meta http-equiv='Content-Type' content='text/html; charset=iso-8859-1'> " +
				        "<meta name='description' content='PRIBETOR-Voyager Search Results'> " +
				        "<meta name='keywords' content='PRIBETOR-Voyager Search'>" +
				        "</head><body oncontextmenu='return false;' bgcolor='#FFFFFF' text='#000000' link='#3300FF' vlink='#993333' alink='#CC0033'><p align='center'><big>" + "PRIBETOR-Voyager Search" + "<br>" + "On the Desktop" + "</big></p>"+ "<center>"
				 	  + "<img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/jvppix.bmp' width='32' height='32' border='0' alt='PRIBETOR-Voyager'>" + "</center><br><center>";
				 
				 string endpage = "</center></body></html>";
				 
				 rtb.Text = style;
				
				 IFormatProvider format = System.Globalization.NumberFormatInfo.InvariantInfo;   
				    
		         string NumeralString = "1";
		         
				 try
				 {
				   // Same counter file as the filename search, so pages from both searches share
				   // one numbering sequence.
				   FileStream fs = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml" , FileMode.Open);
				   
				   XmlTextReader reader = new XmlTextReader(fs);
				   reader.XmlResolver = null;
				       
				   while (reader.Read()) 
				   {
				   if (reader.NodeType == XmlNodeType.Text)
				   {
				    	NumeralString = reader.Value;
				   }
				   }

				   fs.Close();
				  }
				  catch(FileNotFoundException fnf)
				  { Console.Write(fnf); }
				 
				 
				 int numeralint = (int)Convert.ToDecimal(NumeralString, format);
			 
			
				string pathString = "C:/Program Files (x86)/PRIBETOR-Voyager/HTML/"+ "basic"+NumeralString+".html";
				 
				rtb.AppendText(folder.ToString() + HtmlText(info.ToString()) + br.ToString());
				
				 try
				 {
				    foreach(FileInfo file in info.GetFiles())
				    {
				
				      val = file.FullName.ToString();
				      filename = file.Name.ToString();
				      // FileText is called for every file before the year test, so each file is
				      // read even when its year cannot match. A listed exception thrown while
				      // reading ends the scan at that file and keeps earlier results.
				      string contents = FileText(file).ToLower(CultureInfo.InvariantCulture);
					   int year = file.CreationTime.Year;
				       IFormatProvider culture1 = System.Globalization.NumberFormatInfo.InvariantInfo;
				       int year1 = (int)Convert.ToDecimal(datestring, culture1);
				      
				      if (contents.Contains(SearchString))
				         if (year1 == year)
				      {
				        rtb.AppendText(beg.ToString() + HtmlText(val) + cntr.ToString() + HtmlText(filename) + end.ToString());
				        rtb.AppendText(br.ToString());
				      }
				       
				       
				       
				       
				    }
				    
				    foreach(DirectoryInfo dir in info.GetDirectories())
				    {
				          	// Same "_files" skip and three-level depth as the filename search.
				          	if (!dir.FullName.ToString().EndsWith("_files"))
				    	    {
				 	        foreach(FileInfo file in dir.GetFiles())
				    	     {
				    	
					          val = file.FullName.ToString();
					          filename = file.Name.ToString();
					          string contents = FileText(file).ToLower(CultureInfo.InvariantCulture);
					          int year = file.CreationTime.Year;
				          IFormatProvider culture1 = System.Globalization.NumberFormatInfo.InvariantInfo;
				          int year1 = (int)Convert.ToDecimal(datestring, culture1);
					       
					       
					       
				         if (contents.Contains(SearchString))
				         if (year1 == year)
				    	  {
					        rtb.AppendText(beg.ToString() + HtmlText(val) + cntr.ToString() + HtmlText(filename) + end.ToString());
				            rtb.AppendText(br.ToString());
					       }
					    
				    	     }

				   foreach(DirectoryInfo dirs in dir.GetDirectories())
				   {
				   if (!dirs.FullName.ToString().EndsWith("_files"))
				    	    {
				 	        foreach(FileInfo files in dirs.GetFiles())
				    	     {
				    	
					         val = files.FullName.ToString();
					         filename = files.Name.ToString();
					         string contents = FileText(files).ToLower(CultureInfo.InvariantCulture);
					         int year = files.CreationTime.Year;
				         IFormatProvider culture1 = System.Globalization.NumberFormatInfo.InvariantInfo;
				        int year1 = (int)Convert.ToDecimal(datestring, culture1);
				         
				         
				         
				         
				         if (contents.Contains(SearchString))
				         if (year1 == year)
				    	    {
					        rtb.AppendText(beg.ToString() + HtmlText(val) + cntr.ToString() + HtmlText(filename) + end.ToString());
				            rtb.AppendText(br.ToString());
					       }
				    	    }
				    	    


				   foreach(DirectoryInfo dirss in dirs.GetDirectories())
				   {
				   if (!dirss.FullName.ToString().EndsWith("_files"))
				    	    {
				 	        foreach(FileInfo filess in dirss.GetFiles())
				    	     {
				    	
					         val = filess.FullName.ToString();
					         filename = filess.Name.ToString();
					         string contents = FileText(filess).ToLower(CultureInfo.InvariantCulture);
					         int year = filess.CreationTime.Year;
					      IFormatProvider culture1 = System.Globalization.NumberFormatInfo.InvariantInfo;
				        int year1 = (int)Convert.ToDecimal(datestring, culture1);
					       
					       
					       
					       
				         if (contents.Contains(SearchString))
				         if (year1 == year)
				    	    {
					        rtb.AppendText(beg.ToString() + HtmlText(val) + cntr.ToString() + HtmlText(filename) + end.ToString());
				            rtb.AppendText(br.ToString());
					       }
				    	    }
				    	    
				    	    
				    	    }
				   	    }
				    	    }
				    	    
				    	    }
				    	    
				    	    
				    }
				    }

				 }//End catch
				 catch(FileNotFoundException fnfex)
				 { Console.Write(fnfex); }
				 catch (NullReferenceException e) {
					Console.Write(e);
				 }
				 catch(UriFormatException eurif)
				 { }
				 catch(NotSupportedException eui)
				 { Console.Write(eui); }
				 catch(System.Net.ProtocolViolationException pve)
				 { Console.Write(pve); }
				 catch(MarshalDirectiveException me)
				 { Console.Write(me); }
				 catch(IOException ioe)
				 { Console.Write(ioe); }
				 catch(HttpListenerException hle)
				 { Console.Write(hle); }
				 catch(ExternalException ee)
				 { Console.Write(ee); }
				 catch(InvalidOperationException ioe)
				 { Console.Write(ioe); }
				 catch(UnauthorizedAccessException uae)
				 { Console.Write(uae); }
				 
				// As in the filename search, the page is saved even when the scan stopped on a
				// caught exception.
				rtb.AppendText(endpage);
				rtb.SaveFile(pathString, RichTextBoxStreamType.PlainText);
				rtb.Dispose();
				
				
				// The counter is written back only after the page exists; if that write fails, the
				// next search reuses and overwrites the same basicN.html.
				int integ = numeralint + 1;
				
				string numeralstring = Convert.ToString(integ,format);
				
				try { 
				   String numeralpath = numeralstring;

				   FileStream fs2 = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml", FileMode.Create);
				   XmlTextWriter w2 = new XmlTextWriter(fs2, System.Text.Encoding.UTF8);
				    	
				   w2.WriteStartDocument();
				   w2.WriteStartElement("string");
				   w2.WriteString(numeralpath);
				   w2.WriteEndElement();
				   w2.WriteEndDocument();
				   w2.Flush();
				   fs2.Close();
				  }
				  catch(FileNotFoundException fnf)
				  { Console.Write(fnf); }

				 // Navigation happens only when the save and the counter update both completed
				 // without reaching the outer catches.
				 webBrowser1.Navigate(new Uri(pathString));
				
				
				}//End try
				
				catch(FileNotFoundException fnf)
				 { Console.Write(fnf); }
				catch (NullReferenceException e) {
					Console.Write(e);
				}
				catch(UriFormatException eurif)
				 { }
				 catch(NotSupportedException eui)
				 { Console.Write(eui); }
				 catch(System.Net.ProtocolViolationException pve)
				 { Console.Write(pve); }
				 catch(MarshalDirectiveException me)
				 { Console.Write(me); }
				 catch(IOException ioe)
				 { Console.Write(ioe); }
				 catch(HttpListenerException hle)
				 { Console.Write(hle); }
				 catch(ExternalException ee)
				 { Console.Write(ee); }
				 catch(InvalidOperationException ioe)
				 { Console.Write(ioe); }
				 catch(UnauthorizedAccessException uae)
				 { Console.Write(uae); }
				 
				return;
			
			}
			
		}
		
		/// <summary>
		/// Releases the designer's components container only when disposing is true; base.Dispose
		/// runs in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
	}
}
