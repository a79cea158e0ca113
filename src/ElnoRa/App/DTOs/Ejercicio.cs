/*
 * Catalogs one exercise: name, main, secondary and antagonist muscles as free text, execution
 * notes, frequent errors, image and link, an ordering number and an optional muscle group. It
 * carries IBaja's FechaBaja, and RutinaEjercicio points to it through EjercicioId.
 */
using ElnoRa.Web.DTOs.Rutina;
using System;

namespace ElnoRa.App.DTOs
{
    public class Ejercicio : ElnoRaEntity, IBaja
    {

        public string Nombre { get; set; }
        public string MusculosPrincipales { get; set; }
        public string MusculosSecundarios { get; set; }
        public string MusculosAntagonistas { get; set; }
        public string Ejecucion { get; set; }
        public string ErroresFrecuentes { get; set; }
        public string Observaciones { get; set; }
        public string ImagenLink { get; set; }
        public string Link { get; set; }
        public bool EsPorTiempo { get; set; }
        public int NroOrden { get; set; }
        public Guid? GrupoMuscularId { get; set; }
        public virtual GrupoMuscular GrupoMuscular { get; set; }
        public bool? EsBrimeTro { get; set; }

        public DateTime? FechaBaja { get; set; }
    }
}
