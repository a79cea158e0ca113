// Stand-in for the gym's REST service and for the gym directory, which cannot be had here: an
// ASP.NET Core service on the loopback address given with --urls that answers the calls ElnoRa
// makes (see BaseService and its callers), each reply computed from the data and the request.
using System.Text.Json;
using System.Text.Json.Nodes;
using ElnoRa.App.DTOs;

namespace ElnoRa.GymService
{
    public static class GymServer
    {
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { PropertyNamingPolicy = null, PropertyNameCaseInsensitive = true };

        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            var datos = Datos.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(datos);
            var app = builder.Build();

            // Every reply is built and written out under the lock, as the requests come in parallel.
            IResult With(Func<object> reply)
            {
                lock (datos)
                {
                    var value = reply();
                    return value as IResult ?? Results.Text(JsonSerializer.Serialize(value, json), "application/json");
                }
            }
            IResult Refused(string message) => Results.Text(JsonSerializer.Serialize(new { Message = message }, json), "application/json", null, 400);

            // The gym directory; the gym this service serves has this service's own address.
            app.MapGet("/v1/gym", (HttpRequest request) => With(() => datos.Gimnasios.Select(g => new
            {
                Nombre = (string)g["Nombre"],
                ServicioRest = (string)g["ServicioRest"] ?? $"{request.Scheme}://{request.Host}/",
                Icon = (string)g["Icon"]
            })));
            app.MapGet("/images/color.txt", () => Results.Text(datos.Colores));

            app.MapGet("/{id:guid}/estado", (Guid id) => With(() => datos.Cliente(id) is Cliente c ? Results.Text(datos.Estado(c)) : Results.NotFound()));

            app.MapGet("/api/v1/persona/xamarin", (Guid tipoDocumento, string numeroDocumento) => With(() =>
            {
                var c = datos.Clientes.SingleOrDefault(v => v.TipoDocumentoId == tipoDocumento && v.NroDocumento == numeroDocumento?.Trim());
                return c == null ? Results.NotFound() : new { c.Id, c.Nombre, c.Apellido, c.TipoDocumentoId, c.NroDocumento, c.CorreoElectronico, c.SexoId, c.FechaNacimiento };
            }));

            app.MapGet("/api/v1/cliente/xamarin", (Guid id) => With(() =>
            {
                var c = datos.Cliente(id);
                if (c == null)
                {
                    return Results.NotFound();
                }
                var turnos = datos.TurnosDisponibles(c);
                return new
                {
                    c.Id, c.Nombre, c.Apellido, c.TipoDocumentoId, c.NroDocumento, c.CorreoElectronico, c.SexoId, c.FechaNacimiento,
                    c.NombreCompleto, c.Telefono, c.Celular, c.SedeId, c.FechaAlta, c.Foto,
                    Modulos = datos.Modulos.Where(m => c.Modulos.Any(x => x.Id == Datos.Id(m))).Select(m => new { Id = Datos.Id(m), Nombre = (string)m["Nombre"], Imagen = (string)m["Imagen"] }),
                    Reservas = datos.Reservas.Where(r => r.ClienteId == c.Id).Select(r =>
                    {
                        datos.TryOcurrencia(r.ClaseId, out var clase);
                        return new { r.Id, r.ClienteId, r.ClaseId, EstadoReserva = 0, r.FechaReserva, Actividad = datos.Actividad(clase.Clase.ActividadId).Nombre };
                    }),
                    Abonos = datos.Abonos.Where(a => c.Abonos.Any(x => x.Id == a.Id)).Select(a => new
                    {
                        a.Id, a.Nombre, a.Meses, a.Precio, EsPack = a.EsPack == true,
                        Actividades = a.Actividades.Select(x => new { Actividad = datos.Actividad(x.ActividadId), x.Tipo }).Select(x => new
                        {
                            x.Actividad.Id, x.Actividad.Nombre, x.Tipo, x.Actividad.FechaBaja,
                            Profesores = datos.Profesores.Where(p => p.Actividades.Any(y => y.Id == x.Actividad.Id)).Select(p => new { p.Id, p.NombreCompleto })
                        }),
                        Sedes = a.Sedes.Select(x => datos.Sede(x.Id))
                    }),
                    Pagos = datos.Pagos.Where(p => p.ClienteId == c.Id).Select(p => new { p.Id, p.FechaPago, p.ProximoVencimiento, p.AbonoId }),
                    TurnosDisponibles = turnos.Sum(t => t.Value),
                    TurnosDisponiblesLeyenda = "Turnos Disponibles: " + string.Join(",", turnos.Select(t => t.Key + " " + t.Value)),
                    Estado = datos.Estado(c)
                };
            }));

            app.MapGet("/api/v1/cliente", (Guid id) => With(() => datos.Cliente(id) is Cliente c
                ? new
                {
                    c.Id, c.Nombre, c.Apellido, c.TipoDocumentoId, c.NroDocumento, c.CorreoElectronico, c.SexoId, c.FechaNacimiento,
                    c.NombreCompleto, c.Foto, c.Telefono, c.Celular, c.SedeId, c.FechaAlta, Estado = datos.Estado(c)
                }
                : Results.NotFound()));
            app.MapPut("/api/v1/cliente", (Cliente enviado) => With(() =>
            {
                var c = datos.Cliente(enviado.Id);
                if (c == null)
                {
                    return Results.NotFound();
                }
                c.Nombre = enviado.Nombre;
                c.Apellido = enviado.Apellido;
                c.CorreoElectronico = enviado.CorreoElectronico;
                c.FechaNacimiento = enviado.FechaNacimiento;
                c.Telefono = enviado.Telefono;
                c.Celular = enviado.Celular;
                return Results.Ok();
            }));

            app.MapGet("/api/v1/modulo", () => With(() => datos.Modulos));
            app.MapGet("/api/v1/tipodocumento", () => With(() => datos.TiposDocumento));
            app.MapGet("/api/v1/sede", () => With(() => datos.Sedes));
            app.MapGet("/api/v1/profesor", () => With(() => datos.Profesores.Select(p => new
            {
                p.Id, p.Nombre, p.Apellido, p.NombreCompleto, p.Foto,
                Actividades = p.Actividades.Select(a => datos.Actividad(a.Id)).Select(a => new { a.Id, a.Nombre })
            })));
            app.MapGet("/api/v1/rutina/gruposmusculares", () => With(() => datos.GruposMusculares));
            app.MapGet("/api/v1/ejercicio", (Guid? id) => With(() => id == null
                ? datos.Ejercicios
                : datos.Ejercicios.SingleOrDefault(e => Datos.Id(e) == id) ?? (object)Results.NotFound()));
            app.MapGet("/api/v1/noticias", () => With(() => datos.Noticias.Where(n =>
                n["FechaPublicacion"].GetValue<DateTime>() <= DateTime.Now && n["FechaBaja"] == null)));

            app.MapGet("/api/v1/clase", (string fecha) => With(() =>
            {
                var dia = DateTime.ParseExact(fecha, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                return datos.ClasesDelDia(dia).Select(o =>
                {
                    var c = o.Clase;
                    var actividad = datos.Actividad(c.ActividadId);
                    var profesor = datos.Profesores.Single(p => p.Id == c.ProfesorId);
                    return new
                    {
                        o.Id, c.SedeId, Sede = datos.Sede(c.SedeId), c.SalaId, Sala = datos.Salas.Single(s => Datos.Id(s) == c.SalaId),
                        c.ActividadId, Actividad = new { actividad.Id, actividad.Nombre, actividad.FechaBaja },
                        c.ProfesorId, Profesor = new { profesor.Id, profesor.Nombre, profesor.Apellido, profesor.NombreCompleto },
                        o.Fecha, Horario = o.Fecha, c.Duracion, c.Capacidad, c.MinutosCancelacion, EstadoCalendario = 1,
                        CantidadOcupada = datos.Ocupados(o.Id)
                    };
                }).ToList();
            }));
            app.MapPost("/api/v1/reserva", (Reserva pedida) => With(() =>
            {
                if (!datos.TryOcurrencia(pedida.ClaseId, out var clase))
                {
                    return Refused("La clase no existe");
                }
                if (datos.Reservas.Any(r => r.ClaseId == clase.Id && r.ClienteId == pedida.ClienteId))
                {
                    return Refused("Ya tenés una reserva en esta clase");
                }
                if (datos.Ocupados(clase.Id) >= clase.Clase.Capacidad)
                {
                    return Refused("La clase está completa");
                }
                var reserva = new Reserva { Id = Guid.NewGuid(), ClienteId = pedida.ClienteId, ClaseId = clase.Id, FechaReserva = DateTime.Now };
                datos.Reservas.Add(reserva);
                return reserva;
            }));
            app.MapDelete("/api/v1/reserva", (Guid id) => With(() => datos.Reservas.RemoveAll(r => r.Id == id) > 0 ? Results.Ok() : Results.NotFound()));

            app.MapGet("/api/v1/pago/{clienteId:guid}", (Guid clienteId) => With(() => datos.Pagos.Where(p => p.ClienteId == clienteId).Select(p => new
            {
                p.Id, p.FechaPago, p.ProximoVencimiento, datos.Cliente(clienteId).NombreCompleto,
                Abono = datos.Abonos.SingleOrDefault(a => a.Id == p.AbonoId)?.Nombre, p.Importe
            })));

            // The conversation between a member and a teacher; what the member had not read is
            // sent once as unread and then counts as read.
            app.MapGet("/api/v1/cliente/mensajes", (Guid idCliente, Guid idProfesor) => With(() =>
            {
                var mensajes = datos.Mensajes.Where(m => (m.OrigenId == idCliente && m.DestinoId == idProfesor) || (m.OrigenId == idProfesor && m.DestinoId == idCliente)).ToList();
                var respuesta = mensajes.Select(m => new { m.Id, m.Fecha, m.Texto, m.Leido, m.OrigenId, Origen = datos.Persona(m.OrigenId), m.DestinoId, Destino = datos.Persona(m.DestinoId) }).ToList();
                mensajes.Where(m => m.DestinoId == idCliente).ToList().ForEach(m => m.Leido = true);
                return respuesta;
            }));
            app.MapPost("/api/v1/mensaje", (Mensaje mensaje) => With(() =>
            {
                mensaje.Id = Guid.NewGuid();
                datos.Mensajes.Add(mensaje);
                return mensaje;
            }));

            app.MapGet("/api/v1/cliente/dieta/xamarin", (Guid idCliente) => With(() => DelCliente(datos.Dietas, idCliente)));
            app.MapGet("/api/v1/cliente/medidas/xamarin", (Guid idCliente) => With(() => DelCliente(datos.Medidas, idCliente)));
            // Each exercise of a routine carries its catalogue entry (id, link and name).
            app.MapGet("/api/v1/cliente/rutina/xamarin", (Guid idCliente) => With(() => DelCliente(datos.Rutinas, idCliente).Select(r =>
            {
                var rutina = r.DeepClone().AsObject();
                foreach (var item in rutina["Ejercicios"].AsArray().Select(e => e.AsObject()))
                {
                    var ejercicio = datos.Ejercicios.Single(e => Datos.Id(e) == item["EjercicioId"].GetValue<Guid>());
                    item["Ejercicio"] = new JsonObject { ["Id"] = ejercicio["Id"].DeepClone(), ["Link"] = ejercicio["Link"]?.DeepClone(), ["Nombre"] = ejercicio["Nombre"].DeepClone() };
                    item["EjercicioNombre"] = ejercicio["Nombre"].DeepClone();
                }
                return rutina;
            }).ToList()));

            app.MapGet("/api/v1/cliente/encuesta", (Guid id) => With(() => datos.Encuestas.Where(e => e.ClienteId == id && !e.Respondida).Select(e => new
            {
                e.Id, e.ClienteId, e.ProfesorId, ProfesorNombre = datos.Profesores.Single(p => p.Id == e.ProfesorId).NombreCompleto, e.Fecha, e.Puntaje, e.Comentarios
            })));
            app.MapPut("/api/v1/encuesta", (Guid id, Encuesta respuesta) => With(() =>
            {
                var encuesta = datos.Encuestas.SingleOrDefault(e => e.Id == id);
                if (encuesta == null)
                {
                    return Results.NotFound();
                }
                encuesta.Puntaje = respuesta.Puntaje;
                encuesta.Comentarios = respuesta.Comentarios;
                encuesta.Respondida = true;
                return Results.Ok();
            }));
            return app;
        }

        static IEnumerable<JsonObject> DelCliente(IEnumerable<JsonObject> lista, Guid clienteId)
        {
            return lista.Where(o => o["ClienteId"]?.GetValue<Guid>() == clienteId);
        }
    }
}
