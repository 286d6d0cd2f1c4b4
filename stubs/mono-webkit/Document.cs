// Stand-in for the page engine that Mono's WebBrowser control loads (see WebBrowser.cs): the page
// model it hands to Mono. A page is read with a few regular expressions, not parsed as a real DOM.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
	/// <summary>A page: its title, source, text as shown, links, and the element clicked last.</summary>
	class Document : Node, IDocument
	{
		/// <summary>
		/// Head, script, style, comment and doctype markup are cut before the text is read, so
		/// scripts never run and InvokeScript throws, unlike a browser engine, which runs them.
		/// </summary>
		static readonly Regex Hidden = new Regex(@"<head.*?</head>|<script.*?</script>|<style.*?</style>|<!--.*?-->|<![^>]*>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static readonly Regex Tag = new Regex(@"<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>");
		static readonly Regex TitleTag = new Regex(@"<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// These tags only add a line break to the text. Nothing is laid out, so tables, lists and
		/// headings come out as plain lines, unlike a rendering engine.
		/// </summary>
		static readonly string[] Blocks = { "br", "p", "div", "center", "h1", "h2", "h3", "h4", "h5", "h6", "li", "ul", "ol", "tr", "table", "pre", "hr", "dt", "dd", "blockquote" };

		readonly WebBrowser browser;
		readonly string url;
		readonly string title;
		readonly Element html;
		readonly Element body;
		readonly ElementCollection links = new ElementCollection();
		internal readonly string Shown;
		internal Element active;

		public Document(WebBrowser browser, string url, string source)
		{
			this.browser = browser;
			this.url = url;
			Match titleMatch = TitleTag.Match(source);
			title = titleMatch.Success ? WebUtility.HtmlDecode(titleMatch.Groups[1].Value).Trim() : "";
			html = new Element("", source);
			StringBuilder shown = new StringBuilder(title.Length > 0 ? title + "\n\n" : "");
			StringBuilder plain = new StringBuilder();
			string content = Hidden.Replace(source, "");
			Element link = null;
			int linkText = 0;
			bool pre = false;
			int at = 0;
			foreach (Match tag in Tag.Matches(content + "<end>"))
			{
				string text = WebUtility.HtmlDecode(content.Substring(at, Math.Min(tag.Index, content.Length) - at));
				if (!pre)
				{
					text = Regex.Replace(text, @"\s+", " ");
					if (plain.Length == 0 || plain[plain.Length - 1] == '\n') text = text.TrimStart();
				}
				shown.Append(text);
				plain.Append(text);
				at = Math.Min(tag.Index + tag.Length, content.Length);
				string name = tag.Groups[2].Value.ToLowerInvariant();
				bool closing = tag.Groups[1].Value.Length > 0;
				if (name == "a" && !closing && link == null)
				{
					link = new Element(tag.Groups[3].Value, tag.Value);
					link.Start = shown.Length;
					linkText = plain.Length;
					shown.Append('[');
				}
				else if (name == "a" && closing && link != null)
				{
					shown.Append(']');
					link.End = shown.Length;
					link.Text = plain.ToString(linkText, plain.Length - linkText).Trim();
					links.Add(link);
					link = null;
				}
				else if (Array.IndexOf(Blocks, name) >= 0 && plain.Length > 0 && !(plain.Length > 1 && plain[plain.Length - 1] == '\n' && plain[plain.Length - 2] == '\n'))
				{
					pre = name == "pre" ? !closing : pre;
					shown.Append('\n');
					plain.Append('\n');
				}
				else if (name == "pre")
				{
					pre = !closing;
				}
			}
			Shown = shown.ToString();
			// Body has no attributes and an empty OuterHTML, and its OuterText is the whole page
			// text, unlike a real DOM, where it holds the body element's own markup and text.
			body = new Element("", "");
			body.Text = plain.ToString().Trim();
		}

		/// <summary>The link shown at this character of the page's text, if any.</summary>
		internal Element LinkAt(int index)
		{
			foreach (Element link in links)
			{
				if (link.Start <= index && index < link.End) return link;
			}
			return null;
		}

		public string Title { get { return title; } set { throw new NotImplementedException(); } }
		public string Url { get { return url; } }
		public IElement DocumentElement { get { return html; } }
		public IElement Body { get { return body; } }
		public IElementCollection Links { get { return links; } }
		public IElement Active { get { return active ?? body; } }
		public IWindow Window { get { return browser.Window; } }

#pragma warning disable 67
		public event EventHandler LoadStopped;
#pragma warning restore 67

		public IAttribute CreateAttribute(string name) { throw new NotImplementedException(); }
		public IElement CreateElement(string tagName) { throw new NotImplementedException(); }
		public IElement GetElement(int x, int y) { throw new NotImplementedException(); }
		public IElement GetElementById(string id) { throw new NotImplementedException(); }
		public IElementCollection GetElementsByTagName(string id) { throw new NotImplementedException(); }
		public string InvokeScript(string script) { throw new NotImplementedException(); }
		public void Write(string text) { throw new NotImplementedException(); }
		public string ActiveLinkColor { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public IElementCollection Anchors { get { throw new NotImplementedException(); } }
		public IElementCollection Applets { get { throw new NotImplementedException(); } }
		public string BackColor { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public string Background { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public string Charset { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public string Cookie { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public IDocumentType DocType { get { throw new NotImplementedException(); } }
		public string Domain { get { throw new NotImplementedException(); } }
		public string ForeColor { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public IElementCollection Forms { get { throw new NotImplementedException(); } }
		public IElementCollection Images { get { throw new NotImplementedException(); } }
		public IDOMImplementation Implementation { get { throw new NotImplementedException(); } }
		public string LinkColor { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public IStylesheetList Stylesheets { get { throw new NotImplementedException(); } }
		public string VisitedLinkColor { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}

	/// <summary>An element of a page: the html element, the body, or a link.</summary>
	class Element : Node, IElement
	{
		static readonly Regex Attribute = new Regex(@"([\w-]+)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))");
		readonly string outerHtml;
		readonly Dictionary<string, string> attributes = new Dictionary<string, string>();
		internal string Text = "";
		internal int Start;
		internal int End;
		EventHandler onclick;

		public Element(string attributeText, string outerHtml)
		{
			this.outerHtml = outerHtml;
			foreach (Match attribute in Attribute.Matches(attributeText))
			{
				attributes[attribute.Groups[1].Value.ToLowerInvariant()] = WebUtility.HtmlDecode(attribute.Groups[2].Value + attribute.Groups[3].Value + attribute.Groups[4].Value);
			}
		}

		public override void AttachEventHandler(string eventName, EventHandler handler)
		{
			// Only onclick is kept; any other event name is ignored without error, where a real
			// engine would register it.
			if (eventName == "onclick") onclick += handler;
		}

		internal void RunOnclick()
		{
			if (onclick != null) onclick(this, EventArgs.Empty);
		}

		public string GetAttribute(string name)
		{
			string value;
			return attributes.TryGetValue(name.ToLowerInvariant(), out value) ? value : "";
		}

		public string OuterHTML { get { return outerHtml; } set { throw new NotImplementedException(); } }
		public string OuterText { get { return Text; } set { throw new NotImplementedException(); } }

		public bool HasAttribute(string name) { throw new NotImplementedException(); }
		public string TagName { get { throw new NotImplementedException(); } }
		public string InnerText { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public IElement AppendChild(IElement child) { throw new NotImplementedException(); }
		public void Blur() { throw new NotImplementedException(); }
		public void Focus() { throw new NotImplementedException(); }
		public IElementCollection GetElementsByTagName(string id) { throw new NotImplementedException(); }
		public void ScrollIntoView(bool alignWithTop) { throw new NotImplementedException(); }
		public void SetAttribute(string name, string value) { throw new NotImplementedException(); }
		public IElementCollection All { get { throw new NotImplementedException(); } }
		public IElementCollection Children { get { throw new NotImplementedException(); } }
		public int ClientHeight { get { throw new NotImplementedException(); } }
		public int ClientWidth { get { throw new NotImplementedException(); } }
		public System.IO.Stream ContentStream { get { throw new NotImplementedException(); } }
		public bool Disabled { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public string InnerHTML { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public int OffsetHeight { get { throw new NotImplementedException(); } }
		public int OffsetLeft { get { throw new NotImplementedException(); } }
		public IElement OffsetParent { get { throw new NotImplementedException(); } }
		public int OffsetTop { get { throw new NotImplementedException(); } }
		public int OffsetWidth { get { throw new NotImplementedException(); } }
		public int ScrollHeight { get { throw new NotImplementedException(); } }
		public int ScrollLeft { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public int ScrollTop { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public int ScrollWidth { get { throw new NotImplementedException(); } }
		public string Style { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public int TabIndex { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}

	class ElementCollection : ArrayList, IElementCollection
	{
		IElement IElementCollection.this[int index] { get { return (IElement)this[index]; } set { throw new NotImplementedException(); } }
		INode INodeList.this[int index] { get { return (INode)this[index]; } set { throw new NotImplementedException(); } }
	}

	/// <summary>The window of the page. Its Document is the page while the page has the focus.</summary>
	class Window : IWindow
	{
		readonly WebBrowser browser;

		public Window(WebBrowser browser)
		{
			this.browser = browser;
		}

		/// <summary>
		/// Gives no document while the text view lacks focus, unlike a browser window, whose
		/// document is the loaded page whatever has the focus.
		/// </summary>
		public IDocument Document { get { return browser.view.Focused ? browser.document : null; } }

		public void ScrollTo(int x, int y)
		{
			browser.ScrollTo(x, y);
		}

#pragma warning disable 67
		public event EventHandler Error, Load, OnBlur, OnFocus, Scroll, Unload;
#pragma warning restore 67

		public void AttachEventHandler(string eventName, EventHandler handler) { throw new NotImplementedException(); }
		public void DetachEventHandler(string eventName, EventHandler handler) { throw new NotImplementedException(); }
		public void Focus() { throw new NotImplementedException(); }
		public void Open(string url) { throw new NotImplementedException(); }
		public IWindowCollection Frames { get { throw new NotImplementedException(); } }
		public IHistory History { get { throw new NotImplementedException(); } }
		public string Name { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public IWindow Parent { get { throw new NotImplementedException(); } }
		public string StatusText { get { throw new NotImplementedException(); } }
		public IWindow Top { get { throw new NotImplementedException(); } }
	}

	/// <summary>What a document and an element share; a press in the page raises MouseDown.</summary>
	class Node : INode
	{
		internal void RaiseMouseDown()
		{
			if (MouseDown != null) MouseDown(this, new NodeEventArgs(this));
		}

#pragma warning disable 67
		/// <summary>
		/// Of these only MouseDown is raised, by RaiseMouseDown on a press in the view; a real
		/// engine raises each one on its matching input.
		/// </summary>
		public event NodeEventHandler Click, DoubleClick, KeyDown, KeyPress, KeyUp, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseOver, MouseUp, OnBlur, OnFocus;
#pragma warning restore 67

		public virtual void AttachEventHandler(string eventName, EventHandler handler) { throw new NotImplementedException(); }
		public void AttachEventHandler(string eventName, Delegate handler) { throw new NotImplementedException(); }
		public void DetachEventHandler(string eventName, Delegate handler) { throw new NotImplementedException(); }
		public void DetachEventHandler(string eventName, EventHandler handler) { throw new NotImplementedException(); }
		public INode AppendChild(INode child) { throw new NotImplementedException(); }
		public void FireEvent(string eventName) { throw new NotImplementedException(); }
		public INode InsertBefore(INode newChild, INode refChild) { throw new NotImplementedException(); }
		public INode RemoveChild(INode child) { throw new NotImplementedException(); }
		public INode ReplaceChild(INode newChild, INode oldChild) { throw new NotImplementedException(); }
		public IntPtr AccessibleObject { get { throw new NotImplementedException(); } }
		public IAttributeCollection Attributes { get { throw new NotImplementedException(); } }
		public INodeList ChildNodes { get { throw new NotImplementedException(); } }
		public INode FirstChild { get { throw new NotImplementedException(); } }
		public INode LastChild { get { throw new NotImplementedException(); } }
		public string LocalName { get { throw new NotImplementedException(); } }
		public INode Next { get { throw new NotImplementedException(); } }
		public IDocument Owner { get { throw new NotImplementedException(); } }
		public INode Parent { get { throw new NotImplementedException(); } }
		public INode Previous { get { throw new NotImplementedException(); } }
		public NodeType Type { get { throw new NotImplementedException(); } }
		public string Value { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}
}
