// Stand-in for MvvmCross's portable colour and visibility (Cirrious.CrossCore.UI).
namespace Cirrious.CrossCore.UI
{
    public class MvxColor
    {
        public MvxColor(int red, int green, int blue, int alpha = 255)
        {
            R = red;
            G = green;
            B = blue;
            A = alpha;
        }

        public int R { get; private set; }
        public int G { get; private set; }
        public int B { get; private set; }
        public int A { get; private set; }
    }

    /// <summary>
    /// Portable visibility, which the platform turns into its own.
    /// </summary>
    public enum MvxVisibility
    {
        Visible,
        Collapsed
    }
}
