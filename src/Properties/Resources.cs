// Placeholder art: the sources do not hold the arrow images of the add-pair and remove-pair
// buttons, so each is a blank 16x16 bitmap.
using System.Drawing;

namespace AGATe.Properties
{
    internal static class Resources
    {
        internal static Bitmap arrow_right
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap arrow_left
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
