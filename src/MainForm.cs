/*
 * MainForm is a browser window built around a WebBrowser control, with its settings kept in small
 * XML files that each hold one "string" element. At start it reads the home addresses from
 * home.xml and home2s.xml, lets a background worker put a "ready" image on the toolbar while the
 * UI thread keeps pumping messages, and then navigates. When a page finishes loading, BlinkerLight
 * takes the image away and hooks every link so that LinkClicked records its href in url. Page
 * marking saves files under XML2: OnMark stores the title and hooks clicks, press_MouseClick
 * stores the click point, and OnSet reads both back and scrolls. On exit or close, homebase2s is
 * written back into home.xml, which becomes the address used at the next start.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Galrevia
{
	[ComVisible(true), PermissionSet(SecurityAction.Demand, Name="FullTrust")]
	public partial class MainForm : Form
	{
		private WebBrowser webBrowser1;
		/// <summary>
		/// Set by TogTrue and TogFalse, copied to the browser's IsWebBrowserContextMenuEnabled, and
		/// saved as "1" or "0" in togtable.xml.
		/// </summary>
		private bool ident = true;

		private RichTextBox textBox1;
		private RichTextBox pageBox;
		private MenuStrip menuStrip1;
		private Font barFont = new Font("Georgia", 9f, FontStyle.Bold);
		private string choicePassFolder = "";
		private string choicePassRecursive = "";
		private string choicePassKeyword = "";
		private string choicePassFilename = "";
		private string choicePassContent = "";
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem openDesktopMenuItem;
		private ToolStripMenuItem saveAsToolStripMenuItem;
		private ToolStripMenuItem printToolStripMenuItem;
		private ToolStripMenuItem printPreviewToolStripMenuItem;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ToolStripMenuItem pageSetupToolStripMenuItem;
		private ToolStripMenuItem propertiesToolStripMenuItem;
		private ToolStripMenuItem mnuEditToolStripMenu;
		private ToolStripMenuItem mnuEditSelectAllDoc;
		private ToolStripMenuItem mnuMarkPage;
		private ToolStripMenuItem mnuSetPage;
		private ToolStripMenuItem mnuDeleteHistory;
		private ToolStripMenuItem mnuToggleTrue;
		private ToolStripMenuItem mnuToggleFalse;
		private ToolStripMenuItem mnuViewToolStripMenu;
		private ToolStripMenuItem mnuViewSource;
		private ToolStripMenuItem mnuViewHome;
		private ToolStripMenuItem mnuChangeHome;
		private ToolStripMenuItem mnuToolsToolStripMenu;
		private ToolStripMenuItem mnuToolsFocusSearch;
		private ToolStripMenuItem mnuToolsFocusAddress;
		private ToolStripMenuItem mnuToolsFocusCombo;
		private ToolStripMenuItem mnuToolsFocusDoc;
		private ToolStripMenuItem mnuToolsRefresh;
		private ToolStripMenuItem mnuToolsStop;
		private ToolStripMenuItem mnuToolsBack;
		private ToolStripMenuItem mnuToolsForward;
		private ToolStripMenuItem mnuGo;
		private ToolStripMenuItem mnuSearchToolStripMenu;
		private ToolStripMenuItem mnuWebSearching;
		private ToolStripMenuItem mnuSearchFilenameTag;
		private ToolStripMenuItem mnuSearchContentTag;
		private ToolStripMenuItem mnuFolderSearching;
		private ToolStripMenuItem mnuRecursiveSearching;
		private ToolStripMenuItem mnuKeywordSearch;
		private ToolStripMenuItem mnufindMsg;
		private ToolStripMenuItem mnuFilenameCreation;
		private ToolStripMenuItem mnuContentCreation;
		private ToolStripMenuItem mnuBookmarksMenu;
		private ToolStripMenuItem mnuOpenBookmarks;
		private ToolStripMenuItem mnuAddBookmark;
		private ToolStripMenuItem mnuDeleteBookmark;
		private ToolStripMenuItem mnuDeleteFolder;
		private ToolStripMenuItem mnuMoveBookmark;
		private ToolStripMenuItem mnuAboutToolStripMenu;
		private ToolStripMenuItem mnuAboutHelp;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStrip toolStrip1;
		private ToolStrip toolStrip2;
		private ToolStripTextBox toolStripTextBox1;
		private ToolStripTextBox toolStripTextBox2;
		private ToolStripButton goButton;
		private ToolStripButton backButton;
		private ToolStripButton forwardButton;
		private ToolStripButton stopButton;
		private ToolStripButton refreshButton;
		private ToolStripButton findButtonMsg;
		private ToolStripButton printButton;
		private ToolStripButton homeButton;
		private ToolStripButton helpButton;
		private ToolStripButton searchButton2;
		private ToolStripComboBox searchBox;
		private ToolStripButton filenameB;
		private ToolStripButton contentB;
		private ToolStripButton folderButton;
		private ToolStripButton recursiveButton;
		private ToolStripButton keywordButton;
		/// <summary>
		/// Runs worker_DoWork, which adds the blinker image to toolStrip1; every caller starts it
		/// and then spins DoEvents until it ends.
		/// </summary>
		private BackgroundWorker worker;
		private ToolStripLabel blinker;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private StatusStrip titleLabel;
		private ToolStripStatusLabel pixLabel;
		private StatusStrip pageTitleLabel;
		private ToolStripStatusLabel pageLabel;
		private BackgroundWorker folderWorker;
		private BackgroundWorker recursiveWorker;
		private BackgroundWorker keywordWorker;
		private BackgroundWorker filenameCreationWorker;
		private BackgroundWorker contentCreationWorker;
		/// <summary>
		/// Text of home.xml, read once by the constructor; either the home address itself or the
		/// marker text that selects homebase2s.
		/// </summary>
		private string homebase = "";
		/// <summary>
		/// Text of home2s.xml, read at start and again by both home handlers; OnFileExit and
		/// Form1_Closing write it into home.xml.
		/// </summary>
		private string homebase2s = "";
		/// <summary>
		/// href of the last link clicked, set by LinkClicked through the handlers BlinkerLight
		/// attaches.
		/// </summary>
		private string url = "";
		private string untitled = "";
		private string title = "PRIBETOR-Voyager  -  ";
		private string statussaveasText = "Save Document or Page Offline";
		private string statuspagesetupText = "Page Setup";
		private string statusprintdialogText = "Print Dialog";
		private string statusprintpreviewText = "Print Preview";
		private string statuspropertiesText = "File Properties";
		private string statusprintingText = "Printing Your Document";
		private string statusstoppingText = "Stopped";
		private string statusbrowsefolderText = "Please, be patient during a long search assignment.";
		private string statusHelp = "Help File for PRIBETOR-Voyager";
		private string statusWeb = "Web Search";
		private string nameeditone = "Edit";
		private string nameeditsix = "Select All HTML Text and Copy";
		private string nameeditmark = "Mark Page Frame";
		private string nameeditset = "Set Page Frame";
		private string nameeditdeletehistory = "Delete Page Marking History";
		private string nameedittrue = "Suppress Javascript Errors in Web Page (Default)";
		private string nameeditfalse = "Do Not Suppress Javascript Errors in Web Page";
		private string nameviewone = "View";
		private string nameviewhome = "Home";
		private string nameviewchange = "New Home Page";
		private string nameviewtwo = "Page Source";
		private string nametoolsone = "Tools";
		private string nametoolstwo = "Focus in Search Bar";
		private string nametoolsthree = "Focus in Address Bar";
		private string nametoolsthreeB = "Focus in Web Search Box";
		private string nametoolsthreeCd = "Focus in Document Window";
		private string nametoolsfour = "Refresh Page";
		private string nametoolsfive = "Stop Loading";
		private string nametoolssix = "Back Page";
		private string nametoolsseven = "Forward Page";
		private string nametoolsgo = "GO";
		private string namesearchone = "Search";
		private string namesearchtwo = "Web Search (GO)";
		private string namesearchthree = "Search by Filename";
		private string namesearchfour = "Search by Content";
		private string namesearchfive = "Folder Search Engine";
		private string namesearchfiveRecursive = "Recursive Search Engine";
		private string namesearchfiveKey = "Keyword Search Engine";
		private string namesearchseven = "Find in this Page (IE)";
		private string namesearchFilenameCreation = "\"Filename and Year\" Search   [string yyyy]";
		private string namesearchContentCreation = "\"Keyword and Year\" Search   [string yyyy]";
		private string namebookone = "Bookmarks";
		private string namebooktwo = "Open Bookmarks";
		private string namebookthree = "Add Bookmark";
		private string namebookfour = "Delete Bookmark - Single File";
		private string namebookfive = "Delete Bookmark - Folder";
		private string namebooksix = "Move Bookmark";
		private string nameaboutone = "Help";
		private string nameaboutthree = "PRIBETOR-Voyager Help";
		private string fileText = "File";
		private string openText = "Browse Desktop (OPEN)";
		private string saveasText = "Save Page As";
		private string pagesetupText = "Page Setup";
		private string printText = "Print";
		private string printpreviewText = "Print Preview";
		private string propertiesText = "Properties";
		private string exitText = "Exit";
		private string goButtonText = "GO";
		private string backButtonText = "Back";
		private string forwardButtonText = "Forward";
		private string stopButtonText = "Stop";
		private string refreshButtonText = "Refresh";
		private string homeButtonText = "Home (Alt + Home)";
		private string helpButtonText = "PRIBETOR-Voyager Help File";
		private string printButtonText = "Print";
		private string radiofilename = "Filename";
		private string radiocontent = "Content";
		private string findButtonText = "Find in Page";
		private string tooltipCombo = "Choose from any of these search engines to search the web.";
		private string tooltipFind = "Find in this page.";
		private string tooltipStop = "Stops loading the page or file.  Press F12 to Stop.";
		private string tooltipWeb = "Takes you to the web search engine of your choice.";
		private string tooltipSearchBox = "Enter your keyword or phrase for any search function.";
		private string tooltipFilename = "Search by filename or file extension or part of a filename.";
		private string tooltipContent = "Search by content keyword or pattern.";
		private string tooltipFolder = "Folder Search: Finds files in the folder and also lists folders available to open.";
		private string tooltipRecursive = "Recursive Search: Finds files in the folder and also finds files recursively.";
		private string tooltipKeyword = "Keyword Search: Finds up to 3 Keywords on the same page.";
		private string tooltipAddress = "This address bar uses file:/// on the desktop and http:// on the web.";
		/// <summary>
		/// Message texts and their captions; in this part only MarkerText/MarkerCap,
		/// HistoryText/HistoryCap and JavaText/JavaCap are shown, by OnMark, OnHistoryDump and the
		/// two toggles.
		/// </summary>
		private string searchText = "You must type in a search term or phrase.";
		private string searchCap = "Search Term Necessary";
		private string FindMsgText = "PRIBETOR-Voyager piggybacks on top of\nthe Internet Explorer \"Find Function.\"\n\nJust use Ctrl + F on the keyboard\nto open the Find Window.";
		private string FindMsgCap = "\"Find in Page\" Function";
		private string HomeCap = "Home Page Changed";
		private string JavaText = "In order for your changes to be made, you\nmust close your browser and then re-open it.\n\nThis will be a permanent setup, and it will\nremain this way until you change it again.";
		private string JavaCap = "Javascript";
		private string FourText = "You must enter 3 or fewer keywords\nwhen searching for keywords only.";
		private string FourCap = "Maximum Keywords";
		private string ModifiedText = "You must enter a filename portion and a year.";
		private string ModifiedCap = "Two Entries Required";
		private string ModifiedContentText = "You must enter a single keyword and a year.";
		private string ModifiedContentCap = "Two Entries Required";
		private string PropertiesText = "";
		private string PropertiesCap = "Properties (Offline Files)";
		private string InternetText = "The file you want properties for is on the internet.\n\nUse your mouse in the document window and \"Right Click.\"\n\nWhen the menu pops up, \"Select Properties\" at the bottom.";
		private string InternetCap = "Properties (Internet Files)";
		private string InText = "Nothing is in the Address Bar.";
		private string InCap = "Error";
		private string In2Text = "Blank error.";
		private string In2Cap = "Error";
		private string SlowText = "Slow down.  The program needs time to finish the last operation.";
		private string SlowCap = "Interruption";
		private string SearchText = "Place search term in the Search Bar.";
		private string SearchCap = "No Search Terms";
		private string ErrorText = "You have an error.  Please, re-start PRIBETOR-Voyager.";
		private string ErrorCap = "Error";
		private string HistoryText = "Your Page Marking History has been deleted.";
		private string HistoryCap = "Page Marking";
		private string MarkerText = "You must now click in the upper portion of the window\nto mark a spot on the page for the program to save for you.";
		private string MarkerCap = "Page Marking";
		private string concopy = "Copy";
		private string conselect = "Select All";
		private string consave = "Save As";
		/// <summary>
		/// Container for designer-made components.
		/// </summary>
		private IContainer components = null;
		/// <summary>
		/// Title of the current page, reset from DocumentTitle by each marking method and used by
		/// MarkFilePath as the stem of "&lt;title&gt;1.xml" and "&lt;title&gt;2.xml".
		/// </summary>
		private string titleName = "";

		public MainForm()
		{
			// InitializeComponent must run first, because the next lines use webBrowser1 straight
			// away.
			InitializeComponent();
			webBrowser1.CanGoBackChanged += new EventHandler(webBrowser1_CanGoBackChanged);
			webBrowser1.CanGoForwardChanged += new EventHandler(webBrowser1_CanGoForwardChanged);
			webBrowser1.DocumentTitleChanged += new EventHandler(webBrowser1_DocumentTitleChanged);
			webBrowser1.StatusTextChanged += new EventHandler(webBrowser1_StatusTextChanged);
			webBrowser1.NewWindow += cdWindow;
			try
			{
				// The stream is closed however the read ends. A missing file or one that is not
				// XML, such as an empty file, leaves homebase as it was.
				using (FileStream input = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home.xml", FileMode.Open))
				{
					XmlTextReader reader = new XmlTextReader(input);
					// With no resolver, the reader fetches no outside resource such as a DTD named
					// in the file.
					reader.XmlResolver = null;
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Text)
						{
							homebase = reader.Value;
						}
					}
					input.Close();
				}
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
			catch (XmlException error)
			{
				Console.Write(error);
			}
			// home2s.xml is read the same way, so both values are set before the choice of start
			// address below.
			try
			{
				using (FileStream input = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home2s.xml", FileMode.Open))
				{
					XmlTextReader reader = new XmlTextReader(input);
					reader.XmlResolver = null;
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Text)
						{
							homebase2s = reader.Value;
						}
					}
					input.Close();
				}
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
			catch (XmlException error)
			{
				Console.Write(error);
			}
			try
			{
				// worker_DoWork hands its toolbar change to the UI thread with Invoke, which waits
				// for that thread; the DoEvents loop keeps this thread processing messages so the
				// Invoke can finish instead of waiting forever.
				worker.RunWorkerAsync();
				while (worker.IsBusy)
				{
					Application.DoEvents();
				}
				// When home.xml holds the marker text "PRIBETOR-Voyager", the address saved in
				// home2s.xml is used instead. Otherwise home.xml holds the address itself.
				if (homebase.ToString() == "PRIBETOR-Voyager")
				{
					// new Uri throws UriFormatException for text that is not an absolute URI, such
					// as a file that was never read; that case is caught below and nothing is
					// shown.
					webBrowser1.Navigate(new Uri(homebase2s.ToString()));
					// Document can still be null right after Navigate; the NullReferenceException
					// is then caught below, and the navigation already started goes on.
					webBrowser1.Document.Focus();
				}
				else
				{
					webBrowser1.Navigate(new Uri(homebase.ToString()));
					webBrowser1.Document.Focus();
				}
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
			catch (NullReferenceException error)
			{
				Console.Write(error);
			}
			catch (UriFormatException)
			{
			}
			catch (NotSupportedException error)
			{
				Console.Write(error);
			}
			catch (ProtocolViolationException error)
			{
				Console.Write(error);
			}
			catch (MarshalDirectiveException error)
			{
				Console.Write(error);
			}
			catch (IOException error)
			{
				Console.Write(error);
			}
			catch (HttpListenerException error)
			{
				Console.Write(error);
			}
			catch (ExternalException error)
			{
				Console.Write(error);
			}
			catch (InvalidOperationException error)
			{
				Console.Write(error);
			}
			catch (UnauthorizedAccessException error)
			{
				Console.Write(error);
			}
		}

		private void OnFileExit(object sender, EventArgs e)
		{
			try
			{
				// Saving homebase2s into home.xml means the next start finds an address there
				// rather than the marker text, so it goes to the same page that home2s.xml names.
				string home2sforward = homebase2s.ToString();
				// FileMode.Create makes the file or empties an existing one, so the old value is
				// replaced, not appended to.
				FileStream output = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home.xml", FileMode.Create);
				XmlTextWriter writer = new XmlTextWriter(output, Encoding.UTF8);
				writer.WriteStartDocument();
				writer.WriteStartElement("string");
				writer.WriteString(home2sforward);
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
				output.Close();
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
			// Application.Exit raises closing, so Form1_Closing writes the same file again right
			// after this.
			Application.Exit();
		}

		/// <summary>
		/// Does the same save as OnFileExit for when the window is closed. Application.Exit raises
		/// closing too, so both paths may write the file twice; closing the main window ends the
		/// program by itself, and calling Application.Exit from here would raise closing again.
		/// </summary>
		private void Form1_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				string home2sforward = homebase2s.ToString();
				FileStream output = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home.xml", FileMode.Create);
				XmlTextWriter writer = new XmlTextWriter(output, Encoding.UTF8);
				writer.WriteStartDocument();
				writer.WriteStartElement("string");
				writer.WriteString(home2sforward);
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
				output.Close();
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
		}

		/// <summary>
		/// Takes DocumentCompleted arguments; it attaches the click handlers to the links of the
		/// page just loaded and then removes the blinker that worker_DoWork put on toolStrip1.
		/// </summary>
		private void BlinkerLight(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			try
			{
				// Links is rebuilt from each new document, so the handlers must be attached again
				// after every load; a page with no document makes the NullReferenceException catch
				// below end the method.
				HtmlElementCollection eC = webBrowser1.Document.Links;
				foreach (HtmlElement ec in eC)
				{
					ec.AttachEventHandler("onclick", new EventHandler(LinkClicked));
				}
				toolStrip1.Items.Remove(blinker);
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
			catch (NullReferenceException error)
			{
				Console.Write(error);
			}
			catch (UriFormatException)
			{
			}
			catch (NotSupportedException error)
			{
				Console.Write(error);
			}
			catch (ProtocolViolationException error)
			{
				Console.Write(error);
			}
			catch (MarshalDirectiveException error)
			{
				Console.Write(error);
			}
			catch (IOException error)
			{
				Console.Write(error);
			}
			catch (HttpListenerException error)
			{
				Console.Write(error);
			}
			catch (ExternalException error)
			{
				Console.Write(error);
			}
			catch (InvalidOperationException error)
			{
				Console.Write(error);
			}
			catch (UnauthorizedAccessException error)
			{
				Console.Write(error);
			}
		}

		private void LinkClicked(object sender, EventArgs e)
		{
			// After a link is clicked, the focused element is that link, so its href is what gets
			// stored; for other focused elements GetAttribute may give no address.
			HtmlElement link = webBrowser1.Document.ActiveElement;
			url = link.GetAttribute("href");
		}

		/// <summary>
		/// This runs on a background thread; toolStrip1 and blinker are changed on the UI thread,
		/// which spins DoEvents meanwhile in the RunWorkerAsync-then-DoEvents pattern above.
		/// </summary>
		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Cancellation is checked only once, before any work; after this point the image is
			// always loaded and shown.
			if (worker.CancellationPending)
			{
				e.Cancel = true;
				return;
			}
			// The image is loaded on the worker thread; a missing file makes the Bitmap
			// constructor throw, which BackgroundWorker keeps as the result's error, so the
			// blinker stays as it was and the waiting loop still ends.
			Bitmap blankgif = new Bitmap("C:/Program Files (x86)/PRIBETOR-Voyager/Images/ready.gif");
			MethodInvoker show = delegate
			{
				// The previous image is disposed before the new one replaces it, so repeated Home
				// clicks do not keep one bitmap alive for each click.
				if (blinker.Image != null)
				{
					blinker.Image.Dispose();
				}
				blinker.Image = blankgif;
				// The blinker stays on the toolbar until BlinkerLight removes it when the page
				// finishes loading.
				toolStrip1.Items.Add(blinker);
			};
			// Before the form has a window there is no UI thread to hand the change to.
			if (toolStrip1.InvokeRequired)
			{
				toolStrip1.Invoke(show);
			}
			else
			{
				show();
			}
		}

		private void OnEditSelectAllDoc(object sender, EventArgs e)
		{
			// Only the focused element's OuterText is copied, usually the body after a page loads,
			// but just a field's text when a field has focus.
			if (webBrowser1.Document != null)
			{
				string siteview = webBrowser1.Document.ActiveElement.OuterText;
				// A RichTextBox that is never shown is used because its SelectAll and Copy put
				// plain text on the clipboard; it is disposed once the copy is made.
				RichTextBox txtView = new RichTextBox();
				txtView.Text = siteview;
				txtView.SelectAll();
				txtView.Copy();
				txtView.Dispose();
			}
		}

		private void OnMark(object sender, EventArgs e)
		{
			// The title read here names both mark files, so OnSet must later find the page with
			// the very same title.
			titleName = webBrowser1.DocumentTitle.ToString();
			try
			{
				// The handler stays on this document for each later click; calling OnMark again on
				// the same document adds it again, and both copies then write the same file.
				webBrowser1.Document.MouseDown += new HtmlElementEventHandler(press_MouseClick);
				try
				{
					string markone = titleName.ToString();
					// For a page titled "News" this writes XML2\News1.xml holding
					// <string>News</string>.
					FileStream output = new FileStream(MarkFilePath(titleName.ToString() + "1.xml"), FileMode.Create);
					XmlTextWriter writer = new XmlTextWriter(output, Encoding.UTF8);
					writer.WriteStartDocument();
					writer.WriteStartElement("string");
					writer.WriteString(markone);
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Flush();
					output.Close();
				}
				catch (FileNotFoundException error)
				{
					Console.Write(error);
				}
			}
			catch (UnauthorizedAccessException error)
			{
				Console.Write(error);
			}
			// The message is shown even when saving failed, since both catches only write to the
			// console.
			MessageBox.Show(MarkerText, MarkerCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Runs on every mouse-down in the marked page once OnMark has attached it. Each click
		/// overwrites "&lt;title&gt;2.xml" with the spot of that click in the page's window.
		/// </summary>
		private void press_MouseClick(object sender, HtmlElementEventArgs e)
		{
			titleName = webBrowser1.DocumentTitle.ToString();
			try
			{
				// ClientMousePosition is measured from the top-left of the page window's client
				// area, not from the top of the whole document.
				Point here = e.ClientMousePosition;
				IFormatProvider provider = NumberFormatInfo.InvariantInfo;
				// Point has no IConvertible, so its ToString is used, which gives text like
				// "{X=120,Y=45}".
				string markpoint = Convert.ToString(here, provider);
				// The three replaces turn "{X=120,Y=45}" into "120,Y=45}", then "120 45}", then
				// "120 45", the form that OnSet splits on a space.
				string markstrip1 = markpoint.Replace("{X=", "");
				string markstrip2 = markstrip1.Replace(",Y=", " ");
				string markstrip3 = markstrip2.Replace("}", "");
				try
				{
					string markOne = markstrip3.ToString();
					FileStream output = new FileStream(MarkFilePath(titleName.ToString() + "2.xml"), FileMode.Create);
					XmlTextWriter writer = new XmlTextWriter(output, Encoding.UTF8);
					writer.WriteStartDocument();
					writer.WriteStartElement("string");
					writer.WriteString(markOne);
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Flush();
					output.Close();
				}
				catch (FileNotFoundException error)
				{
					Console.Write(error);
				}
			}
			catch (UnauthorizedAccessException error)
			{
				Console.Write(error);
			}
		}

		private void OnSet(object sender, EventArgs e)
		{
			titleName = webBrowser1.DocumentTitle.ToString();
			try
			{
				string box1 = "";
				string box2 = "";
				try
				{
					// Each file is read through the same MarkFilePath mapping that OnMark and
					// press_MouseClick used, so a title maps to the same two files every time.
					FileStream input = new FileStream(MarkFilePath(titleName.ToString() + "1.xml"), FileMode.Open);
					XmlTextReader reader = new XmlTextReader(input);
					reader.XmlResolver = null;
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Text)
						{
							box1 = reader.Value;
						}
					}
					input.Close();
				}
				catch (FileNotFoundException error)
				{
					Console.Write(error);
				}
				try
				{
					FileStream input = new FileStream(MarkFilePath(titleName.ToString() + "2.xml"), FileMode.Open);
					XmlTextReader reader = new XmlTextReader(input);
					reader.XmlResolver = null;
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Text)
						{
							box2 = reader.Value;
						}
					}
					input.Close();
				}
				catch (FileNotFoundException error)
				{
					Console.Write(error);
				}
				// box1 holds the title saved by OnMark; it is only written to the console and
				// plays no part in the scroll.
				Console.Write(box1);
				// When no second file was read, box2 has no space, so the split gives one part and
				// reading stringArray[1] throws IndexOutOfRangeException, caught below; the page
				// then stays where it is.
				string[] stringArray = box2.ToString().Split(new char[] { ' ' });
				string markA = stringArray[0];
				string markB = stringArray[1];
				IFormatProvider provider = NumberFormatInfo.InvariantInfo;
				// Invariant format makes the saved text read the same way under any culture; for
				// "120 45" this gives the point (120, 45).
				int convertOne = (int)Convert.ToDecimal(markA, provider);
				int convertTwo = (int)Convert.ToDecimal(markB, provider);
				Point wentThere = new Point(convertOne, convertTwo);
				// ScrollTo moves the window so that this point of the document is at its top-left
				// corner.
				webBrowser1.Document.Window.ScrollTo(wentThere);
				webBrowser1.Document.Focus();
			}
			catch (UnauthorizedAccessException error)
			{
				Console.Write(error);
			}
			catch (IndexOutOfRangeException error)
			{
				Console.Write(error);
			}
		}

		private static string MarkFilePath(string fileName)
		{
			// GetFullPath keeps the trailing separator, so the prefix test below cannot also
			// accept a sibling folder whose name only starts with "XML2".
			string baseDir = Path.GetFullPath("C:/Program Files (x86)/PRIBETOR-Voyager/XML2/");
			// Page titles become file names here: characters a file name cannot hold, such as a
			// slash or a colon, are written as "_", so a title like "Sales 1/2" marks
			// "Sales 1_2". Should the path still leave XML2, the call throws
			// UnauthorizedAccessException, which OnMark, press_MouseClick and OnSet each catch and
			// write to the console.
			string full = Path.GetFullPath(Path.Combine(baseDir, FileNameText(fileName)));
			// Windows paths ignore case, so the prefix is compared without regard to case.
			if (!full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
			{
				throw new UnauthorizedAccessException(fileName);
			}
			return full;
		}

		/// <summary>
		/// The whole text of a file for the content searches, read and closed. A file that cannot
		/// be read, such as a locked file or a link to a file that is gone, gives no text, so the
		/// search goes on without it.
		/// </summary>
		private static string FileText(FileInfo file)
		{
			try
			{
				return File.ReadAllText(file.FullName);
			}
			catch (IOException error)
			{
				Console.Write(error);
			}
			catch (UnauthorizedAccessException error)
			{
				Console.Write(error);
			}
			return "";
		}

		/// <summary>A page title or nickname as a file name: each character that a file name cannot hold becomes "_".</summary>
		private static string FileNameText(string name)
		{
			// Each character from the invalid list is replaced, so a title made only of allowed
			// characters comes back unchanged.
			foreach (char invalid in Path.GetInvalidFileNameChars())
			{
				name = name.Replace(invalid, '_');
			}
			return name;
		}

		private void OnHistoryDump(object sender, EventArgs e)
		{
			// XML2 is the folder where MarkFilePath puts every mark file; the message below is
			// shown without any check of what OnDeleteD did.
			DirectoryInfo zapdir = new DirectoryInfo("C:/Program Files (x86)/PRIBETOR-Voyager/XML2/");
			OnDeleteD(zapdir);
			MessageBox.Show(HistoryText, HistoryCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
		}

		private void TogTrue(object sender, EventArgs e)
		{
			// The context-menu setting changes right away, while the stored flag is what the
			// message asks the user to restart for.
			ident = true;
			webBrowser1.IsWebBrowserContextMenuEnabled = ident;
			MessageBox.Show(JavaText.ToString(), JavaCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			try
			{
				// "1" marks this choice in togtable.xml; TogFalse writes "0" to the same file.
				string identify = "1";
				FileStream output = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/togtable.xml", FileMode.Create);
				XmlTextWriter writer = new XmlTextWriter(output, Encoding.UTF8);
				writer.WriteStartDocument();
				writer.WriteStartElement("string");
				writer.WriteString(identify);
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
				output.Close();
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
		}

		private void TogFalse(object sender, EventArgs e)
		{
			// Mirror of TogTrue with the flag set to false and "0" stored.
			ident = false;
			webBrowser1.IsWebBrowserContextMenuEnabled = ident;
			MessageBox.Show(JavaText.ToString(), JavaCap, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			try
			{
				string identify = "0";
				FileStream output = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/togtable.xml", FileMode.Create);
				XmlTextWriter writer = new XmlTextWriter(output, Encoding.UTF8);
				writer.WriteStartDocument();
				writer.WriteStartElement("string");
				writer.WriteString(identify);
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
				output.Close();
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
		}

		/// <summary>
		/// Unlike the constructor, this ignores home.xml and always goes to the address in
		/// home2s.xml, read again so that a change made since start is used.
		/// </summary>
		private void OnViewHome_Click(object sender, EventArgs e)
		{
			try
			{
				FileStream input = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home2s.xml", FileMode.Open);
				XmlTextReader reader = new XmlTextReader(input);
				reader.XmlResolver = null;
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Text)
					{
						homebase2s = reader.Value;
					}
				}
				input.Close();
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
			try
			{
				// DoEvents lets a second Home click run this method again while the worker is
				// still busy; RunWorkerAsync then throws InvalidOperationException, caught below,
				// so the repeat click does nothing.
				worker.RunWorkerAsync();
				while (worker.IsBusy)
				{
					Application.DoEvents();
				}
				webBrowser1.Navigate(new Uri(homebase2s.ToString()));
				webBrowser1.Document.Focus();
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
			catch (NullReferenceException error)
			{
				Console.Write(error);
			}
			catch (UriFormatException)
			{
			}
			catch (NotSupportedException error)
			{
				Console.Write(error);
			}
			catch (ProtocolViolationException error)
			{
				Console.Write(error);
			}
			catch (MarshalDirectiveException error)
			{
				Console.Write(error);
			}
			catch (IOException error)
			{
				Console.Write(error);
			}
			catch (HttpListenerException error)
			{
				Console.Write(error);
			}
			catch (ExternalException error)
			{
				Console.Write(error);
			}
			catch (InvalidOperationException error)
			{
				Console.Write(error);
			}
			catch (UnauthorizedAccessException error)
			{
				Console.Write(error);
			}
		}

		/// <summary>
		/// Same steps as OnViewHome_Click, for the toolbar button: read home2s.xml again, show the
		/// blinker, then navigate to that address.
		/// </summary>
		private void homeButton_Click(object sender, EventArgs e)
		{
			try
			{
				FileStream input = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home2s.xml", FileMode.Open);
				XmlTextReader reader = new XmlTextReader(input);
				reader.XmlResolver = null;
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Text)
					{
						homebase2s = reader.Value;
					}
				}
				input.Close();
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
			try
			{
				worker.RunWorkerAsync();
				while (worker.IsBusy)
				{
					Application.DoEvents();
				}
				webBrowser1.Navigate(new Uri(homebase2s.ToString()));
				webBrowser1.Document.Focus();
			}
			catch (FileNotFoundException error)
			{
				Console.Write(error);
			}
			catch (NullReferenceException error)
			{
				Console.Write(error);
			}
			catch (UriFormatException)
			{
			}
			catch (NotSupportedException error)
			{
				Console.Write(error);
			}
			catch (ProtocolViolationException error)
			{
				Console.Write(error);
			}
			catch (MarshalDirectiveException error)
			{
				Console.Write(error);
			}
			catch (IOException error)
			{
				Console.Write(error);
			}
			catch (HttpListenerException error)
			{
				Console.Write(error);
			}
			catch (ExternalException error)
			{
				Console.Write(error);
			}
			catch (InvalidOperationException error)
			{
				Console.Write(error);
			}
			catch (UnauthorizedAccessException error)
			{
				Console.Write(error);
			}
		}
	}
}
