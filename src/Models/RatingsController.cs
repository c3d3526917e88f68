namespace Assets.Scripts.Models
{
    /// <summary>
    /// Player ratings (see RatingType).
    /// </summary>
    public class RatingsController
    {
        /// <summary>
        /// No ratings are kept between sessions; the player's counters start from zero each level.
        /// </summary>
        public void DeserializeRatingsToModel()
        {
        }
    }
}
