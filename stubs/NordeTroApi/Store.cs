// Stand-in for the app's web service (the pnl/... endpoints), which can't be had here: the in-memory state, loaded from data.json.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace NordeTroApi;

// What the service stores at run time (seeded from data.json, then changed by requests). Read under Store.Lock.
public sealed class Booking { public int IdReserva { get; set; } public string Client { get; set; } public string Socio { get; set; } public string Id { get; set; } public string Fecha { get; set; } public string Estado { get; set; } public string Sector { get; set; } public string Ubicacion { get; set; } }
public sealed class WaitingEntry { public string Client { get; set; } public string Socio { get; set; } public string Id { get; set; } public string Fecha { get; set; } }
public sealed class Vote { public string Client { get; set; } public string Encuesta { get; set; } public string Socio { get; set; } public string Respuesta { get; set; } public string Comentarios { get; set; } public string Token { get; set; } }
public sealed class DdjjAnswer { public string Client { get; set; } public int Reserva { get; set; } public string Encuesta { get; set; } public string Respuesta { get; set; } public string Comentarios { get; set; } }
public sealed class Rating { public string Client { get; set; } public int IdReserva { get; set; } public string Id { get; set; } public int Califica { get; set; } public string Comentarios { get; set; } }
public sealed class Registration { public string Client { get; set; } public string Socio { get; set; } public string Player { get; set; } public string Token { get; set; } public string Plataforma { get; set; } public string Version { get; set; } public string Pais { get; set; } public string VersApp { get; set; } public string ProyectId { get; set; } public string ProyectIdVersion { get; set; } }
public sealed class SupportRequest { public string Nombre { get; set; } public string Email { get; set; } public string Telefono { get; set; } public string Sede { get; set; } public string SedeNombre { get; set; } }
public sealed class ContactMessage { public string Client { get; set; } public string Socio { get; set; } public string Sector { get; set; } public string SectorNombre { get; set; } public string Comentarios { get; set; } }
public sealed class LocationReport { public string Client { get; set; } public string Socio { get; set; } public double Lat { get; set; } public double Lng { get; set; } public string Menu { get; set; } }

// The catalogue from data.json; field names are the JSON keys (and the app's keys where they are sent as they are).
public sealed class Seed { public string appClient, supportClient, spotFree, spotTaken; public List<Branch> supportBranches; public List<Club> clubs; public List<Booking> bookings; public List<Rating> ratings; public List<Vote> votes; public List<DdjjAnswer> ddjjAnswers; }
public sealed class Club { public string client, nombreapp, logo, ondemand_logo, beneficio_logo, beneficio_color, beneficio_color_carnet, beneficio_color_texto; public bool ddjj; public List<Branch> branches; public List<Area> areas; public List<Member> members; public List<Clase> classes; public List<Survey> surveys; public List<Notice> notifications; public List<Benefit> benefits; public List<OnDemand> ondemand; public List<Plan> plans; }
public sealed class Branch { public string sede, sede_nombre, sede_domicilio, sede_logo; }
public sealed class Area { public string id, sector; }
public sealed class Member { public string idusuario, dni, sede, email, nombre, nrosocio, categoria, photo, vigenciah, domicilio, telefono, celular, fechanacimiento, sistema_puntos_categoria, sistema_puntos_vigencia, sistema_puntos_puntos; public Contract contract; }
public sealed class Contract { public string contrato, actividad, vigencia_contrato, total_clases, asistencias, ultima_clase; }
// cupo: places per date; lista_espera: waiting-list size per date; dias: weekdays (0 = Sunday); sector/ubicaciones: the room layout, if any.
public sealed class Clase { public string id, sede, descripcion_concepto, sala, inicio, fin, informacion, canal, canal_youtube, sector; public int cupo, lista_espera, ubicaciones; public bool vivo; public List<int> dias; }
public sealed class Survey { public string idEncuesta, titulo, tipo, sede, evento; public List<Answer> respuestas; }
public sealed class Answer { public string idrespuesta, respuesta; }
public sealed class Notice { public string titulo, fecha, texto, evento, sede, socio; }
public sealed class Benefit { public string id, titulo, imagen, url, sede; }
public sealed class OnDemand { public string id, clase, photo; public List<Video> videos; }
public sealed class Video { public string clase, fecha, hora, instructor, link, photo, subtitulo, descripcion; }
public sealed class Plan { public string id, socio, plan, objetivo, observaciones, imagen; public int tipo; public List<SubPlan> partes; }
public sealed class SubPlan { public string id, plan, imagen; public List<Exercise> ejercicios; }
public sealed class Exercise { public string ejercicio, etapa, series, repeticiones, peso, tiempo, pausa, comentario, video, imagen, color; }

public sealed class Store
{
    public static readonly JsonSerializerOptions Json = new() { IncludeFields = true, PropertyNameCaseInsensitive = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    public readonly object Lock = new();
    public Seed Data { get; private set; }
    public List<Booking> Bookings { get; } = new();
    public List<WaitingEntry> WaitingList { get; } = new();
    public List<Vote> Votes { get; } = new();
    public List<DdjjAnswer> DdjjAnswers { get; } = new();
    public List<Rating> Ratings { get; } = new();
    public List<Registration> Registrations { get; } = new();
    public List<SupportRequest> SupportRequests { get; } = new();
    public List<ContactMessage> ContactMessages { get; } = new();
    public List<LocationReport> Locations { get; } = new();

    // Seeded booking dates may be "hoy+N" / "hoy-N": N days from the day the service starts.
    public static Store Load(string path)
    {
        var d = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), Json);
        var s = new Store { Data = d };
        foreach (var b in d.bookings ?? new())
            if (b.Fecha.StartsWith("hoy")) b.Fecha = DateTime.Today.AddDays(int.Parse(b.Fecha[3..], CultureInfo.InvariantCulture)).ToString("yyyy-MM-dd");
        s.Bookings.AddRange(d.bookings ?? new()); s.Ratings.AddRange(d.ratings ?? new());
        s.Votes.AddRange(d.votes ?? new()); s.DdjjAnswers.AddRange(d.ddjjAnswers ?? new());
        return s;
    }

    public Club Club(string client) => Data.clubs.Find(c => c.client == client);
    public (Club, Member) Find(string client, string socio) { var c = Club(client); return (c, c?.members.Find(m => m.idusuario == socio)); }
}
