/*
 * Holds a teacher reference: an id and a single full-name string.
 */
using System;

namespace DTOs.Xamarin
{
    public class ProfesorXamDto
    {
        public Guid Id { get; set; }
        public string NombreCompleto { get; set; }
    }
}
