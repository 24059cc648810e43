/*
 * Drives the booking, survey, health-declaration and notification screens the way a member would,
 * then checks both what the screens show and what reached the shared Store. Store is only read
 * inside lock (Store.Lock). The helpers build on each other: OpenReservas waits for the bookings
 * list, PressInRow reaches buttons inside a list row, Answer fills a picker-and-editor form, and
 * Pull forces a list to reload. Tests that depend on alerts count every alert raised since the app
 * started, so their indexes follow the exact sequence of dialogs shown.
 */
using System;
using System.Collections;
using System.Linq;
using NordeTro.Controls;
using NordeTro.Models;
using NordeTro.Views.Principal.MiExperiencia;
using NordeTro.Views.Principal.MisNotificaciones;
using NordeTro.Views.Principal.MisReservas;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace NordeTro.Tests
{
    public class ReservasTests : AppTest
    {
        /// <summary>Presses a visible button of the row's cell, built from the list's ItemTemplate.</summary>
        static void PressInRow<T>(Func<T, bool> match, string text)
        {
            var list = Find<CustomListView>();
            int index = list.ItemsSource.Cast<object>().ToList().FindIndex(i => i is T item && match(item));
            Find<Button>(b => b.Text == text && b.IsVisible, list.TemplatedItems[index]).SendClicked();
            Phone.WaitIdle();
        }

        static void Answer(int index, string comment)
        {
            var picker = Find<Picker>();
            // Setting SelectedIndex before the picker holds more than index options cannot select
            // that answer. For example, Answer(3, …) waits until four options are present.
            Until(() => picker.ItemsSource?.Count > index, "the answers");
            picker.SelectedIndex = index;
            Type(Find<Editor>(), comment);
        }

        /// <summary>Pulls the shown list down, as a member does to refresh it, and waits for it to load anew.</summary>
        static void Pull()
        {
            var list = Find<CustomListView>();
            // The current collection is kept by reference. After the reload, a different object
            // with the same number of rows proves the list was loaded again rather than left
            // untouched. The cast requires ItemsSource to implement ICollection.
            var shown = (ICollection)list.ItemsSource;
            Until(() => shown.Count > 0, "the list");
            list.BeginRefresh();
            Until(() => list.ItemsSource != shown && ((ICollection)list.ItemsSource).Count == shown.Count && !list.IsRefreshing, "the reloaded list");
        }

        static void OpenReservas()
        {
            Menu("Mis Reservas");
            Until(() => Items<HistorialReservaModel>().Count > 0, "the bookings");
        }

        [Fact]
        public void MyBookingsListTheOneJustMade()
        {
            LogIn();
            Menu("Turnos");
            Until(() => Items<SedesTurnosModel>().Count > 0, "the branches");
            Tap<SedesTurnosModel>(s => s.Sede == "11");
            Until(() => Items<ReservaTurnosModel>().Count > 0, "the classes");
            Tap<ReservaTurnosModel>(k => k.Id == "101");
            Until(() => Find<Button>(b => b.Text == "RESERVAR").IsVisible, "the class detail");
            Press("RESERVAR");
            Until(() => Alerts.Count == 1, "the booking's answer");

            OpenReservas();
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            // A new booking must appear with today's date formatted as year-month-day and with
            // status "1". The total of 6 includes it.
            Assert.Contains(Items<HistorialReservaModel>(), r => r.Id == "101" && r.Fecha == today && r.Estado == "1");
            Assert.Contains($"Label: Funcional{Environment.NewLine}  Label: {today}", Text);
            Assert.Equal(6, Items<HistorialReservaModel>().Count);
        }

        [Fact]
        public void TappingABookingCancelsItOnlyWhenConfirmed()
        {
            LogIn();
            OpenReservas();
            // The queued false declines the cancel confirmation. Only that one dialog appears, and
            // the stored booking stays active.
            Phone.NextAnswers.Enqueue(false);
            Tap<HistorialReservaModel>(r => r.IdReserva == "9005");
            Assert.Single(Alerts);
            lock (Store.Lock) Assert.Equal("1", Store.Bookings.Single(b => b.IdReserva == 9005).Estado);

            // Nothing is queued this time, and Alerts[1].Answer being true shows the confirmation
            // was accepted. Alerts[2] is the message that follows, and the list reloads with the
            // booking's status set to "0".
            Tap<HistorialReservaModel>(r => r.IdReserva == "9005");
            Until(() => Items<HistorialReservaModel>().SingleOrDefault(r => r.IdReserva == "9005")?.Estado == "0", "the reloaded list");
            Assert.Equal(("NordeTro", true), (Alerts[2].Title, Alerts[1].Answer));
            lock (Store.Lock) Assert.Equal("0", Store.Bookings.Single(b => b.IdReserva == 9005).Estado);

            Tap<HistorialReservaModel>(r => r.IdReserva == "9001");
            // Booking 9001 is for a past class, so alert 3 is the confirmation and alert 4 is the
            // refusal. The stored status stays "1".
            Until(() => Alerts.Count == 5, "the refusal");
            Assert.Equal(("Error", "No se puede cancelar la reserva de una clase pasada."), (Alerts[4].Title, Alerts[4].Message));
            lock (Store.Lock) Assert.Equal("1", Store.Bookings.Single(b => b.IdReserva == 9001).Estado);
        }

        [Fact]
        public void AClassIsRatedWithAPickedAnswerAndAComment()
        {
            LogIn();
            OpenReservas();
            PressInRow<HistorialReservaModel>(r => r.IdReserva == "9001", "Encuesta");
            Assert.IsType<MisReservasEncuestaPage>(Screen);
            Assert.Contains("Label: Clase de Funcional", Text);
            Press("Valorar");
            // Pressing Valorar with no option picked gives exactly one alert, and nothing is sent.
            Assert.Equal("Debe seleccionar una opción", Alerts.Single().Message);

            Answer(1, "Estiramientos & respiración");
            Press("Valorar");
            Until(() => Alerts.Count == 2, "the answer");
            Assert.Equal("¡Gracias por calificar la clase!", Alerts[1].Message);
            Assert.False(Find<Button>(b => b.Text == "Valorar").IsEnabled);
            lock (Store.Lock)
            {
                var rating = Store.Ratings.Single(r => r.IdReserva == 9001);
                // Picker position 1 is stored as rating 2. The rating carries the class id "101",
                // not the booking id.
                Assert.Equal(("101", 2, "Estiramientos & respiración"), (rating.Id, rating.Califica, rating.Comentarios));
            }
        }

        [Fact]
        public void AHealthDeclarationIsAnsweredAndMarkedForTheBooking()
        {
            LogIn();
            OpenReservas();
            PressInRow<HistorialReservaModel>(r => r.IdReserva == "9005", "DDJJ");
            Assert.IsType<MisReservasDDJJPage>(Screen);
            Until(() => Items<ExperienciasModel>().Count == 2, "the declarations");
            // Only the first of the two declarations starts out visible.
            Assert.Equal(new[] { true, false }, Items<ExperienciasModel>().Select(e => e.IsVisible));

            Tap<ExperienciasModel>(e => e.IdEncuesta == "30");
            // Declaration 30 was already answered for this booking, so it is refused and the page
            // stays open. Back returns to the list.
            Answer(0, "");
            Press("Aceptar");
            Until(() => Alerts.Count == 1, "the refusal");
            Assert.Equal("Esta pregunta ya fue respondida para la reserva.", Alerts[0].Message);
            Assert.IsType<MisReservasDDJJEncuestaPage>(Screen);
            Back();

            Tap<ExperienciasModel>(e => e.IdEncuesta == "31");
            Answer(0, "Sin síntomas #1");
            Assert.Contains("Label: ¿Estuvo en contacto con un caso confirmado en los últimos 14 días?", Text);
            Assert.Equal(new[] { "No", "Sí" }, Find<Picker>().ItemsSource.Cast<PickerCustom>().Select(p => p.Value));
            Press("Aceptar");
            // After declaration 31 is accepted, the app returns to the list and both entries are
            // visible. No further alert appears; the only alert is the earlier refusal.
            Until(() => Screen is MisReservasDDJJPage && Items<ExperienciasModel>().Count(e => e.IsVisible) == 2, "the marked declaration");
            Assert.Single(Alerts);
            lock (Store.Lock) Assert.Contains(Store.DdjjAnswers, a => a.Reserva == 9005 && a.Encuesta == "31" && a.Respuesta == "311" && a.Comentarios == "Sin síntomas #1");
        }

        [Fact]
        public void AnExperienceSurveyTakesOneAnswer()
        {
            LogIn();
            Menu("Mis Experiencias");
            Until(() => Items<ExperienciasModel>().Count == 3, "the surveys");
            Tap<ExperienciasModel>(e => e.IdEncuesta == "10");
            Assert.IsType<MisExperienciasEncuestaPage>(Screen);
            Answer(3, "Demora & desorden");
            Assert.Contains("Label: ¿Cómo calificaría la atención en recepción?", Text);
            Press("Valorar");
            Until(() => Alerts.Count == 1, "the answer");
            // The second press must not send anything again. There is still one alert and one
            // vote, and the button stays disabled.
            Press("Valorar");
            Assert.False(Find<Button>(b => b.Text == "Valorar").IsEnabled);
            Assert.Equal(new[] { ("NordeTro", "¡Gracias por su opinión!") }, Alerts.Select(a => (a.Title, a.Message)));
            lock (Store.Lock) Assert.Single(Store.Votes, v => v.Encuesta == "10" && v.Socio == "5001" && v.Respuesta == "104" && v.Comentarios == "Demora & desorden");
        }

        [Fact]
        public void ANotificationSurveyIsAnsweredFromItsNotification()
        {
            LogIn();
            Menu("Notificaciones");
            Until(() => Items<NotificacionesModel>().Count == 4, "the notifications");
            Assert.Contains("Label: Nuevo horario de pileta", Text);
            Assert.Contains("Label: 30/11/2026", Text);
            Assert.Contains("Label: Desde el lunes la pileta abre a las 7. Cuéntenos qué le parece.", Text);
            PressInRow<NotificacionesModel>(n => n.Evento == "500", "Encuesta");
            Assert.IsType<MisNotificacionesEncuestaPage>(Screen);
            Answer(2, "Muy temprano #7");
            Assert.Equal(new[] { "Me sirve más", "Me da igual", "Prefería el anterior" }, Find<Picker>().ItemsSource.Cast<PickerCustom>().Select(p => p.Value));
            Press("Valorar");
            Until(() => Alerts.Count == 1, "the answer");
            Assert.Equal("¡Gracias por su opinión!", Alerts[0].Message);
            Assert.False(Find<Button>(b => b.Text == "Valorar").IsEnabled);
            // Although the row is picked by event 500, the vote is stored under survey "40".
            // Position 2 is stored as answer "403".
            lock (Store.Lock) Assert.Single(Store.Votes, v => v.Encuesta == "40" && v.Socio == "5001" && v.Respuesta == "403" && v.Comentarios == "Muy temprano #7");
        }

        [Fact]
        public void APullReloadsTheAccountsTheHomeAndTheDeclarations()
        {
            // Logs in by hand instead of through LogIn so the account-selection list is still on
            // screen for the first Pull. The test passes only if each of the three Pulls sees its
            // list reload.
            StartApp();
            Type(Placeholder("Número de Documento"), Dni);
            Press("Ingresar");
            Pull();
            Tap<UsuarioModel>(u => u.Client == "1001");
            Pull();
            OpenReservas();
            PressInRow<HistorialReservaModel>(r => r.IdReserva == "9005", "DDJJ");
            Pull();
        }
    }
}
