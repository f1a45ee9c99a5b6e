// Stand-in for the HTML engine Mono's WebBrowser lacks here: runs the page's scripts in Jint over
// AngleSharp's DOM (AngleSharp.Js), giving elements the inline `style` object that AngleSharp.Js lacks.
using System.Threading;
using System.Threading.Tasks;
using AngleSharp.Dom;
using AngleSharp.Io;
using AngleSharp.Scripting;

namespace Mono.WebKit
{
    internal class PageScripting : JsScriptingService, IScriptingService
    {
        // element.style: reads and writes the declarations of the element's style attribute.
        private const string Prelude = @"(function (g) {
    function cssName(p) { return p.replace(/[A-Z]/g, function (c) { return '-' + c.toLowerCase(); }); }
    function read(el) {
        var r = {};
        (el.getAttribute('style') || '').split(';').forEach(function (d) {
            var i = d.indexOf(':');
            if (i > 0) r[d.substring(0, i).trim().toLowerCase()] = d.substring(i + 1).trim();
        });
        return r;
    }
    function style(el) {
        return new Proxy({}, {
            get: function (t, p) { return typeof p === 'string' ? read(el)[cssName(p)] || '' : undefined; },
            set: function (t, p, v) {
                var r = read(el), s = [];
                r[cssName(p)] = v == null ? '' : String(v);
                for (var k in r) if (r[k] !== '') s.push(k + ': ' + r[k]);
                el.setAttribute('style', s.join('; '));
                return true;
            }
        });
    }
    Object.getOwnPropertyNames(g).forEach(function (n) {
        if (/^HTML\w*Element$/.test(n) && g[n].prototype)
            Object.defineProperty(g[n].prototype, 'style', { configurable: true, get: function () { return style(this); } });
    });
})(this);";

        private IDocument prepared;

        Task IScriptingService.EvaluateScriptAsync(IResponse response, ScriptOptions options, CancellationToken cancel)
        {
            Prepare(options.Document);
            return EvaluateScriptAsync(response, options, cancel);
        }

        /// <summary>Runs source in the document's engine and gives its result as JavaScript's text of it.</summary>
        public string Run(IDocument document, string source)
        {
            Prepare(document);
            object result = EvaluateScript(document, source, "text/javascript", null);
            if (result is bool)
                return (bool)result ? "true" : "false";
            return result == null ? null : System.Convert.ToString(result, System.Globalization.CultureInfo.InvariantCulture);
        }

        private void Prepare(IDocument document)
        {
            if (prepared == document) return;
            prepared = document;
            EvaluateScript(document, Prelude, "text/javascript", null);
        }
    }
}
