/*
 * Holds view data for one class as a client sees it: plain text fields plus derived flags that
 * combine the Estado string, capacity and the finished flag to decide what the screen shows.
 */
using System;
namespace ElnoRa.App.DTOs
{
    public class ActividadData
    {
        public string ClaseId { get; set; }
        public string Nombre { get; set; }
        public string Datos { get; set; }
        public string Horario { get; set; }
        public string Profesor { get; set; }
        public string Estado { get; set; }//TURNO, CLASE SIN CAPACIDAD,CLASE SIN TURNO, RESERVADO
        public string ReservaId { get; set; }
        public string Lugar { get; set; }
        public DateTime Fecha { get; set; }
        public int TiempoMaximoCancelacion { get; set; }
        public bool EstaFinalizada { get; set; }
        public int Capacidad { get; set; }
        public int CntReservas { get; set; }
        public string SedeId { get; set; }
        /// <summary>
        /// True when bookings fill capacity and the client neither holds a booking nor faces a
        /// finished class; Capacidad 20 with CntReservas 20 gives true, and 19 gives false.
        /// </summary>
        public bool ClaseSinCapacidad {
            get {
                return Capacidad <= CntReservas && !EstaReservado && !EstaFinalizada;
            }
        }
        public bool ClaseSinTurno
        {
            get
            {
                // Estado must be set before this or EstaReservado is read, because Equals is
                // called on it; the match is exact and case-sensitive.
                return Estado.Equals("CLASE SIN TURNO");
            }
        }
        public bool NoEsClaseSinTurno
        {
            get
            {
                return !ClaseSinTurno;
            }
        }
        public bool EstaReservado
        {
            get
            {
                return Estado.Equals("RESERVADO") && !EstaFinalizada;
            }
        }
        public bool NoEstaReservado
        {
            get
            {
                return !EstaReservado;
            }
        }
        public bool NoEstaCompleto
        {
            get
            {
                return !ClaseSinCapacidad && !EstaReservado && !EstaFinalizada;
            }
        }
    }
}
