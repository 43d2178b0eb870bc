/*
 * Defines integer codes for nine placement slots: 1 to 8 run clockwise around the edges, starting
 * at top left, and 9 marks the center.
 */
namespace RenteRia
{
    public class Positions
    {
        public const int topLeftTrapezeAnnotationSizeLocation = 1;
        public const int topCenterTrapezeAnnotationSizeLocation = 2;
        public const int topRightTrapezeAnnotationSizeLocation = 3;
        public const int centerRightTrapezeAnnotationSizeLocation = 4;
        public const int bottomRightTrapezeAnnotationSizeLocation = 5;
        public const int bottomCenterTrapezeAnnotationSizeLocation = 6;
        public const int bottomLeftTrapezeAnnotationSizeLocation = 7;
        public const int centerLeftTrapezeAnnotationSizeLocation = 8;
        /// <summary>
        /// The center slot comes after all eight edge slots, so it takes the last code.
        /// </summary>
        public const int centerCenterTrapezeAnnotationSizeLocation = 9;
        
    }
}
