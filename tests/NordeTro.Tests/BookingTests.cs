using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NordeTro.Models;
using NordeTro.Views.Principal.MisTurnos;
using NordeTro.Views.Principal.Vivo;
using NordeTroApi;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace NordeTro.Tests
{
    public class BookingTests : AppTest
    {
        /// <summary>
        /// Read once, so every test and every expected message is built from the same day.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;
        /// <summary>
        /// Day-first with slashes is the form the app's alerts print; Ymd gives the form the Store
        /// keeps in Booking.Fecha.
        /// </summary>
        static string Es(DateTime d) => d.ToString("dd/MM/yyyy");
        static string Ymd(DateTime d) => d.ToString("yyyy-MM-dd");

        /// <summary>Opens branch 11 from a menu entry that lists the branches.</summary>
        static void Branch(string menu)
        {
            Menu(menu);
            // The branch list fills asynchronously. Tapping before both rows arrive would find no
            // Sede 11 and fail Tap's assertion.
            Until(() => Items<SedesTurnosModel>().Count == 2, "the branches");
            Tap<SedesTurnosModel>(s => s.Sede == "11");
        }

        /// <summary>Taps a class of the day shown and waits for its detail.</summary>
        static void Open(string id)
        {
            // The day's classes load after the page opens, so the class must be listed before it
            // can be tapped.
            Until(() => Items<ReservaTurnosModel>().Any(k => k.Id == id), "class " + id);
            Tap<ReservaTurnosModel>(k => k.Id == id);
            Assert.IsType<DetailTurnosPage>(Screen);
            // The detail loads asynchronously. The quota label followed by another label marks
            // that its data has been rendered.
            Until(() => Text.Contains("Label: Cupo disponible:\nLabel: "), "the detail");
        }

        static void Answered(int count) => Until(() => Alerts.Count == count, count + " alerts");

        /// <summary>
        /// Spots are told apart by CommandParameter, sector and number: n = 5 gives "A-5", stored
        /// as Sector "A" and Ubicacion "5".
        /// </summary>
        static ImageButton Spot(int n) => Find<ImageButton>(b => (string)b.CommandParameter == "A-" + n);

        /// <summary>
        /// The icon's stream is read and Base64-encoded so it can be compared with
        /// Store.Data.spotFree and spotTaken.
        /// </summary>
        static string Icon(int n)
        {
            var copy = new MemoryStream();
            ((StreamImageSource)Spot(n).Source).Stream(CancellationToken.None).Result.CopyTo(copy);
            return Convert.ToBase64String(copy.ToArray());
        }

        static void PressSpot(int n)
        {
            Spot(n).SendClicked();
            Phone.WaitIdle();
        }

        List<Booking> BookingsOf(string id)
        {
            // Only bookings with Estado "1" are counted. The lock is needed because the service
            // changes Store on its own threads.
            lock (Store.Lock) return Store.Bookings.Where(b => b.Id == id && b.Estado == "1").ToList();
        }

        [Fact]
        public void AClassOfTheChosenDayIsBookedOnce()
        {
            LogIn();
            Branch("Turnos");
            Assert.IsType<MisTurnosPage>(Screen);
            // Expected ids are the Store's classes at branch 11 whose dias contain the weekday as
            // an int (Sunday 0), both sides sorted, so order on screen does not matter.
            void Shows(DateTime day) => Until(() => Items<ReservaTurnosModel>().Select(k => k.Id).OrderBy(k => k).SequenceEqual(
                Store.Club("1001").classes.Where(k => k.sede == "11" && k.dias.Contains((int)day.DayOfWeek)).Select(k => k.id).OrderBy(k => k)), "the classes of " + day);
            Shows(Today);
            var day = Today.AddDays(1);
            // Moving the picker to tomorrow checks that a changed date reloads the list and that
            // the booking is made for that date.
            Find<DatePicker>().Date = day;
            Shows(day);

            // Class 106 shows a quota of 1, so one booking fills it.
            Open("106");
            Assert.Contains("Label: Pilates Reformer\nLabel: Sala 2\nLabel: 09:00\n", Text);
            Assert.Contains("Label: Un solo reformer disponible por turno.\nLabel: Cupo disponible:\nLabel: 1\nButton: RESERVAR\n", Text);
            Press("RESERVAR");
            Answered(1);
            Assert.Equal(("NordeTro", $"Reserva confirmada: Pilates Reformer el {Es(day)} a las 09:00."), (Alerts[0].Title, Alerts[0].Message));
            // After a successful booking, the button stays disabled so the same class cannot be
            // sent twice.
            Assert.False(Find<Button>(b => b.Text == "RESERVAR").IsEnabled);
            Assert.Equal(Ymd(day), BookingsOf("106").Single().Fecha);

            Back();
            // Reopened, the full class offers only its waiting list.
            Open("106");
            Assert.Contains("Label: Cupo disponible:\nLabel: 0\n", Text);
            Assert.Contains("Button: LISTA DE ESPERA", Text);
            Assert.DoesNotContain("Button: RESERVAR", Text);

            Back();
            Open("101");
            Assert.Contains("Label: Cupo disponible:\nLabel: 19\n", Text);
            // The Store already holds a booking of this member for class 101 on that day. The
            // service refuses the second, and the count at the end stays one.
            Press("RESERVAR");
            Answered(2);
            Assert.Equal(("Error", $"Ya tiene una reserva para Funcional el {Es(day)}."), (Alerts[1].Title, Alerts[1].Message));
            // After a refusal the button is enabled again.
            Assert.True(Find<Button>(b => b.Text == "RESERVAR").IsEnabled);
            Assert.Single(BookingsOf("101"), b => b.Fecha == Ymd(day));
        }

        [Fact]
        public void AFullClassOffersItsWaitingList()
        {
            LogIn();
            Branch("Turnos");
            Open("105");
            Assert.Contains("Label: Cupo disponible:\nLabel: 0\nLabel: Lista de espera:\nLabel: 2\nButton: LISTA DE ESPERA\n", Text);
            Assert.DoesNotContain("Button: RESERVAR", Text);
            // Joining the waiting list adds one entry to Store.WaitingList and no booking.
            Press("LISTA DE ESPERA");
            Answered(1);
            Assert.Equal(("NordeTro", $"Quedó anotado en la lista de espera de Crossfit del {Es(Today)} (lugar 1)."), (Alerts[0].Title, Alerts[0].Message));
            Assert.False(Find<Button>(b => b.Text == "LISTA DE ESPERA").IsEnabled);
            lock (Store.Lock)
            {
                var entry = Store.WaitingList.Single();
                Assert.Equal(("5001", "105", Ymd(Today)), (entry.Socio, entry.Id, entry.Fecha));
            }
            Assert.Empty(BookingsOf("105"));
        }

        [Fact]
        public void ASpotIsBookedFromTheRoomLayoutAfterConfirming()
        {
            LogIn();
            Branch("Turnos");
            Open("102");
            // Waits until all 12 spots are visible; they take the place of the booking buttons,
            // which is why no Button is described.
            Until(() => Tree(Screen).OfType<ImageButton>().Count(b => b.IsVisible) == 12, "the free spots");
            Assert.All(Enumerable.Range(1, 12), n => Assert.Equal(Store.Data.spotFree, Icon(n)));
            Assert.DoesNotContain("Button:", Text);

            Phone.NextAnswers.Enqueue(false);
            PressSpot(6);
            Answered(1);
            // The confirmation was declined, so nothing is booked.
            Assert.Equal(("Reserva", "Usted esta por reservar la ubicacion: 6", false), (Alerts[0].Title, Alerts[0].Message, Alerts[0].Answer));
            Assert.DoesNotContain(BookingsOf("102"), b => b.Fecha == Ymd(Today));

            PressSpot(5);
            // With no answer queued, the confirmation is accepted. Two alerts follow: the question
            // (index 1) and the booking message (index 2), for a total of 3.
            Answered(3);
            Assert.Equal($"Reserva confirmada: Spinning el {Es(Today)} a las 19:00, ubicación A-5.", Alerts[2].Message);
            var booking = BookingsOf("102").Single(b => b.Fecha == Ymd(Today));
            Assert.Equal(("5001", "A", "5"), (booking.Socio, booking.Sector, booking.Ubicacion));
            // The icon changes only after the layout reloads, so the test waits; spot 6 stays
            // free.
            Until(() => Icon(5) == Store.Data.spotTaken, "spot 5 taken");
            Assert.Equal(Store.Data.spotFree, Icon(6));
        }

        [Fact]
        public void ASpotTakenMeanwhileIsRefused()
        {
            LogIn();
            Branch("Turnos");
            Open("102");
            Until(() => Spot(7).IsVisible, "spot 7");
            // Added straight to the Store after the layout loaded, so the screen still shows spot
            // 7 free when it is pressed.
            lock (Store.Lock) Store.Bookings.Add(new Booking { IdReserva = 9100, Client = "1001", Socio = "5002", Id = "102", Fecha = Ymd(Today), Estado = "1", Sector = "A", Ubicacion = "7" });
            PressSpot(7);
            // Alert 1 is the accepted confirmation and alert 2 the service's refusal.
            Answered(2);
            Assert.Equal(("Error", "La ubicación A-7 ya está ocupada."), (Alerts[1].Title, Alerts[1].Message));
            Assert.Equal("5002", BookingsOf("102").Single(b => b.Fecha == Ymd(Today)).Socio);
            // After the refusal the layout reloads and shows spot 7 taken.
            Until(() => Icon(7) == Store.Data.spotTaken, "spot 7 taken");
        }

        [Fact]
        public void IndicatorsOpenTheBranchTimetable()
        {
            LogIn();
            Branch("Indicadores");
            Assert.IsType<MisTurnosPage>(Screen);
            Until(() => Items<ReservaTurnosModel>().Any(k => k.Id == "101"), "the branch's classes");
            // Every class listed belongs to the branch tapped; their ids start with "10".
            Assert.All(Items<ReservaTurnosModel>(), k => Assert.StartsWith("10", k.Id));
        }

        [Fact]
        public void ALiveClassIsBookedAfterConfirmingAndOpensItsChannel()
        {
            LogIn();
            Branch("Clases en Vivo");
            Assert.IsType<MisVivoPage>(Screen);
            Until(() => Items<ReservaTurnosModel>().Count > 0, "the live classes");
            Assert.Equal(new[] { "103", "104" }, Items<ReservaTurnosModel>().Select(k => k.Id));

            Phone.NextAnswers.Enqueue(false);
            Tap<ReservaTurnosModel>(k => k.Id == "103");
            Answered(1);
            // The question names the class, day, time and remaining places, and the declined
            // answer books nothing.
            Assert.Equal(("Clases en Vivo", $"¿Confirma su lugar en Yoga en vivo del {Es(Today)} a las 10:00? Quedan 50 lugares.", false), (Alerts[0].Title, Alerts[0].Message, Alerts[0].Answer));
            Assert.DoesNotContain(BookingsOf("103"), b => b.Fecha == Ymd(Today));

            // Tapped again and accepted, the class is booked and its embedded video opens.
            Tap<ReservaTurnosModel>(k => k.Id == "103");
            Until(() => Screen is PopupVivo, "the live page");
            Assert.Equal("https://www.youtube.com/embed/NdTrYoga001", ((UrlWebViewSource)Find<WebView>().Source).Url);
            Assert.Single(BookingsOf("103"), b => b.Fecha == Ymd(Today));
            Back();

            Tap<ReservaTurnosModel>(k => k.Id == "103");
            // The third alert follows the third tap directly, without a question: an existing live
            // booking is reported before asking.
            Answered(3);
            Assert.Equal(("Error", "Ya tiene reservada esta clase en vivo."), (Alerts[2].Title, Alerts[2].Message));
            Assert.Single(BookingsOf("103"), b => b.Fecha == Ymd(Today));

            Tap<ReservaTurnosModel>(k => k.Id == "104");
            Until(() => { lock (Phone.OpenedUris) return Phone.OpenedUris.Count == 1; }, "the channel");
            Assert.Equal("https://vivo.nordetro.com.ar/sala/zumba", Phone.OpenedUris[0].ToString());
            Assert.Single(BookingsOf("104"));
            Assert.IsType<MisVivoPage>(Screen);
        }
    }
}
