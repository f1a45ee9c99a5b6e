// Stand-in for the HTML engine Mono's WebBrowser lacks here: the Mono.WebBrowser.DOM view of an AngleSharp
// document that Mono's HtmlDocument / HtmlElement / HtmlElementCollection read. Form fields answer
// GetAttribute("value") / GetAttribute("checked") with their live state, as IE does.
using System;
using System.Collections;
using AngleSharp.Html.Dom;
using Mono.WebBrowser.DOM;
using Dom = AngleSharp.Dom;

#pragma warning disable 67

namespace Mono.WebKit
{
    /// <summary>
    /// Every INode member in this stub throws NotSupportedException, and none of its events is ever
    /// raised. A real Mono.WebBrowser DOM engine lets callers walk the tree, read the attribute
    /// collection and attach handlers; here only the members that Element and Document define
    /// themselves answer.
    /// </summary>
    internal class Node : INode
    {
        protected readonly WebBrowser browser;

        public Node(WebBrowser browser)
        {
            this.browser = browser;
        }

        public INode AppendChild(INode child) => throw new NotSupportedException();
        public void AttachEventHandler(string eventName, Delegate handler) => throw new NotSupportedException();
        public void AttachEventHandler(string eventName, EventHandler handler) => throw new NotSupportedException();
        public void DetachEventHandler(string eventName, Delegate handler) => throw new NotSupportedException();
        public void DetachEventHandler(string eventName, EventHandler handler) => throw new NotSupportedException();
        public void FireEvent(string eventName) => throw new NotSupportedException();
        public INode InsertBefore(INode newChild, INode refChild) => throw new NotSupportedException();
        public INode RemoveChild(INode child) => throw new NotSupportedException();
        public INode ReplaceChild(INode newChild, INode oldChild) => throw new NotSupportedException();
        public IntPtr AccessibleObject => throw new NotSupportedException();
        public IAttributeCollection Attributes => throw new NotSupportedException();
        public INodeList ChildNodes => throw new NotSupportedException();
        public INode FirstChild => throw new NotSupportedException();
        public INode LastChild => throw new NotSupportedException();
        public string LocalName => throw new NotSupportedException();
        public INode Next => throw new NotSupportedException();
        public IDocument Owner => throw new NotSupportedException();
        public INode Parent => throw new NotSupportedException();
        public INode Previous => throw new NotSupportedException();
        public NodeType Type => throw new NotSupportedException();
        public string Value { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public event NodeEventHandler Click;
        public event NodeEventHandler DoubleClick;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseOver;
        public event NodeEventHandler MouseUp;
        public event NodeEventHandler OnBlur;
        public event NodeEventHandler OnFocus;
    }

    internal class Element : Node, IElement
    {
        private readonly Dom.IElement element;

        public Element(WebBrowser browser, Dom.IElement element) : base(browser)
        {
            this.element = element;
        }

        public string GetAttribute(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "value":
                    if (element is IHtmlInputElement) return ((IHtmlInputElement)element).Value;
                    if (element is IHtmlSelectElement) return ((IHtmlSelectElement)element).Value;
                    if (element is IHtmlTextAreaElement) return ((IHtmlTextAreaElement)element).Value;
                    if (element is IHtmlOptionElement) return ((IHtmlOptionElement)element).Value;
                    break;
                case "checked":
                    if (element is IHtmlInputElement) return ((IHtmlInputElement)element).IsChecked ? "true" : "false";
                    break;
            }
            return element.GetAttribute(name) ?? string.Empty;
        }

        public IElementCollection GetElementsByTagName(string id) => new ElementCollection(browser, element.GetElementsByTagName(id));

        public IElementCollection Children => new ElementCollection(browser, element.Children);

        public string InnerText
        {
            get => element.TextContent;
            // Setting InnerText throws here, where a real element replaces its content with the
            // text.
            set => throw new NotSupportedException();
        }

        /// <summary>Mono's WebBrowser.DocumentText sets it on the document element: the page is replaced.</summary>
        public string OuterHTML
        {
            get => element.OuterHtml;
            set => browser.Open(value);
        }

        public IElement AppendChild(IElement child) => throw new NotSupportedException();
        public void Blur() => throw new NotSupportedException();
        public void Focus() => throw new NotSupportedException();
        public bool HasAttribute(string name) => throw new NotSupportedException();
        public void ScrollIntoView(bool alignWithTop) => throw new NotSupportedException();
        public void SetAttribute(string name, string value) => throw new NotSupportedException();
        public IElementCollection All => throw new NotSupportedException();
        public int ClientHeight => throw new NotSupportedException();
        public int ClientWidth => throw new NotSupportedException();
        public System.IO.Stream ContentStream => throw new NotSupportedException();
        public bool Disabled { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        /// <summary>
        /// InnerHTML cannot be read or set in this stub, unlike a real element, which returns and
        /// replaces its markup.
        /// </summary>
        public string InnerHTML { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int OffsetHeight => throw new NotSupportedException();
        public int OffsetLeft => throw new NotSupportedException();
        public IElement OffsetParent => throw new NotSupportedException();
        public int OffsetTop => throw new NotSupportedException();
        public int OffsetWidth => throw new NotSupportedException();
        public string OuterText { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int ScrollHeight => throw new NotSupportedException();
        public int ScrollLeft { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int ScrollTop { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int ScrollWidth => throw new NotSupportedException();
        public string Style { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int TabIndex { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string TagName => throw new NotSupportedException();
    }

    /// <summary>The elements of a DOM query, taken when asked (Mono copies them at once).</summary>
    internal class ElementCollection : ArrayList, IElementCollection
    {
        public ElementCollection(WebBrowser browser, System.Collections.Generic.IEnumerable<Dom.IElement> elements)
        {
            foreach (Dom.IElement element in elements)
                Add(new Element(browser, element));
        }

        public new IElement this[int index]
        {
            get => (IElement)base[index];
            set => base[index] = value;
        }

        INode INodeList.this[int index]
        {
            get => this[index];
            set => base[index] = value;
        }
    }

    /// <summary>
    /// GetElementById, GetElementsByTagName, Forms, Links, Title and Url all throw in this stub,
    /// where a real document answers them. Only Body, DocumentElement and InvokeScript work, and
    /// LoadStopped is never raised.
    /// </summary>
    internal class Document : Node, IDocument
    {
        private readonly Dom.IDocument document;

        public Document(WebBrowser browser, Dom.IDocument document) : base(browser)
        {
            this.document = document;
        }

        public IElement Body => new Element(browser, document.Body);

        public IElement DocumentElement => new Element(browser, document.DocumentElement);

        public string InvokeScript(string script) => browser.Run(script);

        public IAttribute CreateAttribute(string name) => throw new NotSupportedException();
        public IElement CreateElement(string tagName) => throw new NotSupportedException();
        public IElement GetElement(int x, int y) => throw new NotSupportedException();
        public IElement GetElementById(string id) => throw new NotSupportedException();
        public IElementCollection GetElementsByTagName(string id) => throw new NotSupportedException();
        public void Write(string text) => throw new NotSupportedException();
        public IElement Active => throw new NotSupportedException();
        public string ActiveLinkColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IElementCollection Anchors => throw new NotSupportedException();
        public IElementCollection Applets => throw new NotSupportedException();
        public string BackColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Background { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Charset { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Cookie { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IDocumentType DocType => throw new NotSupportedException();
        public string Domain => throw new NotSupportedException();
        public string ForeColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IElementCollection Forms => throw new NotSupportedException();
        public IElementCollection Images => throw new NotSupportedException();
        public IDOMImplementation Implementation => throw new NotSupportedException();
        public string LinkColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IElementCollection Links => throw new NotSupportedException();
        public IStylesheetList Stylesheets => throw new NotSupportedException();
        public string Title { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Url => throw new NotSupportedException();
        public string VisitedLinkColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IWindow Window => throw new NotSupportedException();

        public event EventHandler LoadStopped;
    }
}
