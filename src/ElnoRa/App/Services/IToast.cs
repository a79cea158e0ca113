/*
 * Abstracts showing a brief popup message, offering a long and a short display duration.
 */
namespace ElnoRa.App.Services
{
    public interface IToast
    {
        void Long(string message);
        void Short(string message);

    }
}
