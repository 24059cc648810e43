// Stand-in for the app's web service (the pnl/... endpoints), which can't be had here: every endpoint the app calls, as GET handlers over the Store.
using System.Globalization;

namespace NordeTroApi;

public static class Endpoints
{
    const string P = "/pnl/spapp/";
    static IResult Ok(object o) => Results.Json(o, Store.Json);
    // Refusals and successes of actions: HTTP 200 with the outcome in the body.
    static IResult Msg(int code, string mensaje) => Ok(new { status_code = code, mensaje });
    static IResult NF() => Results.NotFound();
    static bool Empty(string t) => string.IsNullOrEmpty(t);
    static string Ymd(DateTime d) => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    static string Es(DateTime d) => d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    static string Es(string ymd) => ymd.Length == 10 ? $"{ymd[8..]}/{ymd[5..7]}/{ymd[..4]}" : ymd;
    static string Today => Ymd(DateTime.Today);
    // A class takes place on a date when the date is yyyy-MM-dd and falls on one of its weekdays.
    static bool On(Clase k, string t, out DateTime d) => DateTime.TryParseExact(t, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) && k.dias.Contains((int)d.DayOfWeek);
    static object Rows(Survey v) => v.respuestas.Select(a => new { v.idEncuesta, v.titulo, a.idrespuesta, a.respuesta }).ToList();

    public static void Map(WebApplication app, Store s)
    {
        void Get(string path, Func<Func<string, string>, IResult> h) =>
            app.MapGet(path, (HttpRequest r) => { lock (s.Lock) return h(k => r.Query[k].ToString().Trim()); });
        List<Booking> Active(Club c, Clase k, string f) => s.Bookings.FindAll(b => b.Client == c.client && b.Id == k.id && b.Fecha == f && b.Estado == "1");
        List<WaitingEntry> Waiting(Club c, Clase k, string f) => s.WaitingList.FindAll(w => w.Client == c.client && w.Id == k.id && w.Fecha == f);
        // A booking by its number; socio and class id are checked when given.
        Booking FindBooking(Club c, string idReserva, string socio, string id) => s.Bookings.Find(b => b.Client == c.client && b.IdReserva.ToString() == idReserva
            && (socio == null || b.Socio == socio) && (Empty(id) || b.Id == id));
        IEnumerable<Plan> Plans(Club c, Member m) => c.plans.Where(p => Empty(p.socio) || p.socio == m.idusuario);
        string ClassName(Club c, string id) => c.classes.Find(k => k.id == id)?.descripcion_concepto ?? "";

        // --- Login, password, support (app client / support client) ---
        Get(P + "socio_multisedes", q => q("client") != s.Data.appClient ? NF() : Ok(s.Data.clubs.SelectMany(c => c.members.Where(m => m.dni == q("dni")).Select(m => new
        {
            c.client, m.idusuario, m.sede, m.dni, c.nombreapp, c.logo, c.ondemand_logo, c.beneficio_logo, c.beneficio_color, c.beneficio_color_carnet, c.beneficio_color_texto
        })).ToList()));

        Get(P + "ws_resetpass", q =>
        {
            if (q("client") != s.Data.appClient) return Msg(404, "Cliente inexistente.");
            var m = s.Data.clubs.SelectMany(c => c.members).FirstOrDefault(x => x.dni == q("dni") && string.Equals(x.email, q("email"), StringComparison.OrdinalIgnoreCase));
            return m == null ? Msg(404, "El correo y el DNI ingresados no corresponden a ningún socio.")
                : Msg(200, $"Le enviamos a {m.email} un correo con los pasos para restablecer su contraseña.");
        });

        Get(P + "wsturnero_sedes", q => q("client") == s.Data.supportClient ? Ok(s.Data.supportBranches) : s.Club(q("client")) is { } c ? Ok(c.branches) : NF());

        Get(P + "ws_asistencia_tecnica", q =>
        {
            if (q("client") != s.Data.supportClient) return Msg(404, "Cliente inexistente.");
            var b = s.Data.supportBranches.Find(x => x.sede == q("sede"));
            if (b == null) return Msg(404, "La sede elegida no existe.");
            if (Empty(q("nombre")) || Empty(q("email")) || Empty(q("telefono"))) return Msg(400, "Complete nombre, correo y teléfono.");
            s.SupportRequests.Add(new() { Nombre = q("nombre"), Email = q("email"), Telefono = q("telefono"), Sede = b.sede, SedeNombre = Empty(q("sede_nombre")) ? b.sede_nombre : q("sede_nombre") });
            return Msg(200, $"Recibimos su pedido de asistencia para {b.sede_nombre}. Lo contactaremos a la brevedad.");
        });

        // --- Push registration and settings ---
        Get(P + "ws_registro_token", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return Msg(404, "Socio inexistente.");
            s.Registrations.RemoveAll(x => x.Client == c.client && x.Socio == m.idusuario);
            s.Registrations.Add(new() { Client = c.client, Socio = m.idusuario, Player = q("player"), Token = q("token"), Plataforma = q("plataforma"), Version = q("version"), Pais = q("pais"), VersApp = q("versapp"), ProyectId = q("proyectid"), ProyectIdVersion = q("proyectid_version") });
            return Msg(200, Empty(q("player")) && Empty(q("token")) ? "Notificaciones desactivadas en este dispositivo." : "Dispositivo registrado para recibir notificaciones.");
        });

        Get(P + "ws_configuracion", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return NF();
            var r = s.Registrations.Find(x => x.Client == c.client && x.Socio == m.idusuario);
            return Ok(new { c.client, player = r?.Player ?? "", token = r?.Token ?? "", status_code = 200 });
        });

        // --- Contact ---
        Get(P + "ws_areas_organizacion", q => s.Club(q("client")) is { } c ? Ok(c.areas) : NF());

        Get(P + "ws_asistencia_menu", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return Msg(404, "Socio inexistente.");
            var a = c.areas.Find(x => x.id == q("sector"));
            if (a == null) return Msg(404, "El área elegida no existe.");
            if (Empty(q("comentarios"))) return Msg(400, "Escriba el motivo de su consulta.");
            s.ContactMessages.Add(new() { Client = c.client, Socio = m.idusuario, Sector = a.id, SectorNombre = a.sector, Comentarios = q("comentarios") });
            return Msg(200, $"Su mensaje fue enviado a {a.sector}. Le responderemos a la brevedad.");
        });

        // --- Surveys and notifications ---
        Get(P + "ws_encuestas", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return NF();
            return Ok(c.surveys.Where(v => v.tipo == "experiencia" && (Empty(v.sede) || v.sede == q("sede"))).Select(v => new
            {
                v.idEncuesta, v.titulo, yavoto = s.Votes.Exists(x => x.Client == c.client && x.Encuesta == v.idEncuesta && x.Socio == m.idusuario) ? "1" : "0"
            }).ToList());
        });

        Get(P + "ws_encuestas_respuestas", q => s.Club(q("client"))?.surveys.Find(v => v.idEncuesta == q("encuesta")) is { } v ? Ok(Rows(v)) : NF());

        // encuesta= names the survey; idEncuesta= (automatic survey) names the notification's evento, or else the survey.
        Get(P + "ws_encuestas_valoraciones", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return Msg(404, "Socio inexistente.");
            var v = !Empty(q("encuesta")) ? c.surveys.Find(x => x.idEncuesta == q("encuesta"))
                : c.surveys.Find(x => !Empty(x.evento) && x.evento == q("idEncuesta")) ?? c.surveys.Find(x => x.idEncuesta == q("idEncuesta"));
            if (v == null || v.tipo == "ddjj") return Msg(404, "La encuesta no existe.");
            if (s.Votes.Exists(x => x.Client == c.client && x.Encuesta == v.idEncuesta && x.Socio == m.idusuario)) return Msg(400, "Usted ya respondió esta encuesta.");
            if (!v.respuestas.Exists(x => x.idrespuesta == q("respuesta"))) return Msg(400, "La respuesta elegida no corresponde a esta encuesta.");
            s.Votes.Add(new() { Client = c.client, Encuesta = v.idEncuesta, Socio = m.idusuario, Respuesta = q("respuesta"), Comentarios = q("comentarios"), Token = q("token") });
            return Msg(200, "¡Gracias por su opinión!");
        });

        Get(P + "ws_encuestas_automaticas", q =>
        {
            var c = s.Club(q("client"));
            if (c == null) return NF();
            var v = c.surveys.Find(x => x.tipo == "automatica" && x.evento == q("evento"));
            return v != null ? Ok(Rows(v)) : c.notifications.Exists(x => x.evento == q("evento")) ? Ok(Array.Empty<object>()) : NF();
        });

        Get(P + "ws_notificaciones", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return NF();
            return Ok(c.notifications.Where(n => (Empty(n.sede) || n.sede == q("sede")) && (Empty(n.socio) || n.socio == m.idusuario)).Select(n => new
            {
                n.titulo, n.fecha, n.texto, n.evento, responde = c.surveys.Exists(v => v.tipo == "automatica" && v.evento == n.evento) ? "1" : "0"
            }).ToList());
        });

        // --- Card, profile, benefits ---
        Get("/pnl/api/get_membresias_socioApp", q =>
        {
            var m = s.Club(q("client"))?.members.Find(x => x.dni == q("socio"));
            if (m == null) return NF();
            var contract = m.contract ?? new Contract { contrato = "", actividad = "", vigencia_contrato = "", total_clases = "", asistencias = "", ultima_clase = "" };
            return Ok(new { contract.contrato, m.nombre, m.nrosocio, m.categoria, m.photo, m.vigenciah, contract.actividad, contract.vigencia_contrato, contract.total_clases, contract.asistencias, contract.ultima_clase });
        });

        Get(P + "ws_perfil", q => s.Find(q("client"), q("socio")).Item2 is { } m ? Ok(new
        {
            m.nombre, m.nrosocio, m.categoria, m.photo, m.sistema_puntos_categoria, m.sistema_puntos_vigencia, m.sistema_puntos_puntos, m.domicilio, m.telefono, m.celular, m.fechanacimiento, m.email
        }) : NF());

        Get(P + "ws_home_beneficios", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return NF();
            return Ok(c.benefits.Where(b => Empty(b.sede) || b.sede == q("ptovta")).Select(b => new { b.id, b.titulo, b.imagen, b.url }).ToList());
        });

        // --- Bookings: history, cancel, rate, health declaration ---
        Get(P + "wsturnero_mis_reservas", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return NF();
            return Ok(s.Bookings.Where(b => b.Client == c.client && b.Socio == m.idusuario).OrderByDescending(b => b.Fecha).ThenByDescending(b => b.IdReserva).Select(b => new
            {
                descripcion_concepto = ClassName(c, b.Id), fecha = b.Fecha, idreserva = b.IdReserva.ToString(), id = b.Id, estado = b.Estado,
                hab_encuesta = b.Estado == "1" && string.CompareOrdinal(b.Fecha, Today) < 0 ? "1" : "0",
                yaCalifico = s.Ratings.Exists(r => r.Client == c.client && r.IdReserva == b.IdReserva) ? "1" : "0",
                ddjj_digital = c.ddjj ? "1" : "0"
            }).ToList());
        });

        Get(P + "wsturnero_mis_reservas_cancelar", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return Msg(404, "Socio inexistente.");
            var b = FindBooking(c, q("idReserva"), m.idusuario, q("id"));
            if (b == null) return Msg(404, "La reserva no existe.");
            if (b.Estado != "1") return Msg(400, "La reserva ya estaba cancelada.");
            if (string.CompareOrdinal(b.Fecha, Today) < 0) return Msg(400, "No se puede cancelar la reserva de una clase pasada.");
            b.Estado = "0";
            return Msg(200, $"Se canceló su reserva de {ClassName(c, b.Id)} del {Es(b.Fecha)}.");
        });

        Get(P + "wsturnero_mis_reservas_calificar", q =>
        {
            var c = s.Club(q("client"));
            if (c == null) return Msg(404, "Cliente inexistente.");
            var b = FindBooking(c, q("idReserva"), null, q("id"));
            if (b == null) return Msg(404, "La reserva no existe.");
            if (s.Ratings.Exists(r => r.Client == c.client && r.IdReserva == b.IdReserva)) return Msg(400, "Usted ya calificó esta clase.");
            if (!int.TryParse(q("califica"), out var n) || n < 1 || n > 5) return Msg(400, "La calificación debe ser un valor de 1 a 5.");
            if (b.Estado != "1" || string.CompareOrdinal(b.Fecha, Today) >= 0) return Msg(400, "Solo puede calificar clases ya realizadas.");
            s.Ratings.Add(new() { Client = c.client, IdReserva = b.IdReserva, Id = b.Id, Califica = n, Comentarios = q("comentarios") });
            return Msg(200, "¡Gracias por calificar la clase!");
        });

        Get(P + "ws_ddjj_digital", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            var b = m == null ? null : FindBooking(c, q("reserva"), m.idusuario, null);
            if (b == null) return NF();
            return Ok(c.surveys.Where(v => v.tipo == "ddjj").Select(v => new
            {
                v.idEncuesta, v.titulo, yavoto = s.DdjjAnswers.Exists(a => a.Client == c.client && a.Reserva == b.IdReserva && a.Encuesta == v.idEncuesta) ? "1" : "0"
            }).ToList());
        });

        Get(P + "ws_ddjj_digital_valoraciones", q =>
        {
            var c = s.Club(q("client"));
            if (c == null) return Msg(404, "Cliente inexistente.");
            var b = FindBooking(c, q("reserva"), null, null);
            if (b == null) return Msg(404, "La reserva no existe.");
            if (b.Estado != "1") return Msg(400, "La reserva está cancelada.");
            var v = c.surveys.Find(x => x.tipo == "ddjj" && x.idEncuesta == q("encuesta"));
            if (v == null) return Msg(404, "La declaración jurada no existe.");
            if (s.DdjjAnswers.Exists(a => a.Client == c.client && a.Reserva == b.IdReserva && a.Encuesta == v.idEncuesta)) return Msg(400, "Esta pregunta ya fue respondida para la reserva.");
            if (!v.respuestas.Exists(x => x.idrespuesta == q("respuesta"))) return Msg(400, "La respuesta elegida no corresponde a esta pregunta.");
            s.DdjjAnswers.Add(new() { Client = c.client, Reserva = b.IdReserva, Encuesta = v.idEncuesta, Respuesta = q("respuesta"), Comentarios = q("comentarios") });
            return Msg(200, "Declaración jurada registrada.");
        });

        // --- On demand ---
        Get(P + "ws_ondemand_clases", q => s.Club(q("client")) is { } c ? Ok(c.ondemand.Select(o => new { o.id, o.clase, o.photo }).ToList()) : NF());

        Get(P + "ws_ondemand_detalle", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            return m != null && c.ondemand.Find(o => o.id == q("clase")) is { } o ? Ok(o.videos) : NF();
        });

        // --- Timetable, class detail, room layout, booking, live ---
        Get(P + "wsturnero_socio_x_fecha", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null || !c.branches.Exists(b => b.sede == q("sede"))) return NF();
            return Ok(c.classes.Where(k => k.sede == q("sede") && On(k, q("fecha"), out _) && (q("vivo") != "1" || k.vivo)).OrderBy(k => k.inicio).Select(k => new
            {
                k.id, k.descripcion_concepto, k.sala, k.inicio, k.fin, canal = k.canal ?? "", canal_youtube = k.canal_youtube ?? "0"
            }).ToList());
        });

        Get(P + "wsturnero_detalle_x_fecha", q =>
        {
            var c = s.Club(q("client"));
            var k = c?.classes.Find(x => x.id == q("id"));
            if (k == null || !On(k, q("fecha"), out var d)) return NF();
            return Ok(new[] { new
            {
                k.id, k.descripcion_concepto, k.sala, k.inicio, k.informacion,
                cupo = Math.Max(0, k.cupo - Active(c, k, Ymd(d)).Count).ToString(), lista_espera = Math.Max(0, k.lista_espera - Waiting(c, k, Ymd(d)).Count).ToString()
            } });
        });

        Get(P + "wsturnero_detalle_x_fecha_salas", q =>
        {
            var c = s.Club(q("client"));
            var k = c?.classes.Find(x => x.id == q("id"));
            if (k?.sector == null || !On(k, q("fecha"), out var d)) return NF();
            var taken = Active(c, k, Ymd(d));
            return Ok(Enumerable.Range(1, k.ubicaciones).Select(n => n.ToString()).Select(n => taken.Exists(b => b.Ubicacion == n)
                ? new { k.sector, posicion = n, icono = s.Data.spotTaken, estado = "0" } : new { k.sector, posicion = n, icono = s.Data.spotFree, estado = "1" }).ToList());
        });

        Get(P + "wsturnero_reserva_x_fecha", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return Msg(404, "Socio inexistente.");
            var k = c.classes.Find(x => x.id == q("id"));
            if (k == null) return Msg(404, "La clase no existe.");
            if (!On(k, q("fecha"), out var d)) return Msg(400, "La clase no se dicta en la fecha indicada.");
            if (d < DateTime.Today) return Msg(400, "No se puede reservar una clase de una fecha pasada.");
            string f = Ymd(d), sec = q("sector"), ub = q("ubicacion");
            var active = Active(c, k, f);
            var waiting = Waiting(c, k, f);
            int left = k.cupo - active.Count;
            if (active.Exists(b => b.Socio == m.idusuario)) return Msg(400, $"Ya tiene una reserva para {k.descripcion_concepto} el {Es(d)}.");
            if (q("tipo_reserva") == "1")
            {
                if (left > 0) return Msg(400, "La clase todavía tiene lugares disponibles: puede reservarla directamente.");
                if (waiting.Exists(w => w.Socio == m.idusuario)) return Msg(400, "Ya está anotado en la lista de espera de esta clase.");
                if (waiting.Count >= k.lista_espera) return Msg(400, k.lista_espera == 0 ? "Esta clase no tiene lista de espera." : "La lista de espera de esta clase está completa.");
                s.WaitingList.Add(new() { Client = c.client, Socio = m.idusuario, Id = k.id, Fecha = f });
                return Msg(200, $"Quedó anotado en la lista de espera de {k.descripcion_concepto} del {Es(d)} (lugar {waiting.Count + 1}).");
            }
            if (q("tipo_reserva") != "0") return Msg(400, "Tipo de reserva inválido.");
            if (left <= 0) return Msg(400, waiting.Count < k.lista_espera ? "No quedan lugares disponibles. Puede anotarse en la lista de espera." : "No quedan lugares disponibles.");
            if (k.sector == null && (!Empty(sec) || !Empty(ub))) return Msg(404, "Esta clase no tiene ubicaciones para elegir.");
            if (k.sector != null)
            {
                if (Empty(sec) && Empty(ub)) return Msg(400, "Elija una ubicación en el plano de la sala.");
                if (!string.Equals(sec, k.sector, StringComparison.OrdinalIgnoreCase) || !int.TryParse(ub, out var n) || n < 1 || n > k.ubicaciones) return Msg(404, "La ubicación elegida no existe.");
                (sec, ub) = (k.sector, n.ToString());
                if (active.Exists(b => b.Ubicacion == ub)) return Msg(400, $"La ubicación {sec}-{ub} ya está ocupada.");
            }
            else (sec, ub) = ("", "");
            s.WaitingList.RemoveAll(w => w.Client == c.client && w.Id == k.id && w.Fecha == f && w.Socio == m.idusuario);
            s.Bookings.Add(new() { IdReserva = s.Bookings.Select(b => b.IdReserva).DefaultIfEmpty(9000).Max() + 1, Client = c.client, Socio = m.idusuario, Id = k.id, Fecha = f, Estado = "1", Sector = sec, Ubicacion = ub });
            return Msg(200, $"Reserva confirmada: {k.descripcion_concepto} el {Es(d)} a las {k.inicio}" + (Empty(ub) ? "." : $", ubicación {sec}-{ub}."));
        });

        Get(P + "wsenvivo_x_fecha", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            var k = c?.classes.Find(x => x.id == q("id"));
            if (m == null || k == null) return NF();
            bool on = On(k, q("fecha"), out var d);
            var active = Active(c, k, Ymd(d));
            var why = !k.vivo ? "Esta clase no se transmite en vivo." : !on ? "La clase no se dicta en la fecha indicada."
                : d < DateTime.Today ? "La clase ya finalizó." : active.Exists(b => b.Socio == m.idusuario) ? "Ya tiene reservada esta clase en vivo."
                : active.Count >= k.cupo ? "No quedan lugares disponibles en esta clase en vivo." : null;
            return Ok(why != null ? new { habilita = "0", mensaje = why }
                : new { habilita = "1", mensaje = $"¿Confirma su lugar en {k.descripcion_concepto} del {Es(d)} a las {k.inicio}? Quedan {k.cupo - active.Count} lugares." });
        });

        Get("/pnl/api/ws_geolocalizacion", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null) return Msg(404, "Socio inexistente.");
            // The app formats the coordinates with the phone's culture, so a decimal comma is accepted too.
            bool Num(string t, double max, out double v) => double.TryParse(t.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v) && Math.Abs(v) <= max;
            if (!Num(q("lat"), 90, out var lat) || !Num(q("lng"), 180, out var lng)) return Msg(400, "Coordenadas inválidas.");
            s.Locations.Add(new() { Client = c.client, Socio = m.idusuario, Lat = lat, Lng = lng, Menu = q("menu") });
            return Msg(200, "Ubicación registrada.");
        });

        // --- Training plans and WODs (tipo 1 / 2) ---
        Get(P + "ws_planes", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            if (m == null || (q("tipo") != "1" && q("tipo") != "2")) return NF();
            return Ok(Plans(c, m).Where(p => p.tipo.ToString() == q("tipo")).Select(p => new { p.id, p.plan, p.objetivo, p.observaciones, p.imagen }).ToList());
        });

        Get(P + "ws_planes_detalle", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            var p = m == null ? null : Plans(c, m).FirstOrDefault(x => x.id == q("plan"));
            return p == null ? NF() : Ok(p.partes.Select(x => new { x.id, x.plan, x.imagen }).ToList());
        });

        Get(P + "ws_planes_ejercicios", q =>
        {
            var (c, m) = s.Find(q("client"), q("socio"));
            var sp = m == null ? null : Plans(c, m).FirstOrDefault(x => x.id == q("plan"))?.partes.Find(x => x.id == q("subplan"));
            return sp == null ? NF() : Ok(sp.ejercicios);
        });
    }
}
