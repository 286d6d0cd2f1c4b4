using System;
using System.Text;
using System.Drawing;

using System.Windows;
using System.Windows.Forms;

using System.ComponentModel;
using System.Timers;

using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;

using System.IO;
using Microsoft.Win32;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;



using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;


using System.ComponentModel.Design;
using System.Xml.Serialization;

using System.Collections.Generic;

namespace Galrevia
{
	public partial class MainForm: Form
	{
		
		
		private void InitializeComponent()
		{
			
			// 
			// webBrowser1
			// 
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.webBrowser1.Dock = DockStyle.Fill;
			
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openDesktopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			
			this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			
			this.mnuEditToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEditSelectAllDoc = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMarkPage = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSetPage = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuToggleTrue = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuToggleFalse = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewHome = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChangeHome = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewSource = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolsToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuToolsFocusSearch = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolsFocusAddress = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolsFocusCombo = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolsFocusDoc = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolsRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolsStop = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolsBack = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolsForward = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGo = new System.Windows.Forms.ToolStripMenuItem();
			
			this.mnuSearchToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuWebSearching = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSearchFilenameTag = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSearchContentTag = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFolderSearching = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecursiveSearching = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuKeywordSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.mnufindMsg = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuFilenameCreation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuContentCreation = new System.Windows.Forms.ToolStripMenuItem();
            
            this.mnuBookmarksMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenBookmarks = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddBookmark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteBookmark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMoveBookmark = new System.Windows.Forms.ToolStripMenuItem();

            this.mnuAboutToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAboutHelp = new System.Windows.Forms.ToolStripMenuItem();
			
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.goButton = new System.Windows.Forms.ToolStripButton();
			this.backButton = new System.Windows.Forms.ToolStripButton();
			this.forwardButton = new System.Windows.Forms.ToolStripButton();
			this.stopButton = new System.Windows.Forms.ToolStripButton();
			this.refreshButton = new System.Windows.Forms.ToolStripButton();
            this.findButtonMsg = new System.Windows.Forms.ToolStripButton();
            this.printButton = new System.Windows.Forms.ToolStripButton();
            this.homeButton = new System.Windows.Forms.ToolStripButton();
            this.helpButton = new System.Windows.Forms.ToolStripButton();
            this.searchButton2 = new System.Windows.Forms.ToolStripButton();
            this.searchBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripTextBox2 = new System.Windows.Forms.ToolStripTextBox();
            this.filenameB = new System.Windows.Forms.ToolStripButton();
            this.contentB = new System.Windows.Forms.ToolStripButton();
            this.folderButton = new System.Windows.Forms.ToolStripButton();
            this.recursiveButton = new System.Windows.Forms.ToolStripButton();
            this.keywordButton = new System.Windows.Forms.ToolStripButton();

            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            
            toolStrip1.SuspendLayout();
            toolStrip2.SuspendLayout();
            
            menuStrip1.SuspendLayout();
            this.SuspendLayout();
            
            // 
            // background workers
            //
            this.worker = new BackgroundWorker();
            
            blinker = new System.Windows.Forms.ToolStripLabel();

			this.worker.WorkerReportsProgress = false;
			this.worker.WorkerSupportsCancellation = true;
			this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
				
			try {		
				this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(BlinkerLight);
				this.webBrowser1.Navigated += new WebBrowserNavigatedEventHandler(webBrowser1_Navigated);
				}
				catch (FileNotFoundException E){Console.Write(E);}
			    catch (System.NullReferenceException E){Console.Write(E);}
			    catch (System.UriFormatException) {return;}
                catch (System.NotSupportedException E){Console.Write(E);}
				catch (System.Net.ProtocolViolationException E){Console.Write(E);}
				catch (System.Runtime.InteropServices.MarshalDirectiveException E){Console.Write(E);}
				catch (System.IO.IOException E){Console.Write(E);}
				catch (System.Net.HttpListenerException E){Console.Write(E);}
				catch (System.Runtime.InteropServices.ExternalException E){Console.Write(E);}
			    catch (System.InvalidOperationException E){Console.Write(E);}
			    catch (System.UnauthorizedAccessException E){Console.Write(E);}

			this.folderWorker = new BackgroundWorker();
			this.folderWorker.WorkerSupportsCancellation = true;
			this.folderWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.folderWorker_DoWork);
			this.folderWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.folderWorker_RunWorkerCompleted);			

			this.recursiveWorker = new BackgroundWorker();
			this.recursiveWorker.WorkerSupportsCancellation = true;
			this.recursiveWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.recursiveWorker_DoWork);
			this.recursiveWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.recursiveWorker_RunWorkerCompleted);			
			
			this.keywordWorker = new BackgroundWorker();
			this.keywordWorker.WorkerSupportsCancellation = true;
			this.keywordWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.keywordWorker_DoWork);
			this.keywordWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.keywordWorker_RunWorkerCompleted);			

			this.filenameCreationWorker = new BackgroundWorker();
			this.filenameCreationWorker.WorkerSupportsCancellation = true;
			this.filenameCreationWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.filenameCreationWorker_DoWork);
			this.filenameCreationWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.filenameCreationWorker_RunWorkerCompleted);			

			this.contentCreationWorker = new BackgroundWorker();
			this.contentCreationWorker.WorkerSupportsCancellation = true;
			this.contentCreationWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.contentCreationWorker_DoWork);
			this.contentCreationWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.contentCreationWorker_RunWorkerCompleted);			
			
			var jvphomeImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/jvphome.jpg");
			var backImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/back.gif");
			var forwardImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/forward.gif");
			var printImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/print.gif");
			var homeIconImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/homeicon.gif");
            var refreshImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/refresh.gif");
            var stopImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/stop.png");
            var findImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/find.gif");
            var folderSearchImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/foldersearch.gif");
            var recursiveSearchImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/recursivesearch.gif");
            var engineImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/engine.gif");
            var helpImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/help.png");
            var keywordImage = new Bitmap(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/keyword.gif");

			menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { fileToolStripMenuItem, mnuEditToolStripMenu, mnuViewToolStripMenu, mnuToolsToolStripMenu, mnuSearchToolStripMenu, mnuBookmarksMenu, mnuAboutToolStripMenu });
			fileToolStripMenuItem.Text = fileText;
			mnuEditToolStripMenu.Text = nameeditone;
			mnuViewToolStripMenu.Text = nameviewone;
			mnuToolsToolStripMenu.Text = nametoolsone;
			mnuSearchToolStripMenu.Text = namesearchone;
			mnuBookmarksMenu.Text = namebookone;
			mnuAboutToolStripMenu.Text = nameaboutone;
			
			fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {openDesktopMenuItem, saveAsToolStripMenuItem, toolStripSeparator1, pageSetupToolStripMenuItem, printToolStripMenuItem, printPreviewToolStripMenuItem, toolStripSeparator2, propertiesToolStripMenuItem, exitToolStripMenuItem});
			
			openDesktopMenuItem.Text = openText;
			openDesktopMenuItem.Click += new System.EventHandler(this.openDesktopMenuItem_Click);
			openDesktopMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Alt));
			
			saveAsToolStripMenuItem.Text = saveasText;
			saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
			saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control));
			
			pageSetupToolStripMenuItem.Text = pagesetupText;
			pageSetupToolStripMenuItem.Click += new System.EventHandler(this.pageSetupToolStripMenuItem_Click);
			
			printToolStripMenuItem.Text = printText;
			printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
			printToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control));
			
			printPreviewToolStripMenuItem.Text = printpreviewText;
			printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
			printPreviewToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Q | System.Windows.Forms.Keys.Control));
			
			propertiesToolStripMenuItem.Text = propertiesText;
			propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
			
			exitToolStripMenuItem.Text = exitText;
			exitToolStripMenuItem.Click += new System.EventHandler(this.OnFileExit);
			exitToolStripMenuItem.Image = jvphomeImage;
			
			//menu
			
			mnuEditToolStripMenu.DropDownItems.AddRange(new ToolStripItem[] {mnuEditSelectAllDoc, mnuMarkPage, mnuSetPage, mnuDeleteHistory, mnuToggleTrue, mnuToggleFalse});
			
			mnuEditSelectAllDoc.Text = nameeditsix;
			mnuEditSelectAllDoc.Click += new System.EventHandler(this.OnEditSelectAllDoc);
			mnuEditSelectAllDoc.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Alt));
			
			mnuMarkPage.Text = nameeditmark;
			mnuMarkPage.Click += new System.EventHandler(this.OnMark);
			mnuMarkPage.Image = jvphomeImage;
			
			mnuSetPage.Text = nameeditset;
			mnuSetPage.Click += new System.EventHandler(this.OnSet);
			mnuSetPage.Image = jvphomeImage;
			
			mnuDeleteHistory.Text = nameeditdeletehistory;
			mnuDeleteHistory.Click += new System.EventHandler(this.OnHistoryDump);

            mnuToggleTrue.Text = nameedittrue;
            mnuToggleTrue.Click += new System.EventHandler(this.TogTrue);

            mnuToggleFalse.Text = nameeditfalse;
            mnuToggleFalse.Click += new System.EventHandler(this.TogFalse);
            
            mnuViewToolStripMenu.DropDownItems.AddRange(new ToolStripItem[] {mnuViewHome, mnuChangeHome, mnuViewSource});
			
			mnuViewHome.Text = nameviewhome;
			mnuViewHome.Click += new System.EventHandler(this.OnViewHome_Click);
			mnuViewHome.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Alt));
			
			mnuChangeHome.Text = nameviewchange;
			mnuChangeHome.Click += new System.EventHandler(this.changeHome_Click);
			
			mnuViewSource.Text = nameviewtwo;
			mnuViewSource.Click += new System.EventHandler(this.OnViewSource_Click);
			mnuViewSource.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control));
			
			mnuToolsToolStripMenu.DropDownItems.AddRange(new ToolStripItem[] {mnuToolsFocusSearch, mnuToolsFocusAddress, mnuToolsFocusCombo, mnuToolsFocusDoc, mnuToolsRefresh, mnuToolsStop, mnuToolsBack, mnuToolsForward, mnuGo});
			
			mnuToolsFocusSearch.Text = nametoolstwo;
			mnuToolsFocusSearch.Click += new System.EventHandler(this.OnToolsFocusSearch_Click);
			mnuToolsFocusSearch.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F7));
			
			mnuToolsFocusAddress.Text = nametoolsthree;
			mnuToolsFocusAddress.Click += new System.EventHandler(this.OnToolsFocusAddress_Click);
			mnuToolsFocusAddress.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F6));

			mnuToolsFocusCombo.Text = nametoolsthreeB;
			mnuToolsFocusCombo.Click += new System.EventHandler(this.OnToolsFocusCombo_Click);
			mnuToolsFocusCombo.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F8));

			mnuToolsFocusDoc.Text = nametoolsthreeCd;
			mnuToolsFocusDoc.Click += new System.EventHandler(this.OnToolsFocusDoc_Click);
			mnuToolsFocusDoc.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F10));

			mnuToolsRefresh.Text = nametoolsfour;
			mnuToolsRefresh.Click += new System.EventHandler(this.refreshButton_Click);
			mnuToolsRefresh.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F11));
			
			mnuToolsStop.Text = nametoolsfive;
			mnuToolsStop.Click += new System.EventHandler(this.stopButton_Click);
			mnuToolsStop.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F12));
			
			mnuToolsBack.Text = nametoolssix;
			mnuToolsBack.Click += new System.EventHandler(this.backButton_Click);
			mnuToolsBack.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control));
			
			mnuToolsForward.Text = nametoolsseven;
			mnuToolsForward.Click += new System.EventHandler(this.forwardButton_Click);
			mnuToolsForward.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control));
			
			mnuGo.Text = nametoolsgo;
			mnuGo.Click += new System.EventHandler(this.goButton_Click);
			mnuGo.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control));

            mnuSearchToolStripMenu.DropDownItems.AddRange(new ToolStripItem[] {mnuWebSearching, toolStripSeparator3, mnuSearchFilenameTag, mnuSearchContentTag, mnuFolderSearching, mnuRecursiveSearching, mnuKeywordSearch, mnufindMsg, toolStripSeparator4, mnuFilenameCreation, mnuContentCreation});
			
			mnuWebSearching.Text = namesearchtwo;
			mnuWebSearching.Click += new System.EventHandler(this.searchButton_Click);
			mnuWebSearching.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control));
			mnuWebSearching.Image = jvphomeImage;
			
			mnuSearchFilenameTag.Text = namesearchthree;
			mnuSearchFilenameTag.Click += new System.EventHandler(this.filenameB_Click);
			mnuSearchFilenameTag.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F3));

			mnuSearchContentTag.Text = namesearchfour;
			mnuSearchContentTag.Click += new System.EventHandler(this.contentB_Click);
			mnuSearchContentTag.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F4));

            mnuFolderSearching.Text = namesearchfive;
			mnuFolderSearching.Click += new System.EventHandler(this.folderButton_Click);
			mnuFolderSearching.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F5));
			mnuFolderSearching.Image = folderSearchImage;
			
			mnuRecursiveSearching.Text = namesearchfiveRecursive;
			mnuRecursiveSearching.Click += new System.EventHandler(this.recursiveButton_Click);
			mnuRecursiveSearching.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F9));
			mnuRecursiveSearching.Image = recursiveSearchImage;

			mnuKeywordSearch.Text = namesearchfiveKey;
			mnuKeywordSearch.Click += new System.EventHandler(this.keyword_Click);
			mnuKeywordSearch.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.K|System.Windows.Forms.Keys.Control));
			mnuKeywordSearch.Image = keywordImage;

			
			mnufindMsg.Text = namesearchseven;
			mnufindMsg.Click	+= new EventHandler(this.findButtonMsg_Click);


			mnuFilenameCreation.Text = namesearchFilenameCreation;
			mnuFilenameCreation.Click+= new EventHandler(this.OnFilenameCreation_Click);
			mnuFilenameCreation.Image = jvphomeImage;
						
			mnuContentCreation.Text = namesearchContentCreation;
			mnuContentCreation.Click+= new EventHandler(this.OnContentCreation_Click);
			mnuContentCreation.Image = jvphomeImage;

			mnuBookmarksMenu.DropDownItems.AddRange(new ToolStripItem[] {mnuOpenBookmarks, mnuAddBookmark, mnuDeleteBookmark, mnuDeleteFolder, mnuMoveBookmark});
			
			mnuOpenBookmarks.Text = namebooktwo;
			mnuOpenBookmarks.Click += new System.EventHandler(this.OpenBookmarks_Click);
			
			mnuAddBookmark.Text = namebookthree;
			mnuAddBookmark.Click += new System.EventHandler(this.AddBookmark_Click);
			
			mnuDeleteBookmark.Text = namebookfour;
			mnuDeleteBookmark.Click += new System.EventHandler(this.DeleteBookmark_Click);
			
			mnuDeleteFolder.Text = namebookfive;
			mnuDeleteFolder.Click += new System.EventHandler(this.DeleteFolder_Click);
			
			mnuMoveBookmark.Text = namebooksix;
			mnuMoveBookmark.Click += new System.EventHandler(this.MoveBookmark_Click);

			mnuAboutToolStripMenu.DropDownItems.AddRange(new ToolStripItem[] {mnuAboutHelp});
			
			mnuAboutHelp.Text = nameaboutthree;
			mnuAboutHelp.Click += new System.EventHandler(this.OnHelp);
			mnuAboutHelp.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F2));
			mnuAboutHelp.Image = jvphomeImage;
			
			//toolbars
			
			//tool1
			toolStrip1.Items.AddRange(new ToolStripItem[] {backButton, forwardButton, stopButton, refreshButton, findButtonMsg, printButton, homeButton, helpButton, searchBox, searchButton2, toolStripTextBox2, filenameB, contentB, folderButton, recursiveButton, keywordButton});
			
			backButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			backButton.Image = backImage;
			backButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			backButton.Name = "cmdBack";
			backButton.Size = new System.Drawing.Size(16, 16);
			backButton.Text = backButtonText;
			backButton.Enabled = false;
			backButton.Click += new System.EventHandler(this.backButton_Click);

			forwardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			forwardButton.Image = forwardImage;
			forwardButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			forwardButton.Name = "cmdForward";
			forwardButton.Size = new System.Drawing.Size(16, 16);
			forwardButton.Text = forwardButtonText;
			forwardButton.Enabled = false;
			forwardButton.Click += new System.EventHandler(this.forwardButton_Click);

			stopButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			stopButton.Image = stopImage;
			stopButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			stopButton.ToolTipText = tooltipStop;
			stopButton.Name = "cmdStop";
			stopButton.Size = new System.Drawing.Size(18, 18);
			stopButton.Text = stopButtonText;
			stopButton.Click += new System.EventHandler(this.stopButton_Click);

			refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			refreshButton.Image = refreshImage;
			refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			refreshButton.Name = "cmdRefresh";
			refreshButton.Size = new System.Drawing.Size(16, 16);
			refreshButton.Text = refreshButtonText;
			refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
			
			findButtonMsg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			findButtonMsg.Image = findImage;
			findButtonMsg.ImageTransparentColor = System.Drawing.Color.Magenta;
			findButtonMsg.ToolTipText = tooltipFind;
			findButtonMsg.Name = "cmdFind";
			findButtonMsg.Size = new System.Drawing.Size(16, 16);
			findButtonMsg.Text = findButtonText;
			findButtonMsg.Click += new System.EventHandler(this.findButtonMsg_Click);

			printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			printButton.Image = printImage;
			printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			printButton.Name = "cmdPrint";
			printButton.Size = new System.Drawing.Size(16, 16);
			printButton.Text = printButtonText;
			printButton.Click += new System.EventHandler(this.printButton_Click);
		
			homeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			homeButton.Image = homeIconImage;
			homeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			homeButton.Name = "cmdHome";
			homeButton.Size = new System.Drawing.Size(14, 14);
			homeButton.Text = homeButtonText;
			homeButton.Click += new System.EventHandler(this.homeButton_Click);
			
			helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			helpButton.Image = helpImage;
			helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			helpButton.Name = "cmdHelp";
			helpButton.Size = new System.Drawing.Size(16, 16);
			helpButton.Text = helpButtonText;
			helpButton.Click += new System.EventHandler(this.OnHelp);

            searchBox.MaxDropDownItems = 9;
			searchBox.Size = new System.Drawing.Size(110, 25);
			searchBox.Enabled = true;
			searchBox.ToolTipText = tooltipCombo;
			string[] items = {"Bing", "Google"};
			string ss = "Bing";
			searchBox.SelectedText = ss;
			searchBox.Items.AddRange(items);
			
			searchButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			searchButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			searchButton2.Image = engineImage;
			searchButton2.Size = new System.Drawing.Size(16, 16);
			searchButton2.ToolTipText = tooltipWeb;
			searchButton2.Name = "cmdWebSearch";
			searchButton2.Click += new System.EventHandler(this.searchButton_Click);
			
			toolStripTextBox2.Size = new System.Drawing.Size(200, 25);
			toolStripTextBox2.TextBox.MinimumSize = new System.Drawing.Size(200, 25);
			toolStripTextBox2.ToolTipText = tooltipSearchBox;
			toolStripTextBox2.Click += new System.EventHandler(this.toolStripTextBox2_Click);
			
			filenameB.Checked = true;
			filenameB.ToolTipText = tooltipFilename;
			filenameB.Text = radiofilename;
			filenameB.Font = barFont;
			filenameB.ForeColor = System.Drawing.Color.DarkBlue;
			filenameB.Click += new System.EventHandler(this.filenameB_Click);
			
			contentB.Checked = false;
			contentB.ToolTipText = tooltipContent;
			contentB.Text = radiocontent;
			contentB.Font = barFont;
			contentB.ForeColor = System.Drawing.Color.DarkGoldenrod;
			contentB.Click += new System.EventHandler(this.contentB_Click);

            folderButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			folderButton.Image = folderSearchImage;
			folderButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			folderButton.ToolTipText = tooltipFolder;
			folderButton.Name = "cmdFolderSearch";
			folderButton.Size = new System.Drawing.Size(18, 18);
			folderButton.Click += new System.EventHandler(this.folderButton_Click);
			
			recursiveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			recursiveButton.Image = recursiveSearchImage;
			recursiveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			recursiveButton.ToolTipText = tooltipRecursive;
			recursiveButton.Name = "cmdFolderSearch22";
			recursiveButton.Size = new System.Drawing.Size(18, 18);
			recursiveButton.Click += new System.EventHandler(this.recursiveButton_Click);
						
			keywordButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			keywordButton.Image = keywordImage;
			keywordButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			keywordButton.ToolTipText = tooltipKeyword;
			keywordButton.Name = "cmdKeyword";
			keywordButton.Size = new System.Drawing.Size(17, 17);
			keywordButton.Click += new System.EventHandler(this.keyword_Click);

			//tool2
			toolStrip2.Items.AddRange(new ToolStripItem[] {toolStripTextBox1, goButton});
			
			toolStripTextBox1.Size = new System.Drawing.Size(744, 25);
			toolStripTextBox1.TextBox.MinimumSize = new System.Drawing.Size(744, 25);
			toolStripTextBox1.ToolTipText = tooltipAddress;
			toolStripTextBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBox1_KeyDown);
			toolStripTextBox1.Click += new System.EventHandler(this.toolStripTextBox1_Click);

			goButton.Checked = true;
			goButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			goButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			goButton.Name = "cmdWebGo";
			goButton.Font = barFont;
			goButton.ForeColor = System.Drawing.Color.DarkRed;
			goButton.Text = goButtonText;
			goButton.Click += new System.EventHandler(this.goButton_Click);
			
			statusStrip1.Items.Add(toolStripStatusLabel1);
			string ShowBlocksText = "";
        	
            try 
            {
	        	string filename3 = "C:/Program Files (x86)/PRIBETOR-Voyager/XML/togtable.xml";
	            using (FileStream fs = new FileStream(filename3,FileMode.Open))
	            {
	            XmlTextReader reader = new XmlTextReader(fs);
	            reader.XmlResolver = null;
	            while (reader.Read())
				    {
				        	if (reader.NodeType == XmlNodeType.Text)
			    		{
			    			ShowBlocksText = reader.Value;
			    		}
				     }
	            fs.Close();
	            }
            }
			catch (FileNotFoundException E){Console.Write(E);}
			catch (XmlException E){Console.Write(E);}
            
        	if (ShowBlocksText=="1")
        	{
        		ident = true;
        		webBrowser1.ScriptErrorsSuppressed = ident;
        	}
			else if (ShowBlocksText=="0")
			{
				ident = false;
				webBrowser1.ScriptErrorsSuppressed = ident;
			}

       	this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
       	
			try 
      {        	
        NTAccount f = new NTAccount("Administrator");
		RegistryAccessRule rule = new RegistryAccessRule(f, RegistryRights.FullControl, AccessControlType.Allow);

		RegistrySecurity sec =  new RegistrySecurity();
		sec.SetOwner(f);
    	sec.SetAccessRule(rule);
    	
            RegistryKey jk1 = Registry.LocalMachine.OpenSubKey(@"Software\Classes\.html\OpenWithProgids", true);

            jk1?.SetValue("PRIBETOR-Voyager", "");

            jk1?.Close();


            RegistryKey jk2 = Registry.LocalMachine.OpenSubKey(@"Software\Classes\.html\OpenWithProgids", false);

            jk2?.GetValue("PRIBETOR-Voyager");

            jk2?.Close();


            RegistryKey jk3 = Registry.LocalMachine.OpenSubKey(@"Software\Classes\Applications\PRIBETOR-Voyager.exe\shell\open\command", true);

            jk3?.SetValue("", "\"C:\\Program Files (x86)\\PRIBETOR-Voyager\\PRIBETOR-Voyager.exe\"");

            jk3?.Close();


            RegistryKey jk4 = Registry.LocalMachine.OpenSubKey(@"Software\Classes\Applications\PRIBETOR-Voyager.exe\shell\open\command", false);

            jk4?.GetValue("");

            jk4?.Close();
            
            
            
            RegistryKey jk5 = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\PRIBETOR-Voyager.exe", true);

            jk5?.SetValue("", "\"C:\\Program Files (x86)\\PRIBETOR-Voyager\\PRIBETOR-Voyager.exe\"");

            jk5?.Close();


            RegistryKey jk6 = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\PRIBETOR-Voyager.exe", false);

            jk6?.GetValue("");

            jk6?.Close();
           	}
            catch (System.NullReferenceException E){Console.Write(E);}
            catch (System.UnauthorizedAccessException E){Console.Write(E);}
            catch (FileNotFoundException E){Console.Write(E);}
			catch (System.NotSupportedException E){Console.Write(E);}
			catch (System.Net.ProtocolViolationException E){Console.Write(E);}
			catch (System.Runtime.InteropServices.MarshalDirectiveException E){Console.Write(E);}
			catch (System.IO.IOException E){Console.Write(E);}
			catch (System.Runtime.InteropServices.ExternalException E){Console.Write(E);}
			catch (System.InvalidOperationException E){Console.Write(E);}
			catch (System.Security.Principal.IdentityNotMappedException E){Console.Write(E);}
			catch (System.Security.SecurityException E){Console.Write(E);}

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Size = new System.Drawing.Size(806, 634);
			this.ClientSize = new System.Drawing.Size(800, 580);
			this.Controls.Add(this.webBrowser1);
			this.Controls.Add(this.toolStrip2);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.statusStrip1);
			toolStrip1.ResumeLayout(false);
		    toolStrip1.PerformLayout();
		    toolStrip2.ResumeLayout(false);
		    toolStrip2.PerformLayout();
		    
		    menuStrip1.ResumeLayout(false);
		    menuStrip1.PerformLayout();
			
		    var logon = new Icon(@"C:/Program Files (x86)/PRIBETOR-Voyager/Images/galrevialogo.ico");
			Icon = logon;
			this.Text = untitled + title;
			this.Name = "MainForm";
			
			this.ResumeLayout(false);
			
			this.PerformLayout();
			
			this.CenterToScreen();
			try 
          {
	          	string ff = "1";
	        	string numeralPath = "C:/Program Files (x86)/PRIBETOR-Voyager/XML/numeral.xml";
	        	
	            FileStream fs = new FileStream(numeralPath,FileMode.Create);
	            XmlTextWriter writer = new XmlTextWriter(fs, Encoding.UTF8);

	            writer.WriteStartDocument();
	
	            writer.WriteStartElement("string");
	            writer.WriteString(ff);
	            writer.WriteEndElement();
	            writer.WriteEndDocument();
	            writer.Flush();
	            fs.Close();

            }
            catch (FileNotFoundException E){Console.Write(E);}
            catch (UnauthorizedAccessException E){Console.Write(E);}

        	
            //delete whole HTML subdirectory
            DirectoryInfo a = new DirectoryInfo(@"C:/Program Files (x86)/PRIBETOR-Voyager/HTML/");
          	OnDeleteD(a);


        }
	}
}
