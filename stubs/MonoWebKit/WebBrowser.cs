// Stand-in for the HTML engine Mono's WebBrowser lacks here: the engine Mono's System.Windows.Forms.WebBrowser
// loads from the assembly mono-webkit when MONO_BROWSER_ENGINE=webkit. Pages are parsed by AngleSharp, their
// scripts run in Jint (AngleSharp.Js), and the page is drawn as plain WinForms controls inside the browser control.
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AngleSharp;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

#pragma warning disable 67

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser
    {
        private const string Blank = "about:blank";

        private readonly PageScripting scripting = new PageScripting();
        private readonly IBrowsingContext context;
        private AngleSharp.Dom.IDocument page;
        private Control host;
        private PageView view;

        public WebBrowser()
        {
            context = BrowsingContext.New(Configuration.Default.With(scripting));
        }

        public IDocument Document => new Document(this, page);

        /// <summary>Takes the browser control's window and shows an empty page in it.</summary>
        public bool Load(IntPtr handle, int width, int height)
        {
            host = Control.FromHandle(handle);
            view = new PageView(this);
            host.Controls.Add(view);
            Open("<html><head></head><body></body></html>");
            return true;
        }

        /// <summary>Replaces the page by the given HTML: parses it, runs its scripts, draws it and reports the load.</summary>
        internal void Open(string html)
        {
            LoadStarted?.Invoke(this, new LoadStartedEventArgs(Blank, string.Empty));
            // Off the window's thread, so the parser's awaits never wait for this thread.
            page = Task.Run(() => context.OpenAsync(request => request.Content(html))).Result;
            LoadCommited?.Invoke(this, new LoadCommitedEventArgs(Blank));
            view.Draw(page);
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(Blank));
        }

        /// <summary>Runs a script in the page and redraws it; the result as text, null when the script fails.</summary>
        internal string Run(string script)
        {
            string result = null;
            try
            {
                result = scripting.Run(page, script);
            }
            catch (Jint.Runtime.JavaScriptException ex)
            {
                Console.Error.WriteLine("mono-webkit: script error: " + ex.Message);
            }
            view.Draw(page);
            return result;
        }

        /// <summary>Runs the element's inline handler (or handler property) for an event, as the browser does on user input.</summary>
        internal void Fire(AngleSharp.Dom.IElement element, string type)
        {
            int index = Array.IndexOf(System.Linq.Enumerable.ToArray(page.GetElementsByTagName("*")), element);
            Run("(function (el) { var ev = { type: '" + type + "', target: el, srcElement: el };"
                + " var code = el.getAttribute('on" + type + "');"
                + " if (code) new Function('event', code).call(el, ev); else if (el.on" + type + ") el.on" + type + "(ev);"
                + " })(document.getElementsByTagName('*')[" + index + "]);");
        }

        /// <summary>Mono's WebBrowser reloads on every Enabled change (a modal dialog over its form): the page is kept, drawn again and reported loaded.</summary>
        internal void Reload()
        {
            view.Draw(page);
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(Blank));
        }

        public void ExecuteScript(string script)
        {
            Run(script);
        }

        // The page view is docked in the browser control and follows its size and visibility.
        public void Resize(int width, int height)
        {
        }

        public void Activate()
        {
        }

        public void Deactivate()
        {
        }

        public void FocusOut()
        {
        }

        public void Shutdown()
        {
            context.Dispose();
        }

        public void FocusIn(FocusOption focus) => throw new NotSupportedException();
        public void Render(byte[] data) => throw new NotSupportedException();
        public void Render(string html) => throw new NotSupportedException();
        public void Render(string html, string uri, string contentType) => throw new NotSupportedException();
        public bool Initialized => throw new NotSupportedException();
        public INavigation Navigation => new PageNavigation(this);
        public bool Offline { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IWindow Window => throw new NotSupportedException();

        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event EventHandler Focus;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;
        public event LoadStartedEventHandler LoadStarted;
        public event NodeEventHandler MouseClick;
        public event NodeEventHandler MouseDoubleClick;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseUp;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event ProgressChangedEventHandler ProgressChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;
    }

    internal class PageNavigation : INavigation
    {
        private readonly WebBrowser browser;

        public PageNavigation(WebBrowser browser)
        {
            this.browser = browser;
        }

        public void Reload() => browser.Reload();
        public void Reload(ReloadOption option) => browser.Reload();

        public bool CanGoBack => throw new NotSupportedException();
        public bool CanGoForward => throw new NotSupportedException();
        public int HistoryCount => throw new NotSupportedException();
        public bool Back() => throw new NotSupportedException();
        public bool Forward() => throw new NotSupportedException();
        public void Home() => throw new NotSupportedException();
        public void Stop() => throw new NotSupportedException();
        public void Go(int index) => throw new NotSupportedException();
        public void Go(int index, bool relative) => throw new NotSupportedException();
        public void Go(string url) => throw new NotSupportedException();
        public void Go(string url, Mono.WebBrowser.DOM.LoadFlags flags) => throw new NotSupportedException();
    }
}
