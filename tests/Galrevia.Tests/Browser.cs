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
		public Browser(Action<Browser> prepare = null)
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
			Form = new MainForm();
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
		public void Click(string handler)
		{
			typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, new object[] { Form, EventArgs.Empty });
		}

		/// <summary>
		/// Runs act on the form captioned caption once it is shown; a timer ticks inside the
		/// modal loop that ShowDialog or MessageBox.Show runs. Returns whether it was seen yet.
		/// </summary>
		public Func<bool> Answer(string caption, Action<Form> act)
		{
			bool seen = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == caption && f.Visible);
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
			Form.Dispose();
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
