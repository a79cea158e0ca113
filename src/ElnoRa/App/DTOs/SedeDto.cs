using global::DTOs.Xamarin;

namespace ElnoRa.App.DTOs
{
    /// <summary>
    /// Branch as the service sends it inside classes, rooms and teachers.
    /// </summary>
    public class SedeDto : SedeXamDto
    {
    }
}
