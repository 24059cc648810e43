using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NordeTro;
using NordeTro.Controls;
using NordeTro.DbLocal;
using NordeTro.Models;
using NordeTroApi;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NordeTro.Tests
{
    /// <summary>
    /// Each test gets a fresh web service stand-in and an empty device, starts the app as the
    /// phone stand-in does, and acts on its screen as a member would.
    /// </summary>
    public abstract class AppTest : IAsyncLifetime
    {
        protected const string Dni = "30111222";
        protected ApiServer Api;
        protected Store Store => Api.Store;

        public Task InitializeAsync()
        {
            // Continuations of the app's async void loads run on the thread pool, as off a UI thread.
            SynchronizationContext.SetSynchronizationContext(null);
            Api = ApiServer.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("NORDETRO_API", Api.BaseUrl);
            Environment.SetEnvironmentVariable("NORDETRO_DATA", Directory.CreateTempSubdirectory("nordetro").FullName);
            Phone.Init();
            Phone.Reset();
            return Task.CompletedTask;
        }

        public async Task DisposeAsync()
        {
            Phone.WaitIdle();
            await Api.DisposeAsync();
        }

        protected static App StartApp()
        {
            var app = new App();
            Phone.Start(app);
            Phone.WaitIdle();
            return app;
        }

        /// <summary>Logs in through the login page and picks the account of the given club.</summary>
        protected static void LogIn(string dni = Dni, string client = "1001", bool remember = true)
        {
            StartApp();
            Type(Placeholder("Número de Documento"), dni);
            Find<Switch>().IsToggled = remember;
            Press("Ingresar");
            Tap<UsuarioModel>(u => u.Client == client);
            Assert.IsType<Views.Principal.MasterPage>(Application.Current.MainPage);
        }

        /// <summary>Opens a side-menu entry as a member would.</summary>
        protected static void Menu(string title)
        {
            var master = (MasterDetailPage)Application.Current.MainPage;
            master.IsPresented = true;
            Tap<MenuLateral>(m => m.TitleMenu == title, master.Master);
        }

        protected static Page Screen => Phone.CurrentPage;

        /// <summary>Goes back a page, as the back button does.</summary>
        protected static void Back()
        {
            Screen.Navigation.PopAsync();
            Phone.WaitIdle();
        }

        protected static string Text => Phone.Describe();

        protected static IEnumerable<Element> Tree(Element root)
        {
            yield return root;
            foreach (var child in root.LogicalChildren.ToList())
                foreach (var e in Tree(child))
                    yield return e;
        }

        protected static T Find<T>(Func<T, bool> match = null, Element root = null) where T : Element =>
            Tree(root ?? Screen).OfType<T>().First(e => match == null || match(e));

        protected static Entry Placeholder(string placeholder) => Find<Entry>(e => e.Placeholder == placeholder);

        protected static void Type(InputView view, string text) => view.Text = text;

        /// <summary>Presses the visible button with this text; a disabled one does nothing.</summary>
        protected static void Press(string text, Element root = null)
        {
            Find<Button>(b => b.Text == text && b.IsVisible, root).SendClicked();
            Phone.WaitIdle();
        }

        protected static List<T> Items<T>(Element root = null) =>
            (Find<CustomListView>(null, root).ItemsSource ?? new T[0]).Cast<T>().ToList();

        /// <summary>Taps the first list item that matches, as the list view reports a tapped row.</summary>
        protected static void Tap<T>(Func<T, bool> match, Element root = null)
        {
            var list = Find<CustomListView>(null, root);
            var items = list.ItemsSource.Cast<object>().ToList();
            int index = items.FindIndex(i => i is T item && match(item));
            Assert.True(index >= 0, $"no {typeof(T).Name} to tap among {items.Count}");
            list.NotifyRowTapped(index, list.TemplatedItems[index]);
            Phone.WaitIdle();
        }

        /// <summary>Waits, a bounded time, for what an async load shows.</summary>
        protected static void Until(Func<bool> condition, string what)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        protected static List<Alert> Alerts
        {
            get { lock (Phone.Alerts) return Phone.Alerts.ToList(); }
        }

        protected static UsuarioModel StoredMember => new DbContext().GetUsuario();
    }
}
