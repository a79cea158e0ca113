// Stand-in for the gym's database: the seed file (seed.json), loaded at start into the entities
// the app shares with its gym service, and the changes of this run, kept in memory. Dates written
// "@+n" or "@-n HH:mm" in the seed are days from today.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using DTOs.Xamarin;
using ElnoRa.App.DTOs;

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
                reserva.ClaseId = datos.Ocurrencia(datos.Clases.Single(c => c.Id == reserva.Clase.Id), reserva.Clase.Fecha).Id;
                reserva.Clase = null;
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
            return Abonos.Where(a => cliente.Abonos.Any(x => x.Id == a.Id))
                .SelectMany(a => a.Actividades)
                .Where(x => x.CantidadClases > 0)
                .GroupBy(x => x.ActividadId)
                .Select(g => new KeyValuePair<string, int>(Actividad(g.Key).Nombre, Math.Max(0, g.Sum(x => x.CantidadClases) - reservas.Count(a => a == g.Key))))
                .ToList();
        }

        public IEnumerable<Ocurrencia> ClasesDelDia(DateTime dia)
        {
            return Clases.Where(c => c.Repetir ? SeDicta(c, dia.DayOfWeek) : c.Fecha.Date == dia.Date)
                .Select(c => Ocurrencia(c, dia))
                .OrderBy(o => o.Fecha)
                .ToList();
        }

        static bool SeDicta(Clase clase, DayOfWeek dia)
        {
            switch (dia)
            {
                case DayOfWeek.Monday: return clase.Lunes;
                case DayOfWeek.Tuesday: return clase.Martes;
                case DayOfWeek.Wednesday: return clase.Miercoles;
                case DayOfWeek.Thursday: return clase.Jueves;
                case DayOfWeek.Friday: return clase.Viernes;
                case DayOfWeek.Saturday: return clase.Sabado;
                default: return clase.Domingo;
            }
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

    sealed class Ocurrencia
    {
        public Guid Id;
        public Clase Clase;
        public DateTime Fecha;
    }

    /// <summary>
    /// A survey and whether the member has answered it.
    /// </summary>
    sealed class Encuesta : EncuestaXamarin
    {
        public bool Respondida { get; set; }
    }
}
