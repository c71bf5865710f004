// Stand-in for Xamarin.Forms (not the real library): the console host that plays the phone. It runs the app on its own
// main-thread loop, prints the current screen as text after every change, and takes commands (tap, type, toggle, pick,
// back, menu, alert) one per line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Console
{
    public class ConsolePlatform
    {
        internal static ConsolePlatform Current { get; private set; }

        sealed class Alert { public string Title, Message, Accept, Cancel; public TaskCompletionSource<bool> Answer; }
        sealed class Control { public object Element; public ItemsView List; public object Item; public int Index; public List<string> Texts = new List<string>(); }

        sealed class LoopContext : SynchronizationContext
        {
            readonly ConsolePlatform p;
            public LoopContext(ConsolePlatform p) { this.p = p; }
            public override void Post(SendOrPostCallback d, object state) => p.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (p.IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    p.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }
            public override void OperationStarted() { lock (p.gate) p.operations++; }
            public override void OperationCompleted() { lock (p.gate) { p.operations--; p.activity++; Monitor.PulseAll(p.gate); } }
            public override SynchronizationContext CreateCopy() => this;
        }

        readonly object gate = new object(), outLock = new object();
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<Alert> alerts = new List<Alert>();
        readonly TextWriter output;
        Thread thread;
        int operations;
        long activity;
        bool running, dirty, stopped, forcePrint, working;
        StringBuilder capture;
        string lastPrinted;
        Page shownPage;
        Dictionary<int, Control> controls = new Dictionary<int, Control>();
        static int imageCount;

        ConsolePlatform(TextWriter output) { this.output = output; }

        /// <summary>Text of the current screen (last render).</summary>
        public string Screen { get; private set; } = "";

        /// <summary>Title and message of the last alert shown, null if none.</summary>
        public string LastAlert { get; private set; }

        internal bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>Initialises Forms, creates the app on the main loop, calls OnStart, renders and waits until idle.</summary>
        public static ConsolePlatform Start(Func<Application> createApp, TextWriter output)
        {
            Current?.Stop();
            // The phone's locale: a Brazilian phone formats money and dates as pt-BR.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = new System.Globalization.CultureInfo("pt-BR");
            var p = new ConsolePlatform(output);
            Current = p;
            p.thread = new Thread(p.Loop) { IsBackground = true, Name = "Forms main thread" };
            p.thread.Start();
            Exception error = null;
            p.Post(() =>
            {
                p.forcePrint = true;
                try { Application.Current = null; createApp().SendStart(); }
                catch (Exception e) { error = e; }
            });
            if (!p.WaitIdle(TimeSpan.FromSeconds(60))) p.Print("(timeout: the app is still busy)");
            if (error != null) { p.Stop(); throw new InvalidOperationException("The app failed to start: " + error.Message, error); }
            return p;
        }

        /// <summary>Runs one command on the main loop, waits until the app is idle, returns everything printed meanwhile.</summary>
        public string Run(string command)
        {
            lock (outLock) capture = new StringBuilder();
            Post(() => { forcePrint = true; Execute(command.Trim()); });
            var idle = WaitIdle(TimeSpan.FromSeconds(60));
            if (!idle) Print("(timeout: the app is still busy)");
            lock (outLock) { var s = capture.ToString(); capture = null; return s; }
        }

        /// <summary>Reads commands, one per line, until the end of input.</summary>
        public void RunLoop(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                lock (outLock) { output.WriteLine("> " + line); output.Flush(); }
                Run(line);
            }
        }

        void Stop()
        {
            lock (gate) { stopped = true; Monitor.PulseAll(gate); }
            if (Current == this) Current = null;
        }

        internal void Post(Action action)
        {
            lock (gate) { queue.Enqueue(action); activity++; Monitor.PulseAll(gate); }
        }

        internal void MarkDirty()
        {
            lock (gate) { dirty = true; activity++; Monitor.PulseAll(gate); }
        }

        // A running activity indicator on screen means the app is still at work, as the phone shows it.
        bool Idle => queue.Count == 0 && !running && !dirty && (operations == 0 || alerts.Count > 0) && (!working || alerts.Count > 0);

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LoopContext(this));
            while (true)
            {
                Action action = null;
                lock (gate)
                {
                    while (true)
                    {
                        if (stopped) return;
                        if (queue.Count > 0) { action = queue.Dequeue(); break; }
                        if (dirty && (operations == 0 || alerts.Count > 0))
                        {
                            // render once the burst of changes is over
                            var seen = activity;
                            Monitor.Wait(gate, 100);
                            if (activity == seen && queue.Count == 0) { dirty = false; break; }
                            continue;
                        }
                        Monitor.Wait(gate);
                    }
                    running = true;
                }
                try
                {
                    if (action != null) { action(); UpdateAppearing(); }
                    else Render();
                }
                catch (Exception e) { Print("Unhandled exception: " + e); }
                lock (gate)
                {
                    running = false;
                    if (action != null) dirty = true;
                    activity++;
                    Monitor.PulseAll(gate);
                }
            }
        }

        /// <summary>Waits until idle (nothing queued, nothing running, no async work but an open alert) and quiet for a moment.</summary>
        bool WaitIdle(TimeSpan timeout)
        {
            var clock = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            lock (gate)
            {
                long seen = -1;
                while (clock.Elapsed < timeout)
                {
                    if (!Idle || activity != seen) { seen = activity; quiet.Restart(); }
                    else if (quiet.ElapsedMilliseconds >= 300) return true;
                    Monitor.Wait(gate, 50);
                }
                return false;
            }
        }

        void Print(string text)
        {
            lock (outLock)
            {
                output.WriteLine(text);
                output.Flush();
                capture?.AppendLine(text);
            }
        }

        static Page Leaf(Page p) => p is MasterDetailPage m ? Leaf(m.Detail) : p is NavigationPage n ? Leaf(n.CurrentPage) : p;

        // Until the page on top no longer changes: a page pushed from another page's OnAppearing appears in the same turn.
        void UpdateAppearing()
        {
            for (var leaf = Leaf(Application.Current?.MainPage); leaf != shownPage; leaf = Leaf(Application.Current?.MainPage))
            {
                var old = shownPage;
                shownPage = leaf;
                old?.SendDisappearing();
                leaf?.SendAppearing();
            }
        }

        /// <summary>
        /// Unlike the native dialog that Xamarin.Forms shows for an alert, this one is only queued:
        /// it appears as text at the end of the next render and stays open until the "alert"
        /// command answers it, and all other commands are refused meanwhile.
        /// </summary>
        internal Task<bool> ShowAlert(string title, string message, string accept, string cancel)
        {
            var alert = new Alert { Title = title, Message = message, Accept = accept, Cancel = cancel,
                Answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously) };
            lock (gate) { alerts.Add(alert); LastAlert = title + "\n" + message; dirty = true; activity++; Monitor.PulseAll(gate); }
            return alert.Answer.Task;
        }

        // ---------------------------------------------------------------- rendering

        void Render()
        {
            controls = new Dictionary<int, Control>();
            working = false;
            var sb = new StringBuilder();
            var main = Application.Current?.MainPage;
            var master = main as MasterDetailPage;
            var page = master != null && master.IsPresented ? master.Master : Leaf(main);
            if (page != null)
            {
                sb.AppendLine($"==== {page.Title ?? page.GetType().Name} ====" + (master != null && master.IsPresented ? " (menu)" : ""));
                var items = page.ToolbarItems.Select(t => Number(new Control { Element = t }, t.Text) + t.Text).ToList();
                if (items.Count > 0) sb.AppendLine("Toolbar: " + string.Join("  ", items));
                if (page is ContentPage cp) RenderView(cp.Content, "", sb, null);
            }
            Alert alert;
            lock (gate) alert = alerts.FirstOrDefault();
            if (alert != null)
            {
                sb.AppendLine($"*** ALERT: {alert.Title} ***");
                if (!string.IsNullOrEmpty(alert.Message)) sb.AppendLine(alert.Message.TrimEnd());
                sb.AppendLine("Buttons: " + string.Join("  ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => $"[{b}]")) + "   (answer: alert BUTTON)");
            }
            Screen = sb.ToString().TrimEnd('\n', '\r');
            if (forcePrint || Screen != lastPrinted) Print(Screen);
            forcePrint = false;
            lastPrinted = Screen;
        }

        string Number(Control c, params string[] texts)
        {
            var n = controls.Count + 1;
            c.Texts.AddRange(texts.Where(t => !string.IsNullOrEmpty(t)));
            controls[n] = c;
            return $"[{n}] ";
        }

        static bool Tappable(View v) => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        /// <summary>Renders a view's visible subtree; inside a list item (texts != null) plain labels go to the item's line.</summary>
        void RenderView(View v, string indent, StringBuilder sb, List<string> texts)
        {
            if (v == null || !v.IsVisible) return;
            string Line(string s) { sb.Append(indent).AppendLine(s); return s; }
            string Disabled() => Enabled(v) ? "" : " (disabled)";
            switch (v)
            {
                case Label l:
                    if (string.IsNullOrEmpty(l.Text)) break;
                    var text = l.Text + (l.TextColor == Color.Red ? " (red)" : "");
                    if (Tappable(l)) Line(Number(new Control { Element = l }, l.Text) + text);
                    else if (texts != null) texts.Add(text);
                    else Line(text);
                    break;
                case InputView input:
                    var kind = input is Editor ? "Editor" : "Entry";
                    Line($"{Number(new Control { Element = input }, input.Placeholder, input.Text)}{kind}" +
                         (input.Placeholder != null ? $" ({input.Placeholder})" : "") + $": \"{input.Text}\"" + Disabled());
                    break;
                case Button b:
                    Line($"{Number(new Control { Element = b }, b.Text)}[ {b.Text} ]" + Disabled());
                    break;
                case Switch s:
                    Line($"{Number(new Control { Element = s })}Switch: {(s.IsToggled ? "on" : "off")}" + Disabled());
                    break;
                case Picker p:
                    var options = p.ItemsSource?.Cast<object>().Select(o => o?.ToString()) ?? Enumerable.Empty<string>();
                    Line($"{Number(new Control { Element = p }, p.Title)}Picker{(p.Title != null ? " " + p.Title : "")}: " +
                         $"{p.SelectedItem?.ToString() ?? "(none)"}   options: {string.Join(" | ", options)}" + Disabled());
                    break;
                case Image img:
                    var path = ImagePath(img.Source);
                    Line((Tappable(img) ? Number(new Control { Element = img }, Path.GetFileName(path)) : "") + "Image: " + path);
                    break;
                case ActivityIndicator a:
                    if (a.IsRunning) { working = true; Line("(working...)"); }
                    break;
                case BoxView _:
                    break;
                case ItemsView list:
                    if (list is ListView lv && lv.Header is View header) RenderView(header, indent, sb, null);
                    var rows = list.Items;
                    var selectable = list is ListView || (list is CollectionView c && c.SelectionMode != SelectionMode.None);
                    for (int i = 0; i < rows.Count; i++)
                    {
                        var sub = new StringBuilder();
                        var itemTexts = new List<string>();
                        var row = new Control { Element = list, List = list, Item = rows[i].item, Index = i };
                        var number = selectable ? Number(row) : "";
                        RenderView(rows[i].view, indent + "    ", sub, itemTexts);
                        var joined = string.Join(" | ", itemTexts);
                        row.Texts.AddRange(itemTexts.Append(joined));
                        if (number.Length > 0 || joined.Length > 0) Line(number + joined);
                        sb.Append(sub);
                    }
                    if (rows.Count == 0 && list is CollectionView cv)
                    {
                        if (cv.EmptyView is View ev) RenderView(ev, indent, sb, null);
                        else if (cv.EmptyView != null) Line(cv.EmptyView.ToString());
                    }
                    break;
                case ContentView cv2:
                    RenderView(cv2.Content, indent, sb, texts);
                    break;
                case Layout<View> layout:
                    foreach (var child in layout.Children.ToList()) RenderView(child, indent, sb, texts);
                    break;
                default:
                    var source = v.GetType().GetProperty("Source")?.GetValue(v);
                    Line($"<{v.GetType().Name}{(source != null ? ": " + source : "")}>");
                    break;
            }
        }

        static bool Enabled(Element e)
        {
            for (; e != null && !(e is ItemsView); e = e.Parent) if (e is VisualElement ve && !ve.IsEnabled) return false;
            return true;
        }

        static string ImagePath(ImageSource source)
        {
            if (source is StreamImageSource s)
            {
                if (s.SavedPath == null)
                {
                    var path = Path.Combine(Path.GetTempPath(), $"checkplaca-image-{Process.GetCurrentProcess().Id}-{Interlocked.Increment(ref imageCount)}.png");
                    using (var stream = s.Stream()) using (var file = File.Create(path)) stream.CopyTo(file);
                    s.SavedPath = path;
                }
                return s.SavedPath;
            }
            return source?.ToString() ?? "(none)";
        }

        // ---------------------------------------------------------------- commands

        void Execute(string command)
        {
            var sp = command.IndexOf(' ');
            var verb = (sp < 0 ? command : command.Substring(0, sp)).ToLowerInvariant();
            var rest = sp < 0 ? "" : command.Substring(sp + 1).Trim();
            Alert alert;
            lock (gate) alert = alerts.FirstOrDefault();
            if (alert != null && verb != "alert") { Print("error: an alert is open; answer it with: alert BUTTON"); return; }
            switch (verb)
            {
                case "alert":
                    if (alert == null) { Print("error: no alert is open"); return; }
                    var answer = rest.Length == 0 ? alert.Cancel ?? alert.Accept : rest;
                    bool accept = alert.Accept != null && string.Equals(answer, alert.Accept, StringComparison.OrdinalIgnoreCase);
                    if (!accept && !string.Equals(answer, alert.Cancel, StringComparison.OrdinalIgnoreCase)) { Print($"error: the alert has no button {rest}"); return; }
                    lock (gate) alerts.Remove(alert);
                    alert.Answer.SetResult(accept);
                    break;
                case "menu":
                    if (Application.Current?.MainPage is MasterDetailPage m) m.IsPresented = true;
                    else Print("error: this app has no menu");
                    break;
                case "back":
                    Back();
                    break;
                case "tap":
                    if (Find(rest, out var c, out _)) Tap(c);
                    break;
                case "toggle":
                    if (Find(rest, out c, out _))
                    {
                        if (c.Element is Switch s && Enabled(s)) s.IsToggled = !s.IsToggled;
                        else Print("error: not an enabled switch");
                    }
                    break;
                case "type":
                    if (FindWithValue(rest, out c, out var value))
                    {
                        if (c.Element is InputView input && Enabled(input)) input.Text = value;
                        else Print("error: not an enabled entry or editor");
                    }
                    break;
                case "pick":
                    if (FindWithValue(rest, out c, out value))
                    {
                        if (!(c.Element is Picker p) || !Enabled(p)) { Print("error: not an enabled picker"); break; }
                        var items = p.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                        var item = items.FirstOrDefault(o => string.Equals(o?.ToString(), value, StringComparison.OrdinalIgnoreCase))
                                   ?? items.FirstOrDefault(o => o?.ToString().IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                        if (item == null) Print($"error: no option {value}");
                        else p.SelectedItem = item;
                    }
                    break;
                default:
                    Print($"error: unknown command '{verb}' (commands: tap N, type N text, toggle N, pick N value, back, menu, alert BUTTON)");
                    break;
            }
        }

        void Back()
        {
            var main = Application.Current?.MainPage;
            if (main is MasterDetailPage m && m.IsPresented) { m.IsPresented = false; return; }
            var nav = main is MasterDetailPage md ? md.Detail as NavigationPage : main as NavigationPage;
            var page = Leaf(main);
            if (page != null && page.SendBackButtonPressed()) return;
            if (nav != null && nav.NavigationStack.Count > 1) nav.PopAsync();
            else Print("(back on the first page: the app would close)");
        }

        void Tap(Control c)
        {
            switch (c.Element)
            {
                case ToolbarItem t: t.Activate(); break;
                case ItemsView list: list.Select(c.Item, c.Index); break;
                case Button b:
                    if (Enabled(b)) b.SendClicked(); else Print("error: the button is disabled");
                    break;
                case Switch s: if (Enabled(s)) s.IsToggled = !s.IsToggled; break;
                case View v when Tappable(v):
                    foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(v);
                    break;
                default: Print("(nothing happens: use type/pick for this control)"); break;
            }
        }

        /// <summary>A control by its number, or by its visible text (first match on screen: exact, then containing).</summary>
        bool Find(string key, out Control control, out bool exact)
        {
            control = null; exact = false;
            if (int.TryParse(key, out var n)) exact = controls.TryGetValue(n, out control);
            else if (key.Length > 0)
            {
                var ordered = controls.OrderBy(x => x.Key).Select(x => x.Value).ToList();
                control = ordered.FirstOrDefault(x => x.Texts.Any(t => string.Equals(t, key, StringComparison.OrdinalIgnoreCase)));
                exact = control != null;
                control = control ?? ordered.FirstOrDefault(x => x.Texts.Any(t => (" " + t).IndexOf(" " + key, StringComparison.OrdinalIgnoreCase) >= 0))
                                  ?? ordered.FirstOrDefault(x => x.Texts.Any(t => t.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0));
            }
            if (control == null) Print($"error: no control '{key}' on screen");
            return control != null;
        }

        /// <summary>"N value" or "control text value": the longest leading words that name a control exactly.</summary>
        bool FindWithValue(string rest, out Control control, out string value)
        {
            var words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            control = null; value = "";
            for (int i = words.Length; i >= 1; i--)
            {
                var key = string.Join(" ", words.Take(i)).Trim('"');
                var found = int.TryParse(key, out _) ? controls.TryGetValue(int.Parse(key), out control)
                    : (control = controls.OrderBy(x => x.Key).Select(x => x.Value)
                        .FirstOrDefault(x => x.Texts.Any(t => string.Equals(t, key, StringComparison.OrdinalIgnoreCase)))) != null;
                if (found) { value = string.Join(" ", words.Skip(i)).Trim('"'); return true; }
            }
            Print($"error: no control '{(words.Length > 0 ? words[0] : "")}' on screen");
            return false;
        }
    }
}
