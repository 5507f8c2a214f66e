// Part of the stand-in CAD host: stands in for the host's AECManager (building lookups for foils).
#if BRIVELIN
namespace Brivelin.CyAEC
#else
namespace Cad.CyAEC
#endif
{
    public static class AECManager
    {
        /// <summary>
        /// The story a foil belongs to: a story foil's own story; for a view's own foil (BView2D) the story of the
        /// first story foil the view shows; otherwise null.
        /// </summary>
        public static BStory GetStoryFromFoil(Document doc, BFoil foil)
        {
            if (foil is BFoilAEC storyFoil)
                return storyFoil.Story;
            ViewMan viewMan = (foil as BView2D)?.View?.ViewMap?.ViewMan;
            if (viewMan != null && doc != null)
            {
                foreach (BFoilAEC candidate in doc.Foils.OfType<BFoilAEC>())
                {
                    if (!viewMan.ViewVisibilities.ExcludedFoils.Contains(candidate))
                        return candidate.Story;
                }
            }
            return null;
        }
    }
}
