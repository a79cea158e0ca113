/*
 * Series data for a routine exercise, where Series, Repeticiones and Tiempo are ints and the
 * remaining fields are free-form strings.
 */
namespace ElnoRa.Web.DTOs.Rutina
{
    public class RutinaEjercicioSerieDto
    {
        public System.Guid Id { get; set; }
        public int Series { get; set; }
        public int Repeticiones { get; set; }
        public int Tiempo { get; set; }
        /// <summary>
        /// A string, unlike the int Tiempo; nothing here relates the two.
        /// </summary>
        public string Segundos { get; set; }
        public string Intensidad { get; set; }
        public string Peso { get; set; }
        public string Agarre { get; set; }
        public string DescansoM { get; set; }
        public string DescansoS { get; set; }
        public string Comentario { get; set; }
        public string Distancia { get; set; }
    }
}
