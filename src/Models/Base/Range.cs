/*
 * Holds two integer bounds, Min and Max, with no ordering check.
 */
namespace Assets.Scripts.Models.Base
{
    public class Range
    {
        public int Min { get; set; }

        public int Max { get; set; }
    }
}
