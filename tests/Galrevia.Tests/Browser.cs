using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Galrevia.Tests
{
	/// <summary>
	/// A MainForm built as Program.Main builds it, in a temporary working folder that holds its
	/// own copy of the install folder, with the page engine loaded the way Mono loads it.
	/// </summary>
	public sealed class Browser : IDisposable
	{
		public const string Install = "C:/Program Files (x86)/PRIBETOR-Voyager";
		public readonly string Root;
		public readonly MainForm Form;
		readonly string oldDirectory = Environment.CurrentDirectory;
		readonly List<System.Windows.Forms.Timer> timers = new List<System.Windows.Forms.Timer>();

		/// <param name="prepare">changes the install folder before the program starts</param>
		/// <param name="start">false: no MainForm is made, the test starts the program itself</param>
		public Browser(Action<Browser> prepare = null, bool start = true)
		{
			Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
			Root = Path.Combine(Path.GetTempPath(), "galrevia-" + Guid.NewGuid().ToString("N"));
			CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "install"), PathOf(""));
			foreach (string folder in new[] { "XML2", "HTML", "Bookmarks" })
			{
				Directory.CreateDirectory(PathOf(folder));
			}
			Environment.CurrentDirectory = Root;
			if (prepare != null)
			{
				prepare(this);
			}
			if (start)
			{
				Form = new MainForm();
				Form.Show();
			}
		}

		public WebBrowser Web
		{
			get { return Get<WebBrowser>("webBrowser1"); }
		}

		/// <summary>The page engine's view of the page, inside the WebBrowser control.</summary>
		public TextBox View
		{
			get { return (TextBox)Web.Controls[0]; }
		}

		/// <summary>
		/// Writes a page into the install folder; returns its address as the program sees it,
		/// file:///C:/Program%20Files%20(x86)/PRIBETOR-Voyager/name.
		/// </summary>
		public string Page(string name, string html)
		{
			File.WriteAllText(PathOf(name), html);
			return new Uri(Install + "/" + name).AbsoluteUri;
		}

		public string Status
		{
			get { return Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text; }
		}

		public ToolStripTextBox AddressBar
		{
			get { return Get<ToolStripTextBox>("toolStripTextBox1"); }
		}

		public ToolStripTextBox SearchBar
		{
			get { return Get<ToolStripTextBox>("toolStripTextBox2"); }
		}

		/// <summary>Navigates as the program does and waits for the page.</summary>
		public string Open(string address)
		{
			Web.Navigate(address);
			return Loaded();
		}

		/// <summary>Pumps the message loop until a page has loaded; returns its address.</summary>
		public string Loaded()
		{
			WaitFor(() => Web.Document != null);
			return Web.Document == null ? null : Web.Url.AbsoluteUri;
		}

		/// <summary>Runs a protected On... method of a control, as a mouse or key event does.</summary>
		public static void Raise(Control control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		/// <summary>Clicks the page at the first character of the given text.</summary>
		public void ClickText(string text)
		{
			System.Drawing.Point at = View.GetPositionFromCharIndex(View.Text.IndexOf(text));
			Raise(View, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X + 1, at.Y + 1, 0));
			Raise(View, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, at.X + 1, at.Y + 1, 0));
		}

		/// <summary>Full path of a file under the install folder.</summary>
		public string PathOf(string relative)
		{
			return Path.Combine(Root, Install, relative);
		}

		/// <summary>Text of the one &lt;string&gt; element of an XML file under the install folder.</summary>
		public string Setting(string relative)
		{
			string text = File.ReadAllText(PathOf(relative));
			int start = text.IndexOf("<string>") + 8;
			return text.Substring(start, text.IndexOf("</string>") - start);
		}

		public void WriteSetting(string relative, string value)
		{
			File.WriteAllText(PathOf(relative), "<?xml version=\"1.0\" encoding=\"utf-8\"?><string>" + value + "</string>");
		}

		public T Get<T>(string field)
		{
			return (T)typeof(MainForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
		}

		/// <summary>Runs one of MainForm's event handlers, as its menu item or button does.</summary>
		public void Click(string handler, EventArgs e = null)
		{
			typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, new object[] { Form, e ?? EventArgs.Empty });
		}

		/// <summary>
		/// Runs act on the form captioned caption once it is shown; a timer ticks inside the
		/// modal loop that ShowDialog or MessageBox.Show runs. Returns whether it was seen yet.
		/// </summary>
		public Func<bool> Answer(string caption, Action<Form> act)
		{
			return Answer(f => f.Text == caption, act);
		}

		public Func<bool> Answer(Func<Form, bool> which, Action<Form> act)
		{
			bool seen = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => which(f) && f.Visible);
				if (shown != null)
				{
					timer.Stop();
					seen = true;
					act(shown);
				}
			};
			timers.Add(timer);
			timer.Start();
			return () => seen;
		}

		/// <summary>Closes the message box captioned caption; returns whether it was shown.</summary>
		public Func<bool> Dismiss(string caption)
		{
			return Answer(caption, f => f.Close());
		}

		/// <summary>Answers Mono's file dialog captioned caption ("Open", "Save As") with a path.</summary>
		public Func<bool> ChooseFile(string caption, string path)
		{
			return Answer(caption, dialog =>
			{
				All<ComboBox>(dialog).First(box => box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				((Button)dialog.AcceptButton).PerformClick();
			});
		}

		/// <summary>The controls of a type inside a control, at any depth.</summary>
		public static IEnumerable<T> All<T>(Control parent) where T : Control
		{
			foreach (Control control in parent.Controls)
			{
				if (control is T)
				{
					yield return (T)control;
				}
				foreach (T inner in All<T>(control))
				{
					yield return inner;
				}
			}
		}

		/// <summary>Pumps the message loop until the condition holds, at most ten seconds.</summary>
		public static bool WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return condition();
		}

		public void Dispose()
		{
			foreach (System.Windows.Forms.Timer timer in timers)
			{
				timer.Dispose();
			}
			if (Form != null)
			{
				Form.Dispose();
			}
			Environment.CurrentDirectory = oldDirectory;
			Directory.Delete(Root, true);
		}

		static void CopyFolder(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
			{
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			}
			foreach (string folder in Directory.GetDirectories(from))
			{
				CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
			}
		}
	}
}
