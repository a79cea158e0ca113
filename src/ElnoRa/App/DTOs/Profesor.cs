/*
 * Teacher, a Usuario with a registration number, two flags and the activities taught; the
 * constructor starts that list empty.
 */
using System.Collections.Generic;

namespace ElnoRa.App.DTOs
{
    public class Profesor : Usuario
    {
        public Profesor()
        {
            Actividades = new List<Actividad>();
        }

        public string Matricula { get; set; }
        public bool EsMusculacion { get; set; }
        public bool EvaluacionMensual { get; set; }

        public virtual IList<Actividad> Actividades { get; set; }

    }
}
