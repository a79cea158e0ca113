/*
 * Abstract base that gives derived types such as GrupoMuscular a Guid Id and a Nota.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ElnoRa.Web.DTOs.Rutina
{
    public abstract class ElnoRaEntity
    {
        public Guid Id { get; set; }
        public string Nota { get; set; }
    }
}
