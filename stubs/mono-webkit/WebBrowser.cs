// Stand-in for the page engine that Mono's WebBrowser control loads when MONO_BROWSER_ENGINE=webkit
// (assembly mono-webkit, type Mono.WebKit.WebBrowser). Debian has no real engine for it. This one
// renders nothing: it loads file: and http(s): addresses, keeps the history, raises the load events
// and shows a page as plain text (title, text, links in brackets that can be clicked).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
	public class WebBrowser : IWebBrowser, INavigation
	{
		Control host;
		internal TextBox view;
		Window window;
		internal Document document;
		readonly List<string> history = new List<string>();
		int current = -1;
		int loads;
		string pending;
		bool shut;

		public bool Load(IntPtr handle, int width, int height)
		{
			host = Control.FromHandle(handle);
			view = new TextBox { Multiline = true, ReadOnly = true, WordWrap = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, BackColor = Color.White };
			view.MouseDown += delegate { if (document != null) document.RaiseMouseDown(); };
			view.MouseClick += delegate(object sender, MouseEventArgs e)
			{
				Element link = document == null ? null : document.LinkAt(view.GetCharIndexFromPosition(e.Location));
				if (link != null) Click(link);
			};
			host.Controls.Add(view);
			window = new Window(this);
			return true;
		}

		public IDocument Document { get { return document; } }
		public INavigation Navigation { get { return this; } }
		public IWindow Window { get { return window; } }
		public bool CanGoBack { get { return current > 0; } }
		public bool CanGoForward { get { return current < history.Count - 1; } }

		public void Go(string url)
		{
			Post(delegate { Open(Resolve(url), true); });
		}

		public bool Back()
		{
			return Move(-1);
		}

		public bool Forward()
		{
			return Move(1);
		}

		public void Reload()
		{
			Move(0);
		}

		/// <summary>
		/// Mono calls this through Control.Refresh each time the form is disabled or enabled (around
		/// every dialog). With ReloadOption.None a page that has not expired is kept: the page
		/// loaded stays, and its load ends again.
		/// </summary>
		public void Reload(ReloadOption option)
		{
			if (option != ReloadOption.None)
			{
				Move(0);
			}
			else if (pending == null && document != null && LoadFinished != null)
			{
				LoadFinished(this, new LoadFinishedEventArgs(document.Url));
			}
		}

		/// <summary>Ends the load under way, if any: the page shows that it was stopped.</summary>
		public void Stop()
		{
			if (pending != null)
			{
				loads++;
				Finish(pending, Page("Stopped", WebUtility.HtmlEncode("Loading stopped: " + pending)), "Stopped");
			}
		}

		public void FocusIn(FocusOption focus)
		{
			view.Focus();
		}

		public void Resize(int width, int height) { }
		public void Activate() { }
		public void Deactivate() { }
		public void FocusOut() { }

		public void Shutdown()
		{
			shut = true;
		}

		/// <summary>
		/// Runs the link's onclick handlers with the link active, then opens its address: here, or,
		/// for target=_blank, in a new window unless the CreateNewWindow handler cancels that.
		/// </summary>
		void Click(Element link)
		{
			document.active = link;
			link.RunOnclick();
			if (link.GetAttribute("target") == "_blank" && CreateNewWindow != null && CreateNewWindow(this, new CreateNewWindowEventArgs(false)))
			{
				return;
			}
			Open(new Uri(new Uri(document.Url), link.GetAttribute("href")), true);
		}

		bool Move(int step)
		{
			if (current + step < 0 || current + step >= history.Count)
			{
				return false;
			}
			current += step;
			Post(delegate { Open(new Uri(history[current]), false); });
			return true;
		}

		/// <summary>An address as typed: absolute, else relative to the page, else a path.</summary>
		Uri Resolve(string text)
		{
			Uri uri;
			if (Uri.TryCreate(text, UriKind.Absolute, out uri))
			{
				return uri;
			}
			return current >= 0 ? new Uri(new Uri(history[current]), text) : new Uri(Path.GetFullPath(text));
		}

		/// <summary>Starts a load; the page is read on a pool thread and shown on the UI thread.</summary>
		void Open(Uri uri, bool record)
		{
			string address = uri.AbsoluteUri;
			if (record)
			{
				history.RemoveRange(current + 1, history.Count - current - 1);
				history.Add(address);
				current++;
			}
			int load = ++loads;
			pending = address;
			if (LoadStarted != null) LoadStarted(this, new LoadStartedEventArgs(address, ""));
			if (LoadCommited != null) LoadCommited(this, new LoadCommitedEventArgs(address));
			Status("Loading " + address);
			ThreadPool.QueueUserWorkItem(delegate
			{
				string html;
				try
				{
					html = Fetch(uri);
				}
				catch (System.Exception e)
				{
					html = Page("Page not available", WebUtility.HtmlEncode("Cannot open " + address + ": " + e.Message));
				}
				Post(delegate { if (load == loads) Finish(address, html, "Done"); });
			});
		}

		void Finish(string address, string html, string status)
		{
			pending = null;
			document = new Document(this, address, html);
			view.Text = document.Shown;
			view.Select(0, 0);
			Status(status);
			if (LoadFinished != null) LoadFinished(this, new LoadFinishedEventArgs(address));
		}

		/// <summary>
		/// The HTML of a page: a file (on Linux, file://host/path names the path //host/path), a
		/// folder as a list of links, or a text file in a pre block; http(s) over the network.
		/// </summary>
		static string Fetch(Uri uri)
		{
			if (!uri.IsFile)
			{
				using (WebClient client = new WebClient())
				{
					return client.DownloadString(uri);
				}
			}
			string path = (uri.Host.Length > 0 ? "//" + uri.Host : "") + Uri.UnescapeDataString(uri.AbsolutePath);
			string name = WebUtility.HtmlEncode(Path.GetFileName(path.TrimEnd('/')));
			if (Directory.Exists(path))
			{
				string list = "";
				foreach (string entry in Directory.GetFileSystemEntries(path))
				{
					list += "<a href='" + WebUtility.HtmlEncode(new Uri(Path.GetFullPath(entry)).AbsoluteUri) + "'>" + WebUtility.HtmlEncode(Path.GetFileName(entry)) + "</a><br>";
				}
				return Page(name, list);
			}
			string text = File.ReadAllText(path);
			if (path.EndsWith(".htm", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
			{
				return text;
			}
			return Page(name, "<pre>" + WebUtility.HtmlEncode(text) + "</pre>");
		}

		/// <summary>A page the engine writes itself: a title and the body's HTML.</summary>
		static string Page(string title, string body)
		{
			return "<html><head><title>" + title + "</title></head><body>" + body + "</body></html>";
		}

		/// <summary>Runs work on the UI thread: Mono's X11 driver is not thread-safe.</summary>
		void Post(MethodInvoker work)
		{
			if (!shut)
			{
				host.BeginInvoke(work);
			}
		}

		void Status(string message)
		{
			if (StatusChanged != null) StatusChanged(this, new StatusChangedEventArgs(message, 0));
		}

		internal void ScrollTo(int x, int y)
		{
			int line = Math.Max(0, Math.Min(y / view.Font.Height, view.Lines.Length - 1));
			view.Select(view.GetFirstCharIndexFromLine(line), 0);
			view.ScrollToCaret();
		}

#pragma warning disable 67
		public event LoadStartedEventHandler LoadStarted;
		public event LoadCommitedEventHandler LoadCommited;
		public event LoadFinishedEventHandler LoadFinished;
		public event StatusChangedEventHandler StatusChanged;
		public event CreateNewWindowEventHandler CreateNewWindow;
		public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
		public event AlertEventHandler Alert;
		public event ContextMenuEventHandler ContextMenuShown;
		public event EventHandler Focus;
		public event NavigationRequestedEventHandler NavigationRequested;
		public event Mono.WebBrowser.ProgressChangedEventHandler ProgressChanged;
		public event SecurityChangedEventHandler SecurityChanged;
#pragma warning restore 67

		public bool Offline { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public bool Initialized { get { throw new NotImplementedException(); } }
		public int HistoryCount { get { throw new NotImplementedException(); } }
		public void ExecuteScript(string script) { throw new NotImplementedException(); }
		public void Render(byte[] data) { throw new NotImplementedException(); }
		public void Render(string html) { throw new NotImplementedException(); }
		public void Render(string html, string uri, string contentType) { throw new NotImplementedException(); }
		public void Go(int index) { throw new NotImplementedException(); }
		public void Go(int index, bool relative) { throw new NotImplementedException(); }
		public void Go(string url, LoadFlags flags) { throw new NotImplementedException(); }
		public void Home() { throw new NotImplementedException(); }
	}
}
