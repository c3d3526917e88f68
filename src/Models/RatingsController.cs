namespace Assets.Scripts.Models
{
    /// <summary>
    /// Player ratings (see RatingType).
    /// </summary>
    public class RatingsController
    {
        public void DeserializeRatingsToModel()
        {
            throw new System.NotImplementedException();
        }
    }
}
