/*
 * Covers the member's screens other than booking: home benefits and credential, profile,
 * contracts, the contact form, notification registration, on-demand videos, training plans and
 * WOD. It also checks how pages report a failed load. Each test logs in through the base class and
 * opens a side-menu entry. It then compares the rendered text or view model with the Store's seed
 * data, or checks what the app sent to the Store. Two tests change the Store or the service
 * address mid-test to reach the error paths, calling Phone.Reset before each page whose alert is
 * awaited, since the same message is awaited more than once.
 */
using System.Linq;
using NordeTro.Models;
using NordeTro.ViewModels.MasterPrincipal.OnDemand;
using NordeTro.Views.Principal.MisBeneficios;
using NordeTro.Views.Principal.MisPlanes;
using NordeTro.Views.Principal.OnDemand;
using Xamarin.Forms;
using PhoneHost;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace NordeTro.Tests
{
    public class MemberTests : AppTest
    {
        [Fact]
        public void TheHomeListsTheBranchBenefitsAndOpensTheCredential()
        {
            LogIn();
            // Branch 11 has three benefits; each must arrive with its image decoded.
            Until(() => Items<HomeModel>().Count == 3, "the benefits of branch 11");
            var list = Find<Controls.CustomListView>();
            // The current list is kept so a reload can be seen as a new ItemsSource holding the
            // same three benefits.
            var before = list.ItemsSource;
            Assert.All(Items<HomeModel>(), b => Assert.NotNull(b.ImagenConvert));
            Tap<HomeModel>(b => b.Url != "");
            Until(() => list.ItemsSource != before && Items<HomeModel>().Count == 3, "the reload");

            ((IMenuItemController)Screen.ToolbarItems.Single()).Activate();
            Assert.IsType<CredencialPage>(Screen);
            // The credential's data and its club colour arrive asynchronously, so the test waits
            // for both.
            Until(() => Text.Contains("Label: Lucía Fernández") && Screen.BackgroundColor != Color.Default, "the credential");
            Assert.Contains("Label: " + Dni, Text);
            Assert.Contains("Label: 31/12/2027", Text);
            Assert.Equal(Color.FromHex("#C81E28"), Screen.BackgroundColor);
            Assert.NotNull(Find<Image>(i => i.Source != null));
        }

        [Fact]
        public void TheProfileShowsTheMemberData()
        {
            LogIn();
            Menu("Mi Perfil");
            Until(() => Text.Contains("Label: Lucía Fernández"), "the profile");
            // Each value is a seed field of member 5001, rendered as its own label.
            foreach (var value in new[] { "5001", "lucia.fernandez@correo.com.ar", "0362-4421100", "362-154112233", "Calle Güemes 455, Resistencia", "14/03/1983", "Socio Pleno", "1850" })
                Assert.Contains("Label: " + value, Text);
        }

        [Fact]
        public void ContractsShowTheContractAndItsCodeOrThatThereIsNone()
        {
            LogIn();
            Menu("Mis Contratos");
            // The barcode view's value is the contract code; it is set only after the contract
            // loads.
            Until(() => Find<ZXingBarcodeImageView>().BarcodeValue == "24153", "the contract's code");
            foreach (var value in new[] { "Pase libre: musculación y clases", "01/01/2026 al 31/12/2027", "96", "41", "Funcional" })
                Assert.Contains("Label: " + value, Text);
            Assert.DoesNotContain("SIN ACTIVIDADES VIGENTES", Text);

            // Logging out and in as another member, one with no current contract, shows the
            // empty-state label instead of the plan.
            Menu("Salir");
            LogIn("28999888");
            Menu("Mis Contratos");
            Until(() => Text.Contains("Label: SIN ACTIVIDADES VIGENTES"), "no current activities");
            Assert.DoesNotContain("PLAN CONTRATADO", Text);
        }

        [Fact]
        public void AContactMessageGoesToTheChosenArea()
        {
            LogIn();
            Menu("Contacto");
            var picker = Find<Picker>();
            // The areas load asynchronously; four are seeded.
            Until(() => picker.ItemsSource?.Count == 4, "the areas");
            // Index 1 is sent as Sector "2", as the stored message shows.
            picker.SelectedIndex = 1;
            Press("Enviar");
            // An empty comment is refused on the phone with a label, and nothing reaches the
            // Store.
            Assert.Contains("Label: Debe ingresar un comentario por el cual se comunica", Text);
            lock (Store.Lock) Assert.Empty(Store.ContactMessages);

            // The ampersand checks that the comment reaches the service unaltered.
            Type(Find<Editor>(), "La ducha 3 pierde agua & no cierra");
            Press("Enviar");
            Until(() => Alerts.Count == 1, "the answer");
            lock (Store.Lock)
            {
                var message = Store.ContactMessages.Single();
                Assert.Equal(("5001", "2", "La ducha 3 pierde agua & no cierra"), (message.Socio, message.Sector, message.Comentarios));
            }
        }

        [Fact]
        public void TheNotificationsSwitchRegistersAndClearsThePhone()
        {
            LogIn();
            // The token and PlayerID are stored locally at login and are expected back when
            // notifications are switched on again.
            var token = new DbLocal.DbContext().GetToken();
            NordeTroApi.Registration Registration() { lock (Store.Lock) return Store.Registrations.SingleOrDefault(r => r.Socio == "5001"); }
            Until(() => Registration() != null, "the registration at login");

            Menu("Configuración");
            var toggle = Find<Switch>();
            // The switch shows the registration only after the page loads it.
            Until(() => toggle.IsToggled, "the switch on");
            toggle.IsToggled = false;
            // Switching off keeps the member's registration but sets its Token and Player to empty
            // strings.
            Until(() => Registration().Token == "", "the registration cleared");
            Assert.Equal("", Registration().Player);

            // Reopening the page shows that the off state was kept.
            Menu("Configuración");
            Phone.WaitIdle();
            toggle = Find<Switch>();
            Assert.False(toggle.IsToggled);
            toggle.IsToggled = true;
            Until(() => Registration().Token == token.Token, "the registration again");
            Assert.Equal(token.PlayerID, Registration().Player);
        }

        [Fact]
        public void OnDemandOpensAVideoOnItsLinkAndAGifAtTheScreenWidth()
        {
            LogIn();
            Menu("On Demand");
            // The types list is driven by the view model, so its command is executed as a tap on a
            // type would.
            var types = (TipoClasesPageViewModel)Screen.BindingContext;
            Until(() => types.ListReservas?.Count == 3, "the class types");
            Assert.NotNull(types.User.ImageLogoConvert);
            types.ItemClickCommand.Execute(types.ListReservas.First(t => t.Clase == "Yoga"));
            Until(() => Screen is ListaClasesPage && Items<ListaClasesModel>().Count == 2, "the videos");

            Tap<ListaClasesModel>(v => v.Link.EndsWith(".mp4"));
            Assert.IsType<OnDemandEjercicios>(Screen);
            Assert.EndsWith(".mp4", ((UrlWebViewSource)Find<WebView>().Source).Url);
            Back();

            Tap<ListaClasesModel>(v => v.Link.EndsWith(".gif"));
            Assert.IsType<OnDemandGifPage>(Screen);
            var html = ((HtmlWebViewSource)Find<WebView>().Source).Html;
            Assert.Contains("saludo-al-sol.gif", html);
            Assert.Contains("width=\"360\"", html);
        }

        [Fact]
        public void APlanOpensItsPartsAndEachExerciseAsItsMediaIs()
        {
            LogIn();
            Menu("Mis Planes");
            Until(() => Items<PlanEntrenamiento>().Count == 2, "the plans");
            Assert.All(Items<PlanEntrenamiento>(), p => Assert.NotNull(p.ImageBase));
            Assert.Contains("Label: Plan hipertrofia", Text);
            Tap<PlanEntrenamiento>(p => p.Id == "1");
            Assert.IsType<DetallePlanPage>(Screen);
            Until(() => Items<SubPlanEntrenamiento>().Count == 2, "the parts");
            // The first part shows an image and the second text, each flag the opposite of the
            // other.
            Assert.Equal(new[] { true, false }, Items<SubPlanEntrenamiento>().Select(s => s.IsVisibleImage));
            Assert.Equal(new[] { false, true }, Items<SubPlanEntrenamiento>().Select(s => s.IsVisibleText));

            Tap<SubPlanEntrenamiento>(s => s.Id == "11");
            Assert.IsType<PlanRutinaEntranamientoPage>(Screen);
            Until(() => Items<PlanEntrenamientoEjercicios>().Count == 3, "the exercises");
            // The exercise's Video decides its page: an .mp4 link, a .gif link, or no media at
            // all.
            var pages = new (System.Func<PlanEntrenamientoEjercicios, bool>, System.Type)[]
            {
                (e => e.Video.EndsWith(".mp4"), typeof(PopupEjercicios)),
                (e => e.Video.EndsWith(".gif"), typeof(ImageGifPage)),
                (e => e.Video == "", typeof(ImageEjerciciosPage)),
            };
            foreach (var (media, page) in pages)
            {
                // T is taken from the lambda's type, PlanEntrenamientoEjercicios.
                Tap(media);
                Assert.IsType(page, Screen);
                Assert.Contains("Label: Series:", Text);
                Back();
            }
        }

        [Fact]
        public void TheWodListOpensTheWorkoutOfTheDay()
        {
            LogIn();
            Menu("WOD");
            Until(() => Items<PlanEntrenamiento>().Count == 2, "the workouts");
            Tap<PlanEntrenamiento>(p => p.Plan == "WOD: Tabata");
            Assert.IsType<WodPage>(Screen);
            Assert.Contains("Label: WOD: Tabata", Text);
            Assert.Contains("Label: 8 rondas de 20 s", Text);
        }
    
        [Fact]
        public void AnImageThatIsNotBase64EndsTheLoadWithAMessage()
        {
            LogIn();
            lock (Store.Lock)
            {
                // File names in place of Base64 make the image decode fail, for the branch logo
                // and for the first on-demand class.
                Store.Club("1001").branches[0].sede_logo = "sede.png";
                Store.Club("1001").ondemand[0].photo = "yoga.png";
            }
            Menu("Turnos");
            Until(() => Alerts.Any(a => a.Message == "No se pudo cargar la vista"), "the branches' error");
            // The list's refreshing state must be cleared even though the load failed.
            Assert.False(Find<Controls.CustomListView>().IsRefreshing);

            Phone.Reset();
            Menu("On Demand");
            Until(() => Alerts.Any(a => a.Message == "No se pudo cargar la vista"), "the classes' error");
            // IsBusy must likewise return to false after the failure.
            Assert.False(((TipoClasesPageViewModel)Screen.BindingContext).IsBusy);
        }

        [Fact]
        public void WithoutTheServiceThePagesSayTheyCouldNotLoad()
        {
            LogIn();
            // The home load finishes against the working service before the address is changed.
            Until(() => Items<HomeModel>().Count == 3, "the benefits");
            // Points the app at a loopback port where the test starts no service, so the loads
            // below fail.
            System.Environment.SetEnvironmentVariable("NORDETRO_API", "http://127.0.0.1:9/");
            var errors = new[] { ("Mis Planes", "No se pudo cargar la vista"), ("Mi Perfil", "No se pudo cargar el perfil"),
                ("Configuración", "No se pudo cargar la configuracion"), ("Mis Reservas", "No se pudo cargar la vista") };
            foreach (var (entry, message) in errors)
            {
                // Clears the earlier alerts so that each page's own message is the one awaited.
                Phone.Reset();
                Menu(entry);
                Until(() => Alerts.Any(a => a.Message == message), entry + "'s error");
            }
        }
    }
}
