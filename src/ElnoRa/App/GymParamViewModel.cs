/*
 * Holds the two colour strings read from a gym's color.txt.
 */
namespace ElnoRa.App
{
    public class GymParamViewModel
    {
        public string Color1 { get; set; }
        public string Color2 { get; set; }
    }
}
