/*
 * Calendar states of a ClaseXamDto; an unset value defaults to NoPublicada.
 */
namespace DTOs.Xamarin
{
    public enum EstadoCalendario
    {
        NoPublicada, Publicada, Iniciada, Finalizada, ConErrores, Cancelada, Suspendida
    }
}
