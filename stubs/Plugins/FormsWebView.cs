// Stand-in for Xam.Plugin.WebView's FormsWebView (not the real plug-in; a browser is not rebuilt). Placeholder: the SC consult fills it.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public class FormsWebView : View
    {
        public event EventHandler<string> OnNavigationCompleted;

        public string Source { get; set; }

        public void AddLocalCallback(string functionName, Action<string> action)
        {
        }

        public Task<string> InjectJavascriptAsync(string js) => Task.FromResult<string>(null);
    }
}
