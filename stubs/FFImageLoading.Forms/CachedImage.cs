// Stand-in for the Xamarin.FFImageLoading.Forms package, which NuGet does not serve here: an
// Image with the caching properties the pages set. There is no renderer, so nothing is loaded.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public FFImageLoading.Cache.CacheType? CacheType { get; set; }

        public bool DownsampleToViewSize { get; set; }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        None,
        All
    }
}
