// Stand-in for the phone: gives Xamarin.Forms its platform, shows the app's pages (platform-enabled,
// Appearing/Disappearing), answers its alerts and reads the screen as text. On a phone the Android
// head and Xamarin.Forms' Android platform (its renderers) do this.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using NordeTro.Dependency;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    /// <summary>An alert the app showed, and the answer the phone gave (true = accept button).</summary>
    public sealed record Alert(string Title, string Message, string Accept, string Cancel, bool Answer);

    public static class Phone
    {
        static readonly object Subscriber = new object();
        static readonly FieldInfo HasAppeared = typeof(Page).GetField("_hasAppeared", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly ConditionalWeakTable<object, object> Hooked = new ConditionalWeakTable<object, object>();
        static bool initialized;
        internal static int progressShows, progressHides;
        internal static volatile bool progressShowing;

        /// <summary>Every alert shown, in order (lock it when reading while the app runs on other threads).</summary>
        public static readonly List<Alert> Alerts = new List<Alert>();
        /// <summary>Answers for the next alerts that have an accept button; when empty they are accepted.</summary>
        public static readonly ConcurrentQueue<bool> NextAnswers = new ConcurrentQueue<bool>();
        /// <summary>Chooses the answer to an alert with an accept button; null = take NextAnswers, else accept.</summary>
        public static Func<AlertArguments, bool> Answer;
        /// <summary>Links the app opened through Device.OpenUri.</summary>
        public static readonly List<Uri> OpenedUris = new List<Uri>();
        public static int ProgressShows => Volatile.Read(ref progressShows);
        public static int ProgressHides => Volatile.Read(ref progressHides);
        /// <summary>Whether the one progress dialog is on screen: a show while it is shows nothing more, a hide hides it.</summary>
        public static bool ProgressShowing => progressShowing;

        /// <summary>Platform, alert answering, the app's dependencies, screen size, push registration. Once per process.</summary>
        public static void Init()
        {
            lock (Subscriber)
            {
                if (initialized) return;
                Device.PlatformServices = new PlatformServices();
                Device.Info = new PhoneDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                DependencyService.Register<IProgressDialog, ProgressDialog>();
                DependencyService.Register<IFilePath, FilePath>();
                MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, OnAlert);
                NordeTro.App.Ancho = 360;
                NordeTro.App.Alto = 640;
                initialized = true;
            }
            FilePath.StorePushRegistration();
        }

        /// <summary>Clears the recorded alerts, links, answers and progress counts.</summary>
        public static void Reset()
        {
            lock (Alerts) Alerts.Clear();
            lock (OpenedUris) OpenedUris.Clear();
            NextAnswers.Clear();
            Answer = null;
            progressShows = progressHides = 0;
            progressShowing = false;
        }

        /// <summary>Makes app the current application and shows its MainPage, and every later one.</summary>
        public static void Start(Application app)
        {
            Init();
            FilePath.StorePushRegistration();
            Application.Current = app;
            if (Hook(app))
            {
                app.PropertyChanging += (s, e) => { if (e.PropertyName == "MainPage") Hide(((Application)s).MainPage); };
                app.PropertyChanged += (s, e) => { if (e.PropertyName == "MainPage") Show(((Application)s).MainPage); };
            }
            Show(app.MainPage);
        }

        /// <summary>Waits (at most maxMs) until the progress dialog is hidden and nothing showed or hid it for 100 ms.</summary>
        public static bool WaitIdle(int maxMs = 5000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(maxMs);
            int stableSince = Environment.TickCount;
            int last = -1;
            while (DateTime.UtcNow < end)
            {
                int calls = ProgressShows + ProgressHides;
                if (ProgressShowing || calls != last) { last = calls; stableSince = Environment.TickCount; }
                else if (Environment.TickCount - stableSince >= 100) return true;
                Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>The page shown: the innermost current page of the MainPage's Detail/NavigationPage.</summary>
        public static Page CurrentPage
        {
            get
            {
                var page = Application.Current?.MainPage;
                while (true)
                {
                    if (page is FlyoutPage flyout) page = flyout.Detail;
                    else if (page is NavigationPage nav) page = nav.CurrentPage;
                    else return page;
                }
            }
        }

        static void OnAlert(Page page, AlertArguments args)
        {
            bool answer = false; // the only button of a one-button alert is its cancel button
            if (args.Accept != null) answer = Answer != null ? Answer(args) : !NextAnswers.TryDequeue(out var next) || next;
            lock (Alerts) Alerts.Add(new Alert(args.Title, args.Message, args.Accept, args.Cancel, answer));
            args.SetResult(answer);
        }

        static bool Hook(object o)
        {
            lock (Hooked)
            {
                if (Hooked.TryGetValue(o, out _)) return false;
                Hooked.Add(o, null);
                return true;
            }
        }

        static bool Appeared(Page page) => (bool)HasAppeared.GetValue(page);

        /// <summary>As a renderer attaching page: platform-enabled (with its child pages), then Appearing.</summary>
        static void Show(Page page)
        {
            if (page == null) return;
            Enable(page);
            page.SendAppearing(); // a NavigationPage passes it on to its CurrentPage itself
            if (page is FlyoutPage flyout)
            {
                flyout.Flyout?.SendAppearing();
                flyout.Detail?.SendAppearing();
            }
        }

        /// <summary>As a renderer detaching page: Disappearing, for a FlyoutPage's pages too.</summary>
        static void Hide(Page page)
        {
            if (page is FlyoutPage flyout)
            {
                flyout.Detail?.SendDisappearing();
                flyout.Flyout?.SendDisappearing();
            }
            page?.SendDisappearing(); // a NavigationPage passes it on to its CurrentPage itself
        }

        static void Enable(Page page)
        {
            if (page == null) return;
            page.IsPlatformEnabled = true;
            if (page is NavigationPage nav)
            {
                if (Hook(nav))
                {
                    nav.Pushed += (s, e) => { if (Appeared(nav)) { Hide(nav.Pages.Reverse().Skip(1).FirstOrDefault()); Show(e.Page); } };
                    nav.Popped += (s, e) => { if (Appeared(nav)) { Hide(e.Page); Show(nav.CurrentPage); } };
                    nav.PoppedToRoot += (s, e) =>
                    {
                        if (!Appeared(nav)) return;
                        foreach (var popped in ((PoppedToRootEventArgs)e).PoppedPages) Hide(popped);
                        Show(nav.CurrentPage);
                    };
                }
                foreach (var child in nav.Pages) Enable(child);
            }
            else if (page is FlyoutPage flyout)
            {
                if (Hook(flyout))
                {
                    flyout.PropertyChanging += (s, e) => { if (e.PropertyName == "Detail" && Appeared(flyout)) Hide(flyout.Detail); };
                    flyout.PropertyChanged += (s, e) => { if (e.PropertyName == "Detail" && Appeared(flyout)) Show(flyout.Detail); };
                }
                Enable(flyout.Flyout);
                Enable(flyout.Detail);
            }
        }

        /// <summary>The screen as text: page type and title, then one line per Label, Entry, Button (list items indented).</summary>
        public static string Describe() => Describe(Application.Current?.MainPage);

        public static string Describe(Element root)
        {
            var sb = new StringBuilder();
            Walk(root, sb, "");
            return sb.ToString();
        }

        static void Walk(Element e, StringBuilder sb, string indent)
        {
            switch (e)
            {
                case null:
                case VisualElement v when !v.IsVisible:
                    return;
                case FlyoutPage flyout:
                    sb.AppendLine($"{indent}{flyout.GetType().Name}: {flyout.Title}");
                    if (flyout.IsPresented) Walk(flyout.Flyout, sb, indent);
                    Walk(flyout.Detail, sb, indent);
                    return;
                case NavigationPage nav:
                    Walk(nav.CurrentPage, sb, indent);
                    return;
                case Page page:
                    sb.AppendLine($"{indent}{page.GetType().Name}: {page.Title}");
                    break;
                case Label label:
                    Line(sb, indent, "Label", label.Text ?? label.FormattedText?.ToString());
                    return;
                case Entry entry:
                    Line(sb, indent, "Entry", string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text);
                    return;
                case Button button:
                    Line(sb, indent, "Button", button.Text);
                    return;
                case ListView list:
                    foreach (var item in Items(list.ItemsSource, list.IsGroupingEnabled))
                    {
                        var cell = Template(list.ItemTemplate, item, list)?.CreateContent() as Cell;
                        if (cell == null) { Line(sb, indent + "  ", "Item", item?.ToString()); continue; }
                        cell.Parent = list;
                        cell.BindingContext = item;
                        if (cell is ViewCell viewCell) Walk(viewCell.View, sb, indent + "  ");
                        else if (cell is TextCell textCell) { Line(sb, indent + "  ", "Label", textCell.Text); Line(sb, indent + "  ", "Label", textCell.Detail); }
                        cell.Parent = null;
                    }
                    return;
                case ItemsView items:
                    foreach (var item in Items(items.ItemsSource, false))
                    {
                        if (!(Template(items.ItemTemplate, item, items)?.CreateContent() is View view)) { Line(sb, indent + "  ", "Item", item?.ToString()); continue; }
                        view.Parent = items;
                        view.BindingContext = item;
                        Walk(view, sb, indent + "  ");
                        view.Parent = null;
                    }
                    return;
            }
            foreach (var child in e.LogicalChildren.ToList()) Walk(child, sb, indent);
        }

        static void Line(StringBuilder sb, string indent, string kind, string text)
        {
            if (!string.IsNullOrEmpty(text)) sb.AppendLine($"{indent}{kind}: {text}");
        }

        static DataTemplate Template(DataTemplate template, object item, BindableObject container) =>
            template is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : template;

        static List<object> Items(IEnumerable source, bool grouped)
        {
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            return grouped ? items.SelectMany(g => g is IEnumerable inner ? inner.Cast<object>() : new[] { g }).ToList() : items;
        }
    }
}
