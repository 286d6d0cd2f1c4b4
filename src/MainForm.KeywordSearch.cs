/*
 * Builds an HTML results page that lists the files under a chosen folder whose text contains every
 * word typed into the search box, then shows that page in the form's browser control. The typed
 * text is lower-cased and split on spaces. One, two or three terms each select a branch that
 * repeats the same steps with a different match test, and any other count does nothing. Each
 * branch first runs the background worker to completion, then reads a run counter from an XML file
 * and names the output page after it. It then walks the folder tree, saves the page, writes the
 * incremented counter back and navigates to the page.
 */
using System;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Resources;
using System.Globalization;
using System.Media;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using System.Xml;
namespace Galrevia
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Searches info and its subfolders down to three levels. A missing or unreadable folder
		/// throws DirectoryNotFoundException (an IOException) or UnauthorizedAccessException before
		/// the page is saved; the branch's catch writes it to the console, and no page is shown.
		/// </summary>
		private void OnSearchDoKeyword(DirectoryInfo info)
		{
			// Splitting on single spaces keeps empty entries, so "red  car" with two spaces gives
			// three terms with an empty middle one, and an empty box gives one empty term.
			// Lower-casing here and on each file's text makes matching case-insensitive.
			string[] searchterms = toolStripTextBox2.Text.ToLowerInvariant().ToString().Split(new char[]{' '});
			string fullword1 = "";
			string fullword2 = "";
			string fullword3 = "";
			string brtag = "<br><br>";
			string thepath = "";
			string filename = "";
			string hreftag = "<a href='file:///";
			string hreftag2 = "'>";
			string closetag = "</a>";
			string foldername = "Folder: ";
			// Page header: the document type, the head and the opening of a centred body.
			// closesite closes the same tags, so the two must be kept in step.
			string redir = "<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'><html><head><title>Search</title><meta http-equiv='Content-Type' content='text/html; charset=iso-8859-1'> <meta name='description' content='PRIBETOR-Voyager Search Results'> <meta name='keywords' content='PRIBETOR-Voyager Search'></head><body oncontextmenu='return false;' bgcolor='#FFFFFF' text='#000000' link='#3300FF' vlink='#993333' alink='#CC0033'><p align='center'><big>PRIBETOR-Voyager Search<br>On the Desktop</big></p><center><img src='file:///C:/Program Files (x86)/PRIBETOR-Voyager/Images/jvppix.bmp' width='32' height='32' border='0' alt='PRIBETOR-Voyager'></center><br><center>";
			string closesite = "</center></body></html>";
			string filespec = "";
			// counter is the numeric value of the stored run number, and nextcounter is the value
			// written back after the page is saved.
			int counter = 0;
			int nextcounter = 0;
			// Run number used when the counter file does not exist.
			string numeral = "1";
			string nextnumeral = "";
			// The RichTextBox serves only as a text buffer for the page and is never shown.
			RichTextBox rtb= new RichTextBox();
			string contents = "";
			// The branches differ only in how many terms the match test checks. With more than
			// three terms no branch runs and the method returns without doing anything.
			if(searchterms.Length== 3)
			{
				try
				{
					// The background worker is started and the UI thread keeps pumping messages
					// until it finishes, so its work is complete before the search begins and the
					// form stays responsive meanwhile. A run that another handler waits on ends
					// first.
					while (worker.IsBusy)
						Application.DoEvents();
					worker.RunWorkerAsync();
					while (worker.IsBusy)
						Application.DoEvents();
					// A space is appended to each term, so a term matches only where a space
					// directly follows it in the file's text. For example, "car" matches "car
					// park" and "racecar is", but not "car." or "cars".
					fullword1 = searchterms[0] + " ";
					fullword2 = searchterms[1] + " ";
					fullword3 = searchterms[2] + " ";
					// The buffer starts with the page header, and every later write appends to it.
					rtb.Text = redir.ToString();
					IFormatProvider myinfo = NumberFormatInfo.InvariantInfo;
					try{
						// FileMode.Open throws FileNotFoundException when the counter file is
						// absent, and the catch below absorbs it so the default numeral stands. A
						// missing folder throws DirectoryNotFoundException instead, which reaches
						// the outer IOException catch and ends the search.
						FileStream readstream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml",FileMode.Open);
						XmlTextReader r = new XmlTextReader(readstream);
						// With no resolver, the reader does not fetch external resources that the
						// counter file refers to.
						r.XmlResolver = null;
						// Each text node overwrites numeral, so the last one in the file wins. The
						// file this method writes at the end holds a single text node.
						while (r.Read())
						{
							if (r.NodeType == XmlNodeType.Text)
							{
								numeral = r.Value;
							}
						}
						readstream.Close();
					}
					catch(FileNotFoundException e)
					{
					      System.Console.Write(e);
					}
					// The counter text is parsed as a decimal with invariant culture and then
					// cast, which drops any fraction. For example, "12.7" gives 12. If the read
					// above failed, numeral is still "1", the count the start sets.
					counter = (int)System.Convert.ToDecimal(numeral.ToString(),myinfo);
					// The page name uses the counter text exactly as read. A stored "5" gives
					// basic5.html, and the counter written back makes the next search use
					// basic6.html.
					filespec = "C:/Program Files (x86)/PRIBETOR-Voyager/HTML/basic" + numeral + ".html";
					// The folder's path heads the results. Like every path and name placed in the
					// markup, it is passed through HtmlText first.
					rtb.AppendText(foldername.ToString() + HtmlText(info.ToString()) + brtag.ToString());
					// Level 0 covers files directly in info. The nested loops below go three
					// folder levels deeper.
					foreach(FileInfo file0 in info.GetFiles())
					{
						thepath = file0.FullName.ToString();
						filename = file0.Name.ToString();
						// Each file is read in full through FileText. An I/O failure here is
						// handled only by the outer catches, so it ends the whole search.
						contents = FileText(file0).ToLowerInvariant().ToString();
						// All three terms must appear, in any order and anywhere in the text.
						if(contents.Contains(fullword1) && contents.Contains(fullword2) && contents.Contains(fullword3))
						{
							rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
							rtb.AppendText(brtag.ToString());
						}
					}
					// Levels 1 to 3 apply the same file test to each subfolder.
					foreach(DirectoryInfo dir1 in info.GetDirectories())
					{
					      // A folder whose full path ends in "_files" is skipped together with
					      // everything beneath it. The same rule applies at every level.
					      if(!dir1.FullName.ToString().EndsWith("_files"))
					      {
							foreach(FileInfo file1 in dir1.GetFiles())
							{
								thepath = file1.FullName.ToString();
								filename = file1.Name.ToString();
								contents = FileText(file1).ToLowerInvariant().ToString();
								if(contents.Contains(fullword1) && contents.Contains(fullword2) && contents.Contains(fullword3))
								{
									rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
									rtb.AppendText(brtag.ToString());
								}
							}
							// Level 2 covers the subfolders of each level 1 folder, with the same
							// skip rule and match test.
							foreach(DirectoryInfo dir2 in dir1.GetDirectories())
							{
					                  if(!dir2.FullName.ToString().EndsWith("_files"))
					                  {
									foreach(FileInfo file2 in dir2.GetFiles())
									{
										thepath = file2.FullName.ToString();
										filename = file2.Name.ToString();
										contents = FileText(file2).ToLowerInvariant().ToString();
										if(contents.Contains(fullword1) && contents.Contains(fullword2) && contents.Contains(fullword3))
										{
											rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
											rtb.AppendText(brtag.ToString());
										}
									}
									// Level 3 is the deepest level searched, and its subfolders
									// are never opened.
									foreach(DirectoryInfo dir3 in dir2.GetDirectories())
									{
							                  if(!dir3.FullName.ToString().EndsWith("_files"))
							                  {
											foreach(FileInfo file3 in dir3.GetFiles())
											{
												thepath = file3.FullName.ToString();
												filename = file3.Name.ToString();
												contents = FileText(file3).ToLowerInvariant().ToString();
												if(contents.Contains(fullword1) && contents.Contains(fullword2) && contents.Contains(fullword3))
												{
													rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
													rtb.AppendText(brtag.ToString());
												}
											}
										}
									}
								}
							}
						}
					}
					// The closing tags go last, so the saved page is complete even when no file
					// matched; it then shows only the folder line.
					rtb.AppendText(closesite.ToString());
					// PlainText saves the buffer's text as typed, so the markup reaches disk as
					// written rather than wrapped in RTF.
					rtb.SaveFile(filespec, RichTextBoxStreamType.PlainText);
					rtb.Dispose();
					// checked makes int.MaxValue + 1 throw OverflowException instead of wrapping.
					// No catch here handles that exception, so it reaches the caller after the
					// page is saved but before the counter is rewritten.
					nextcounter = checked(counter + 1);
					// The number is formatted with the same invariant culture used for parsing, so
					// 6 is stored as "6" and reads back as 6.
					nextnumeral = System.Convert.ToString(nextcounter,myinfo);
					try{
					// FileMode.Create truncates the existing counter file or creates a new one.
					// The writer then stores the number as the text of a single <string> element.
					FileStream writestream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml",FileMode.Create);
					 XmlTextWriter w = new XmlTextWriter(writestream, System.Text.Encoding.UTF8);
					 w.WriteStartDocument();
					 w.WriteStartElement("string");
					 w.WriteString(nextnumeral);
					 w.WriteEndElement();
					 w.WriteEndDocument();
					 // Flush pushes the writer's buffered output into the stream before the stream
					 // is closed.
					 w.Flush();
					 writestream.Close();
					 }
					catch(FileNotFoundException e)
					{
					      System.Console.Write(e);
					}
					// new Uri turns the drive-letter path into a file URI. A UriFormatException
					// from it is swallowed below with no output.
					webBrowser1.Navigate(new Uri(filespec));
				}
				catch(FileNotFoundException e)
				{
				      // FileNotFoundException must stay ahead of IOException, its base type.
				      // HttpListenerException must stay ahead of ExternalException, its base
				      // through Win32Exception, and ProtocolViolationException ahead of
				      // InvalidOperationException. C# rejects a catch that follows one for its
				      // base type.
				      System.Console.Write(e);
				}
				catch(NullReferenceException e)
				{
				      System.Console.Write(e);
				}
				catch(UriFormatException)
				{
				}
				catch(NotSupportedException e)
				{
				      System.Console.Write(e);
				}
				catch(ProtocolViolationException e)
				{
				      System.Console.Write(e);
				}
				catch(MarshalDirectiveException e)
				{
				      System.Console.Write(e);
				}
				catch(IOException e)
				{
				      System.Console.Write(e);
				}
				catch(HttpListenerException e)
				{
				      System.Console.Write(e);
				}
				catch(ExternalException e)
				{
				      System.Console.Write(e);
				}
				catch(InvalidOperationException e)
				{
				      System.Console.Write(e);
				}
				catch(UnauthorizedAccessException e)
				{
				      // Exception types not listed here leave the method uncaught. One example is
				      // a FormatException from a counter file whose text is not a number.
				      System.Console.Write(e);
				}
			}
			else if(searchterms.Length== 2)
			{
				// These are the same steps as the three-term branch, with the match test reduced
				// to two terms.
				try
				{
					while (worker.IsBusy)
						Application.DoEvents();
					worker.RunWorkerAsync();
					while (worker.IsBusy)
						Application.DoEvents();
					// With "red car" the test looks for "red " and "car ", each followed by a
					// space.
					fullword1 = searchterms[0] + " ";
					fullword2 = searchterms[1] + " ";
					rtb.Text = redir.ToString();
					IFormatProvider myinfo = NumberFormatInfo.InvariantInfo;
					try{
						FileStream readstream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml",FileMode.Open);
						XmlTextReader r = new XmlTextReader(readstream);
						r.XmlResolver = null;
						while (r.Read())
						{
							if (r.NodeType == XmlNodeType.Text)
							{
								numeral = r.Value;
							}
						}
						readstream.Close();
					}
					catch(FileNotFoundException e)
					{
					      System.Console.Write(e);
					}
					counter = (int)System.Convert.ToDecimal(numeral.ToString(),myinfo);
					filespec = "C:/Program Files (x86)/PRIBETOR-Voyager/HTML/basic" + numeral + ".html";
					rtb.AppendText(foldername.ToString() + HtmlText(info.ToString()) + brtag.ToString());
					foreach(FileInfo file0 in info.GetFiles())
					{
						thepath = file0.FullName.ToString();
						filename = file0.Name.ToString();
						contents = FileText(file0).ToLowerInvariant().ToString();
						// Both terms must appear, and their order and the distance between them do
						// not matter.
						if(contents.Contains(fullword1) && contents.Contains(fullword2))
						{
							rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
							rtb.AppendText(brtag.ToString());
						}
					}
					foreach(DirectoryInfo dir1 in info.GetDirectories())
					{
					      if(!dir1.FullName.ToString().EndsWith("_files"))
					      {
							foreach(FileInfo file1 in dir1.GetFiles())
							{
								thepath = file1.FullName.ToString();
								filename = file1.Name.ToString();
								contents = FileText(file1).ToLowerInvariant().ToString();
								if(contents.Contains(fullword1) && contents.Contains(fullword2))
								{
									rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
									rtb.AppendText(brtag.ToString());
								}
							}
							foreach(DirectoryInfo dir2 in dir1.GetDirectories())
							{
					                  if(!dir2.FullName.ToString().EndsWith("_files"))
					                  {
									foreach(FileInfo file2 in dir2.GetFiles())
									{
										thepath = file2.FullName.ToString();
										filename = file2.Name.ToString();
										contents = FileText(file2).ToLowerInvariant().ToString();
										if(contents.Contains(fullword1) && contents.Contains(fullword2))
										{
											rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
											rtb.AppendText(brtag.ToString());
										}
									}
									foreach(DirectoryInfo dir3 in dir2.GetDirectories())
									{
							                  if(!dir3.FullName.ToString().EndsWith("_files"))
							                  {
											foreach(FileInfo file3 in dir3.GetFiles())
											{
												thepath = file3.FullName.ToString();
												filename = file3.Name.ToString();
												contents = FileText(file3).ToLowerInvariant().ToString();
												if(contents.Contains(fullword1) && contents.Contains(fullword2))
												{
													rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
													rtb.AppendText(brtag.ToString());
												}
											}
										}
									}
								}
							}
						}
					}
					rtb.AppendText(closesite.ToString());
					rtb.SaveFile(filespec, RichTextBoxStreamType.PlainText);
					rtb.Dispose();
					// The same overflow rule applies here: reaching int.MaxValue throws before the
					// counter file is rewritten.
					nextcounter = checked(counter + 1);
					nextnumeral = System.Convert.ToString(nextcounter,myinfo);
					try{
					FileStream writestream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml",FileMode.Create);
					 XmlTextWriter w = new XmlTextWriter(writestream, System.Text.Encoding.UTF8);
					 w.WriteStartDocument();
					 w.WriteStartElement("string");
					 w.WriteString(nextnumeral);
					 w.WriteEndElement();
					 w.WriteEndDocument();
					 w.Flush();
					 writestream.Close();
					 }
					catch(FileNotFoundException e)
					{
					      System.Console.Write(e);
					}
					// An IOException other than FileNotFoundException while writing the counter
					// goes to the outer catch. That skips this navigation even though the page was
					// already saved.
					webBrowser1.Navigate(new Uri(filespec));
				}
				catch(FileNotFoundException e)
				{
				      System.Console.Write(e);
				}
				catch(NullReferenceException e)
				{
				      System.Console.Write(e);
				}
				catch(UriFormatException)
				{
				}
				catch(NotSupportedException e)
				{
				      System.Console.Write(e);
				}
				catch(ProtocolViolationException e)
				{
				      System.Console.Write(e);
				}
				catch(MarshalDirectiveException e)
				{
				      System.Console.Write(e);
				}
				catch(IOException e)
				{
				      System.Console.Write(e);
				}
				catch(HttpListenerException e)
				{
				      System.Console.Write(e);
				}
				catch(ExternalException e)
				{
				      System.Console.Write(e);
				}
				catch(InvalidOperationException e)
				{
				      System.Console.Write(e);
				}
				catch(UnauthorizedAccessException e)
				{
				      System.Console.Write(e);
				}
			}
			else if(searchterms.Length== 1)
			{
				// This branch is reached for a single word and also for an empty search box, whose
				// one term is the empty string.
				try
				{
					while (worker.IsBusy)
						Application.DoEvents();
					worker.RunWorkerAsync();
					while (worker.IsBusy)
						Application.DoEvents();
					// For an empty box fullword1 is a single space, so every file whose text
					// contains a space is listed.
					fullword1 = searchterms[0] + " ";
					rtb.Text = redir.ToString();
					IFormatProvider myinfo = NumberFormatInfo.InvariantInfo;
					try{
						FileStream readstream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml",FileMode.Open);
						XmlTextReader r = new XmlTextReader(readstream);
						r.XmlResolver = null;
						while (r.Read())
						{
							if (r.NodeType == XmlNodeType.Text)
							{
								numeral = r.Value;
							}
						}
						readstream.Close();
					}
					catch(FileNotFoundException e)
					{
					      System.Console.Write(e);
					}
					counter = (int)System.Convert.ToDecimal(numeral.ToString(),myinfo);
					filespec = "C:/Program Files (x86)/PRIBETOR-Voyager/HTML/basic" + numeral + ".html";
					rtb.AppendText(foldername.ToString() + HtmlText(info.ToString()) + brtag.ToString());
					foreach(FileInfo file0 in info.GetFiles())
					{
						thepath = file0.FullName.ToString();
						filename = file0.Name.ToString();
						contents = FileText(file0).ToLowerInvariant().ToString();
						// A single term matches wherever it ends a word or sits inside a longer
						// one, as long as a space follows it.
						if(contents.Contains(fullword1))
						{
							rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
							rtb.AppendText(brtag.ToString());
						}
					}
					foreach(DirectoryInfo dir1 in info.GetDirectories())
					{
					      if(!dir1.FullName.ToString().EndsWith("_files"))
					      {
							foreach(FileInfo file1 in dir1.GetFiles())
							{
								thepath = file1.FullName.ToString();
								filename = file1.Name.ToString();
								contents = FileText(file1).ToLowerInvariant().ToString();
								if(contents.Contains(fullword1))
								{
									rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
									rtb.AppendText(brtag.ToString());
								}
							}
							foreach(DirectoryInfo dir2 in dir1.GetDirectories())
							{
					                  if(!dir2.FullName.ToString().EndsWith("_files"))
					                  {
									foreach(FileInfo file2 in dir2.GetFiles())
									{
										thepath = file2.FullName.ToString();
										filename = file2.Name.ToString();
										contents = FileText(file2).ToLowerInvariant().ToString();
										if(contents.Contains(fullword1))
										{
											rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
											rtb.AppendText(brtag.ToString());
										}
									}
									foreach(DirectoryInfo dir3 in dir2.GetDirectories())
									{
							                  if(!dir3.FullName.ToString().EndsWith("_files"))
							                  {
											foreach(FileInfo file3 in dir3.GetFiles())
											{
												thepath = file3.FullName.ToString();
												filename = file3.Name.ToString();
												contents = FileText(file3).ToLowerInvariant().ToString();
												if(contents.Contains(fullword1))
												{
													rtb.AppendText(hreftag.ToString() + HtmlText(thepath.ToString()) + hreftag2.ToString() + HtmlText(filename.ToString()) + closetag.ToString());
													rtb.AppendText(brtag.ToString());
												}
											}
										}
									}
								}
							}
						}
					}
					rtb.AppendText(closesite.ToString());
					// Each run saves its page under the next number, and this method deletes no
					// earlier page, so past result pages stay on disk.
					rtb.SaveFile(filespec, RichTextBoxStreamType.PlainText);
					rtb.Dispose();
					nextcounter = checked(counter + 1);
					nextnumeral = System.Convert.ToString(nextcounter,myinfo);
					try{
					FileStream writestream = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml",FileMode.Create);
					 XmlTextWriter w = new XmlTextWriter(writestream, System.Text.Encoding.UTF8);
					 w.WriteStartDocument();
					 w.WriteStartElement("string");
					 w.WriteString(nextnumeral);
					 w.WriteEndElement();
					 w.WriteEndDocument();
					 w.Flush();
					 writestream.Close();
					 }
					catch(FileNotFoundException e)
					{
					      System.Console.Write(e);
					}
					// The browser shows the page just saved. Navigation happens only after the
					// counter write has been attempted, so the next search already gets a new page
					// name.
					webBrowser1.Navigate(new Uri(filespec));
				}
				catch(FileNotFoundException e)
				{
				      System.Console.Write(e);
				}
				catch(NullReferenceException e)
				{
				      System.Console.Write(e);
				}
				catch(UriFormatException)
				{
				}
				catch(NotSupportedException e)
				{
				      System.Console.Write(e);
				}
				catch(ProtocolViolationException e)
				{
				      System.Console.Write(e);
				}
				catch(MarshalDirectiveException e)
				{
				      System.Console.Write(e);
				}
				catch(IOException e)
				{
				      System.Console.Write(e);
				}
				catch(HttpListenerException e)
				{
				      System.Console.Write(e);
				}
				catch(ExternalException e)
				{
				      System.Console.Write(e);
				}
				catch(InvalidOperationException e)
				{
				      System.Console.Write(e);
				}
				catch(UnauthorizedAccessException e)
				{
				      System.Console.Write(e);
				}
			}
		}
	}
}
