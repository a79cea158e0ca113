/*
 * RutinaXamDto holds a date range and a list of EjercicioXamDto. Each exercise points to an
 * EjercicioBaseXamDto and has its own list of RutinaEjercicioSerieXamDto entries. Read-only
 * properties turn these values into display text and show/hide flags. An entry with Repeticiones
 * above zero counts as a repetition entry; any other entry counts as a time entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DTOs.Xamarin
{
    public class RutinaXamDto
    {
        public RutinaXamDto()
        {
            this.Ejercicios = new List<EjercicioXamDto>();
        }
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }
        public Guid? ClienteId { get; set; }
        public DateTime? FechaBaja { get; set; }
        public IList<EjercicioXamDto> Ejercicios { get; set; }
        public string Observaciones { get; set; }
        /// <summary>
        /// A null ClienteId counts the same as Guid.Empty. With a client, the text is "Vence el "
        /// followed by FechaHasta in dd/MM/yyyy form; without one, it is only FechaDesde in that
        /// form.
        /// </summary>
        public string TextoAVencer { get { return !ClienteId.GetValueOrDefault().Equals(Guid.Empty) ? "Vence el " + FechaHasta.ToString("dd/MM/yyyy") : FechaDesde.ToString("dd/MM/yyyy"); } }
        /// <summary>
        /// Same branch as TextoAVencer, with the "Vencio el " prefix.
        /// </summary>
        public string TextoVencido { get { return !ClienteId.GetValueOrDefault().Equals(Guid.Empty) ? "Vencio el " + FechaHasta.ToString("dd/MM/yyyy") : FechaDesde.ToString("dd/MM/yyyy"); } }
        /// <summary>
        /// True when there is no client, or when the local clock has not yet passed FechaHasta.
        /// </summary>
        public bool MostrarAVencer { get { return ClienteId.GetValueOrDefault().Equals(Guid.Empty) || DateTime.Now <= this.FechaHasta; } }
        /// <summary>
        /// The exact negation of MostrarAVencer's condition, so at a given instant exactly one of
        /// the two is true; a routine with no client is never shown as expired.
        /// </summary>
        public bool MostrarVencido { get { return !ClienteId.GetValueOrDefault().Equals(Guid.Empty) && DateTime.Now > FechaHasta; } }
    }
    public class EjercicioXamDto
    {
        public Guid Id { get; set; }
        public Guid EjercicioId { get; set; }
        public EjercicioBaseXamDto Ejercicio { get; set; }
        public bool Lunes { get; set; }
        public bool Martes { get; set; }
        public bool Miercoles { get; set; }
        public bool Jueves { get; set; }
        public bool Viernes { get; set; }
        public bool Sabado { get; set; }
        public bool Domingo { get; set; }
        public IList<RutinaEjercicioSerieXamDto> Series { get; set; }
        public int Orden { get; set; }
        /// <summary>
        /// These getters read Series directly, so it must be set first. One entry with Repeticiones
        /// above zero gives the whole exercise the repetition labels; a list of only time entries,
        /// or an empty list, gives the interval labels.
        /// </summary>
        public string SeriesLabel { get { return Series.Any(v => v.Repeticiones > 0) ? "Series" : "Intervalos"; } }
        public string RepeticionesLabel { get { return Series.Any(v => v.Repeticiones > 0) ? "Repeticiones" : "Tiempos"; } }
        public string SeriesCount { get { return Series.Count.ToString(); } }
        /// <summary>
        /// Sorts entries by Series and joins them with "-". Example: (Series 2, Repeticiones 10),
        /// (Series 1, Repeticiones 12) and (Series 3, Tiempo 1, Segundos "30") give "12-10-1'30''".
        /// An empty list gives an empty string.
        /// </summary>
        public string RepeticionesCount { get { return String.Join("-", Series.OrderBy(v => v.Series).Select(v => v.Repeticiones > 0 ? v.Repeticiones.ToString() : $"{v.Tiempo}'{v.Segundos}''").ToArray()); } }
        public int? SuperSerie { get; set; }
        public string EjercicioNombre { get; set; }
    }

    public class RutinaEjercicioSerieXamDto
    {
        public Guid Id { get; set; }
        public int Series { get; set; }
        public int Repeticiones { get; set; }
        public int Tiempo { get; set; }
        public string Segundos { get; set; }
        public string Intensidad { get; set; }
        public string Peso { get; set; }
        public string Agarre { get; set; }
        public string DescansoM { get; set; }
        public string DescansoS { get; set; }
        public string Comentario { get; set; }
        public string Distancia { get; set; }
        public string SeriesLabel { get { return Repeticiones > 0 ? "Serie" : "Intervalo"; } }
        public string RepeticionesLabel { get { return Repeticiones > 0 ? "Repeticion" : "Tiempo"; } }
        /// <summary>
        /// Repeticiones 8 gives "8"; Repeticiones 0 with Tiempo 2 and Segundos "15" gives "2'15''".
        /// </summary>
        public string TiempoLabel { get { return Repeticiones > 0 ? Repeticiones.ToString() : Tiempo.ToString() + "'" + Segundos + "''"; } }

        public bool MostrarRepeticiones { get { return this.Repeticiones > 0; } }
        /// <summary>
        /// This flag tests Tiempo rather than Repeticiones, so an entry with both at zero gets the
        /// Tiempo labels above while MostrarTiempo is false.
        /// </summary>
        public bool MostrarTiempo { get { return this.Tiempo > 0; } }
        /// <summary>
        /// This flag and the ones below are true only when their text is not null, empty or
        /// whitespace.
        /// </summary>
        public bool MostrarIntensidad { get { return !String.IsNullOrWhiteSpace(Intensidad); } }
        public bool MostrarPeso { get { return !String.IsNullOrWhiteSpace(Peso); } }
        public bool MostrarAgarre { get { return !String.IsNullOrWhiteSpace(Agarre); } }
        public bool MostrarDescansoM { get { return !String.IsNullOrWhiteSpace(DescansoM); } }
        public bool MostrarDescansoS { get { return !String.IsNullOrWhiteSpace(DescansoS); } }
        public bool MostrarComentario { get { return !String.IsNullOrWhiteSpace(Comentario); } }
        public bool MostrarDistancia { get { return !String.IsNullOrWhiteSpace(Distancia); } }
    }

    public class EjercicioBaseXamDto
    {

        public Guid Id { get; set; }
        public string Link { get; set; }
        public string Nombre { get; set; }
    }




}
