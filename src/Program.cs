/*
 * Saves a start page given on the command line, then runs MainForm. Main picks the address by
 * argument count: args[1] when there are two or more, args[0] when there is one, and none when
 * there are no arguments. The address is written as a one-element XML document to home.xml at a
 * fixed Program Files path, and then visual styles are set and MainForm runs on this thread.
 * Exceptions of the listed types that escape the window are written to the console, and Main then
 * returns; UriFormatException is dropped without output.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Xml;
using System.Net;
using System.Text;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Media;
using System.IO;

namespace Galrevia
{
	internal sealed class Program
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread for the clipboard, drag
		/// and drop, and common dialogs.
		/// </summary>
		[STAThread]
		public static void Main(string[] args) {
			// With two or more arguments, the second one is stored and the rest are ignored; for
			// example, the arguments "-x" and "page" store "page".
			if (args.Length>1) 
			{
				try
				{
					string home = args[1].ToString();
					// FileMode.Create replaces any existing home.xml, so only the latest start
					// page is kept. If this write fails, the IOException or
					// UnauthorizedAccessException is written to the console and the main window
					// opens on the home page it had.
					try
					{
					FileStream fs = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home.xml", FileMode.Create);
					// The file ends up with an XML declaration and one string element whose text
					// is the escaped address; for example, a&b is stored as
					// <string>a&amp;b</string>.
					XmlTextWriter w = new XmlTextWriter(fs, Encoding.UTF8);
					w.WriteStartDocument();
					w.WriteStartElement("string");
					w.WriteString(home);
					w.WriteEndElement();
					w.WriteEndDocument();
					w.Flush();
					fs.Close();
					}
					catch (System.IO.IOException g) {
						Console.Write(g);
					}
					catch (System.UnauthorizedAccessException k) {
						Console.Write(k);
					}
					
					// These two calls must come before any window is created, because
					// SetCompatibleTextRenderingDefault throws InvalidOperationException once one
					// exists.
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);
					// This call blocks until the main form closes, so the catches below also
					// receive errors that escape the message loop.
					Application.Run(new MainForm());
				}
				catch (System.IO.FileNotFoundException e) {
					Console.Write(e);
				}
				catch (System.NullReferenceException x) {
					Console.Write(x);
				}
				
				catch (System.UriFormatException) {
					
				}
				catch (System.NotSupportedException e) {
					Console.Write(e);
				}
				catch(System.Net.ProtocolViolationException v) {
					Console.Write(v);
				}
				catch (System.Runtime.InteropServices.MarshalDirectiveException f) {
					Console.Write(f);
				}
				catch (System.IO.IOException g) {
					Console.Write(g);
				}
				catch (System.Net.HttpListenerException h) {
					Console.Write(h);
				}
				catch (System.Runtime.InteropServices.ExternalException u) {
					Console.Write(u);
				}
				catch (System.InvalidOperationException j) {
					Console.Write(j);
				}
				catch (System.UnauthorizedAccessException k) {
					Console.Write(k);
				}
			} else if (args.Length==1)
			{
				try
				{
					// This is the same write as the branch above, but it stores the only argument.
					string home = args[0].ToString();
					try
					{
					FileStream fs = new FileStream("C:/Program Files (x86)/PRIBETOR-Voyager/XML/home.xml", FileMode.Create);
					XmlTextWriter w = new XmlTextWriter(fs, Encoding.UTF8);
					w.WriteStartDocument();
					w.WriteStartElement("string");
					w.WriteString(home);
					w.WriteEndElement();
					w.WriteEndDocument();
					w.Flush();
					fs.Close();
					}
					catch (System.IO.IOException g) {
						Console.Write(g);
					}
					catch (System.UnauthorizedAccessException k) {
						Console.Write(k);
					}
					
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);
					Application.Run(new MainForm());
				}
				catch (System.IO.FileNotFoundException e) {
					Console.Write(e);
				}
				catch (System.NullReferenceException x) {
					Console.Write(x);
				}
				
				catch (System.UriFormatException) {
					
				}
				catch (System.NotSupportedException e) {
					Console.Write(e);
				}
				catch(System.Net.ProtocolViolationException v) {
					Console.Write(v);
				}
				catch (System.Runtime.InteropServices.MarshalDirectiveException f) {
					Console.Write(f);
				}
				catch (System.IO.IOException g) {
					Console.Write(g);
				}
				catch (System.Net.HttpListenerException h) {
					Console.Write(h);
				}
				catch (System.Runtime.InteropServices.ExternalException u) {
					Console.Write(u);
				}
				catch (System.InvalidOperationException j) {
					Console.Write(j);
				}
				catch (System.UnauthorizedAccessException k) {
					Console.Write(k);
				}
			} 
			else if (args.Length == 0 || args == null) 
			{
				// With no arguments, home.xml is neither written nor replaced.
				try {
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);
					Application.Run(new MainForm());
				}
				catch (System.IO.FileNotFoundException e) {
					Console.Write(e);
				}
				catch (System.NullReferenceException x) {
					Console.Write(x);
				}
				
				catch (System.UriFormatException) {
					
				}
				catch (System.NotSupportedException e) {
					Console.Write(e);
				}
				catch(System.Net.ProtocolViolationException v) {
					Console.Write(v);
				}
				catch (System.Runtime.InteropServices.MarshalDirectiveException f) {
					Console.Write(f);
				}
				catch (System.IO.IOException g) {
					Console.Write(g);
				}
				catch (System.Net.HttpListenerException h) {
					Console.Write(h);
				}
				catch (System.Runtime.InteropServices.ExternalException u) {
					Console.Write(u);
				}
				catch (System.InvalidOperationException j) {
					Console.Write(j);
				}
				catch (System.UnauthorizedAccessException k) {
					Console.Write(k);
				}
			}
		}
	}
}
