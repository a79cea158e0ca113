// Stand-in for the gym's database: the seed file (seed.json), loaded at start, and the changes of
// this run, kept in memory. Dates written "@+n" or "@-n HH:mm" in the seed are days from today.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ElnoRa.GymService
{
    sealed class Datos
    {
        public List<JsonObject> Gimnasios { get; set; }
        public string Colores { get; set; }
        public List<JsonObject> TiposDocumento { get; set; }
        public List<JsonObject> Modulos { get; set; }
        public List<JsonObject> Sedes { get; set; }
        public List<JsonObject> Salas { get; set; }
        public List<JsonObject> GruposMusculares { get; set; }
        public List<JsonObject> Ejercicios { get; set; }
        public List<JsonObject> Noticias { get; set; }
        public List<JsonObject> Rutinas { get; set; }
        public List<JsonObject> Dietas { get; set; }
        public List<JsonObject> Medidas { get; set; }
        public List<Profesor> Profesores { get; set; }
        public List<Actividad> Actividades { get; set; }
        public List<Abono> Abonos { get; set; }
        public List<Cliente> Clientes { get; set; }
        public List<Pago> Pagos { get; set; }
        public List<Clase> Clases { get; set; }
        public List<Reserva> Reservas { get; set; }
        public List<Mensaje> Mensajes { get; set; }
        public List<Encuesta> Encuestas { get; set; }

        /// <summary>
        /// The classes given on a day, by the id the app books them with.
        /// </summary>
        readonly Dictionary<Guid, Ocurrencia> ocurrencias = new Dictionary<Guid, Ocurrencia>();

        public static Datos Load(string path)
        {
            var text = Regex.Replace(File.ReadAllText(path), "\"@([+-]\\d+)(?: (\\d\\d):(\\d\\d))?\"", m =>
            {
                var fecha = DateTime.Today.AddDays(int.Parse(m.Groups[1].Value));
                if (m.Groups[2].Success)
                {
                    fecha = fecha.AddHours(int.Parse(m.Groups[2].Value)).AddMinutes(int.Parse(m.Groups[3].Value));
                }
                return "\"" + fecha.ToString("yyyy-MM-ddTHH:mm:ss") + "\"";
            });
            var datos = JsonSerializer.Deserialize<Datos>(text, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            // A seeded booking names the weekly class and its day; from here on it names the class
            // given that day.
            foreach (var reserva in datos.Reservas)
            {
                reserva.ClaseId = datos.Ocurrencia(datos.Clases.Single(c => c.Id == reserva.ClaseId), reserva.Fecha).Id;
            }
            return datos;
        }

        public static Guid Id(JsonObject o) => o["Id"].GetValue<Guid>();

        public Cliente Cliente(Guid id) => Clientes.SingleOrDefault(c => c.Id == id);

        public Actividad Actividad(Guid id) => Actividades.Single(a => a.Id == id);

        public JsonObject Sede(Guid id) => Sedes.Single(s => Id(s) == id);

        /// <summary>
        /// "Inhabilitado" once the due date of the member's latest payment has passed.
        /// </summary>
        public string Estado(Cliente cliente)
        {
            var ultimo = Pagos.Where(p => p.ClienteId == cliente.Id).OrderByDescending(p => p.FechaPago).FirstOrDefault();
            return ultimo?.ProximoVencimiento < DateTime.Now ? "Inhabilitado" : "Habilitado";
        }

        /// <summary>
        /// Per activity, the classes the member's plans allow less the member's bookings of it.
        /// </summary>
        public List<KeyValuePair<string, int>> TurnosDisponibles(Cliente cliente)
        {
            var reservas = Reservas.Where(r => r.ClienteId == cliente.Id).Select(r => ocurrencias[r.ClaseId].Clase.ActividadId).ToList();
            return Abonos.Where(a => cliente.AbonoIds.Contains(a.Id))
                .SelectMany(a => a.Actividades)
                .Where(x => x.CantidadClases > 0)
                .GroupBy(x => x.ActividadId)
                .Select(g => new KeyValuePair<string, int>(Actividad(g.Key).Nombre, Math.Max(0, g.Sum(x => x.CantidadClases) - reservas.Count(a => a == g.Key))))
                .ToList();
        }

        public IEnumerable<Ocurrencia> ClasesDelDia(DateTime dia)
        {
            return Clases.Where(c => c.Repetir ? c.SeDictaEl(dia.DayOfWeek) : c.Fecha.Date == dia.Date)
                .Select(c => Ocurrencia(c, dia))
                .OrderBy(o => o.Fecha)
                .ToList();
        }

        public bool TryOcurrencia(Guid id, out Ocurrencia ocurrencia) => ocurrencias.TryGetValue(id, out ocurrencia);

        /// <summary>
        /// A weekly class on one day; its id comes from the class and the day, so it stays the
        /// same for the whole run.
        /// </summary>
        Ocurrencia Ocurrencia(Clase clase, DateTime dia)
        {
            var id = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(clase.Id + dia.ToString("yyyyMMdd"))));
            if (!ocurrencias.TryGetValue(id, out var ocurrencia))
            {
                ocurrencia = new Ocurrencia { Id = id, Clase = clase, Fecha = dia.Date.AddHours(clase.Hora).AddMinutes(clase.Minuto) };
                ocurrencias.Add(id, ocurrencia);
            }
            return ocurrencia;
        }

        public int Ocupados(Guid ocurrenciaId) => Reservas.Count(r => r.ClaseId == ocurrenciaId);

        /// <summary>
        /// A member or a teacher, as the sender or receiver of a message.
        /// </summary>
        public object Persona(Guid id)
        {
            var cliente = Cliente(id);
            if (cliente != null)
            {
                return new { cliente.Id, cliente.Nombre, cliente.Apellido, cliente.NombreCompleto };
            }
            var profesor = Profesores.SingleOrDefault(p => p.Id == id);
            return profesor == null ? null : new { profesor.Id, profesor.Nombre, profesor.Apellido, profesor.NombreCompleto };
        }
    }

    sealed class Cliente
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string NombreCompleto => Nombre + " " + Apellido;
        public Guid TipoDocumentoId { get; set; }
        public string NroDocumento { get; set; }
        public string CorreoElectronico { get; set; }
        public Guid SexoId { get; set; }
        public DateTime FechaNacimiento { get; set; }
        public string Telefono { get; set; }
        public string Celular { get; set; }
        public Guid? SedeId { get; set; }
        public DateTime FechaAlta { get; set; }
        public string Foto { get; set; }
        public List<Guid> ModuloIds { get; set; }
        public List<Guid> AbonoIds { get; set; }
    }

    sealed class Profesor
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string NombreCompleto => Nombre + " " + Apellido;
        public string Foto { get; set; }
        public List<Guid> ActividadIds { get; set; }
    }

    sealed class Actividad
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        /// <summary>
        /// 0: an activity without classes, open all day.
        /// </summary>
        public int Tipo { get; set; }
        public DateTime? FechaBaja { get; set; }
    }

    sealed class Abono
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public int Meses { get; set; }
        public decimal Precio { get; set; }
        public bool EsPack { get; set; }
        public List<Guid> SedeIds { get; set; }
        public List<AbonoActividad> Actividades { get; set; }
    }

    sealed class AbonoActividad
    {
        public Guid ActividadId { get; set; }
        public int CantidadClases { get; set; }
    }

    sealed class Pago
    {
        public Guid Id { get; set; }
        public Guid ClienteId { get; set; }
        public Guid? AbonoId { get; set; }
        public DateTime FechaPago { get; set; }
        public DateTime? ProximoVencimiento { get; set; }
        public decimal Importe { get; set; }
    }

    /// <summary>
    /// A class of the weekly schedule (Repetir with its weekdays) or of one date (Fecha).
    /// </summary>
    sealed class Clase
    {
        public Guid Id { get; set; }
        public Guid SedeId { get; set; }
        public Guid SalaId { get; set; }
        public Guid ActividadId { get; set; }
        public Guid ProfesorId { get; set; }
        public DateTime Fecha { get; set; }
        public int Hora { get; set; }
        public int Minuto { get; set; }
        public int Duracion { get; set; }
        public int Capacidad { get; set; }
        public int? MinutosCancelacion { get; set; }
        public bool Repetir { get; set; }
        public bool Lunes { get; set; }
        public bool Martes { get; set; }
        public bool Miercoles { get; set; }
        public bool Jueves { get; set; }
        public bool Viernes { get; set; }
        public bool Sabado { get; set; }
        public bool Domingo { get; set; }

        public bool SeDictaEl(DayOfWeek dia)
        {
            switch (dia)
            {
                case DayOfWeek.Monday: return Lunes;
                case DayOfWeek.Tuesday: return Martes;
                case DayOfWeek.Wednesday: return Miercoles;
                case DayOfWeek.Thursday: return Jueves;
                case DayOfWeek.Friday: return Viernes;
                case DayOfWeek.Saturday: return Sabado;
                default: return Domingo;
            }
        }
    }

    sealed class Ocurrencia
    {
        public Guid Id;
        public Clase Clase;
        public DateTime Fecha;
    }

    sealed class Reserva
    {
        public Guid Id { get; set; }
        public Guid ClienteId { get; set; }
        public Guid ClaseId { get; set; }
        /// <summary>
        /// In the seed only: the day of the booked class.
        /// </summary>
        public DateTime Fecha { get; set; }
        public DateTime? FechaReserva { get; set; }
    }

    sealed class Mensaje
    {
        public Guid Id { get; set; }
        public DateTime Fecha { get; set; }
        public string Texto { get; set; }
        public bool Leido { get; set; }
        public Guid OrigenId { get; set; }
        public Guid DestinoId { get; set; }
    }

    sealed class Encuesta
    {
        public Guid Id { get; set; }
        public Guid ClienteId { get; set; }
        public Guid ProfesorId { get; set; }
        public DateTime Fecha { get; set; }
        public int Puntaje { get; set; }
        public string Comentarios { get; set; }
        public bool Respondida { get; set; }
    }
}
