/*
 * IDominio marks types that have a Nombre, and IBaja marks types that have a nullable FechaBaja.
 */
using System;

namespace ElnoRa.Web.DTOs.Rutina
{
    public interface IDominio
    {
        string Nombre { get; set; }
    }

    public interface IBaja
    {
        DateTime? FechaBaja { get; set; }
    }
}
