/*
 * Checks how the app starts and how a member gets in. It covers the login and password-recovery
 * forms, the support request, choosing among accounts linked to one document number, staying
 * remembered across restarts, and the side menu. StartApp is called again inside a test to reopen
 * the app while StoredMember persists. This is how "remembered" and "logged out" are told apart.
 * Results sent to the server are read from Store under its lock.
 */
using System.Linq;
using NordeTro.Dependency;
using NordeTro.Models;
using NordeTro.Views.Principal;
using NordeTro.Views.Principal.Contacto;
using NordeTro.Views.Principal.MiConfiguarion;
using NordeTro.Views.Principal.MiPerfil;
using NordeTro.Views.Principal.MisBeneficios;
using NordeTro.Views.Principal.MisContratos;
using NordeTro.Views.Principal.MisIndicadores;
using NordeTro.Views.Principal.MisNotificaciones;
using NordeTro.Views.Principal.MisPlanes;
using NordeTro.Views.Principal.MisReservas;
using NordeTro.Views.Principal.MisTurnos;
using NordeTro.Views.Principal.OnDemand;
using NordeTro.Views.Principal.Vivo;
using NordeTro.Views.Session;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace NordeTro.Tests
{
    public class SessionTests : AppTest
    {
        [Fact]
        public void WithNoStoredMemberTheAppOpensOnLogin()
        {
            StartApp();
            Assert.IsType<LoginPage>(Application.Current.MainPage);
            Assert.Contains("Button: Ingresar", Text);
        }

        [Fact]
        public void OnlyARememberedMemberReopensOnTheBenefitsHome()
        {
            // With the member remembered, a restart goes straight to the benefits home. After
            // logging out and logging in again without remember, the next restart shows the login
            // page.
            LogIn(remember: true);
            StartApp();
            var master = Assert.IsType<MasterPage>(Application.Current.MainPage);
            Assert.IsType<MisBeneficiosPage>(((NavigationPage)master.Detail).CurrentPage);
            Until(() => Items<HomeModel>().Count > 1, "the benefits");

            Menu("Salir");
            LogIn(remember: false);
            StartApp();
            Assert.IsType<LoginPage>(Application.Current.MainPage);
        }

        [Fact]
        public void FormsFlagTheirFirstEmptyFieldAndCancelReturnsToLogin()
        {
            StartApp();
            Press("Ingresar");
            Assert.Contains("Label: Debe ingresar un número de documento", Text);

            Press("Recuperar contraseña");
            Press("Enviar");
            Assert.Contains("Label: Debe ingresar un Usuario", Text);
            Type(Placeholder("Usuario"), "lucia.fernandez@correo.com.ar");
            Press("Enviar");
            Assert.DoesNotContain("Label: Debe ingresar un Usuario", Text);
            Assert.Contains("Label: Debe ingresar un número de documento", Text);
            Press("Cancelar");
            Assert.IsType<LoginPage>(Application.Current.MainPage);

            Press("Asistencia");
            var hints = new[] { "Debe ingresar un Nombre y Apellido", "Debe ingresar una direcciond de Email", "Debe ingresar un número de teléfono", "Debe seleccionar una opción" };
            var fields = new[] { "Nombre y Apellido", "Email", "Teléfono" };
            // Each press of Enviar shows the hint for only the first empty field. Filling field i
            // with "x" moves the hint on to field i+1. The fourth hint is for the picker, which
            // the loop never sets. Cancelling afterwards must store no support request.
            for (int i = 0; i < hints.Length; i++)
            {
                Press("Enviar");
                Assert.Equal(new[] { hints[i] }, hints.Where(h => Text.Contains("Label: " + h)));
                if (i < fields.Length) Type(Placeholder(fields[i]), "x");
            }
            Press("Cancelar");
            Assert.IsType<LoginPage>(Application.Current.MainPage);
            Assert.Empty(Store.SupportRequests);
        }

        [Fact]
        public void LoggingInListsTheAccountsOfTheNumberAndRegistersThePhone()
        {
            StartApp();
            Type(Placeholder("Número de Documento"), "99999999");
            Press("Ingresar");
            Assert.IsType<LoginSeleccion>(Application.Current.MainPage);
            // An unknown number still opens the account selection page, but with an empty list.
            Assert.Empty(Items<UsuarioModel>());

            StartApp();
            Type(Placeholder("Número de Documento"), Dni);
            // Turning the switch on is what makes the chosen account remembered. The test confirms
            // this through StoredMember.IsRemember.
            Find<Switch>().IsToggled = true;
            Press("Ingresar");
            var accounts = Items<UsuarioModel>();
            Assert.Equal(new[] { "1001", "2002" }, accounts.Select(a => a.Client).OrderBy(c => c));
            Assert.All(accounts, a => Assert.NotNull(a.ImageConvert));
            Assert.Contains("Label: " + accounts[1].NombreApp, Text);

            Tap<UsuarioModel>(u => u.Client == "2002");
            Assert.IsType<MasterPage>(Application.Current.MainPage);
            // Choosing account 2002 stores member id 7001. The push registration must pair these
            // ids with the token and player id held in the local database, plus the device's
            // language.
            Assert.Equal("7001", StoredMember.IdUser);
            Assert.True(StoredMember.IsRemember);
            Until(() => Items<HomeModel>().Count > 1, "the benefits");

            var token = new DbLocal.DbContext().GetToken();
            Until(() => { lock (Store.Lock) return Store.Registrations.Any(r => r.Socio == "7001"); }, "the push registration");
            lock (Store.Lock)
            {
                var registration = Store.Registrations.Single(r => r.Socio == "7001");
                Assert.Equal(("2002", token.PlayerID, token.Token), (registration.Client, registration.Player, registration.Token));
                Assert.Equal(DependencyService.Get<IFilePath>().GetLenguages(), registration.Pais);
            }
        }

        [Fact]
        public void APasswordResetNeedsTheEmailAndNumberOfOneMember()
        {
            StartApp();
            Press("Recuperar contraseña");
            Type(Placeholder("Usuario"), "martin.gomez@correo.com.ar");
            Type(Placeholder("Número de Documento"), Dni);
            Press("Enviar");
            // This email does not belong to the member with Dni, so the form stays open after one
            // alert.
            Until(() => Alerts.Count == 1, "the refusal");
            Assert.IsType<RecuperaClavePage>(Application.Current.MainPage);

            Type(Placeholder("Usuario"), "lucia.fernandez@correo.com.ar");
            Press("Enviar");
            Until(() => Application.Current.MainPage is LoginPage, "the login page");
            // Typing the matching email and sending again returns to the login page. The alert
            // count stays at one, so the successful reset adds no alert.
            Assert.Single(Alerts);
        }

        [Fact]
        public void ASupportRequestIsSentForABranchAndReturnsToLogin()
        {
            StartApp();
            Press("Asistencia");
            var picker = Find<Picker>();
            // Index 1 can be chosen only once the branch list has more than one entry. The stored
            // branch is that option's Key as text.
            Until(() => picker.ItemsSource?.Count > 1, "the branches");
            Type(Placeholder("Nombre y Apellido"), "Ana Pérez");
            Type(Placeholder("Email"), "ana@correo.com");
            Type(Placeholder("Teléfono"), "341 555 1234");
            picker.SelectedIndex = 1;
            Press("Enviar");
            Until(() => Application.Current.MainPage is LoginPage, "the login page");
            Assert.Single(Alerts);
            lock (Store.Lock)
            {
                var request = Store.SupportRequests.Single();
                Assert.Equal(("Ana Pérez", "341 555 1234", ((PickerCustom)picker.SelectedItem).Key.ToString()), (request.Nombre, request.Telefono, request.Sede));
            }
        }

        [Fact]
        public void EachMenuEntryOpensItsPageAndSalirLogsOut()
        {
            LogIn();
            var master = (MasterDetailPage)Application.Current.MainPage;
            var pages = new[] { typeof(MisBeneficiosPage), typeof(MiPerfilPage), typeof(SedesTurnosPage), typeof(MisReservasPage), typeof(MisContratosPage),
                typeof(MisExperecienciasPage), typeof(MisNotificacionesPage), typeof(MiPlanPage), typeof(MiPlanPage), typeof(TipoClasesPage),
                typeof(SedesVivoPage), typeof(SedesIndicadoresPage), typeof(ContactoPage), typeof(MiConfiguracionPage) };
            var entries = Items<MenuLateral>(master.Master);
            // There is one more entry than there are pages because "Salir" comes last. MiPlanPage
            // appears twice, so two entries open the same page type.
            Assert.Equal(pages.Length + 1, entries.Count);
            for (int i = 0; i < pages.Length; i++)
            {
                Menu(entries[i].TitleMenu);
                Assert.False(master.IsPresented);
                Assert.IsType(pages[i], Screen);
                // Every entry closes the drawer and replaces the detail page, leaving a single
                // page on the navigation stack rather than pushing onto it.
                Assert.Single(((NavigationPage)master.Detail).Navigation.NavigationStack);
            }
            Menu("Salir");
            Assert.IsType<LoginPage>(Application.Current.MainPage);
            // Logging out clears the stored member, so a later restart would open on the login
            // page.
            Assert.Null(StoredMember);
        }
    }
}
