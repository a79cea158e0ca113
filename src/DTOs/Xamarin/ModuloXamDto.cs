/*
 * Names a module by id, with an Imagen string.
 */
using System;

namespace DTOs.Xamarin
{
    public class ModuloXamDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Imagen { get; set; }
    }
}
