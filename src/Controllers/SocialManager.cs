using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Holds the achievements and the ratings; sits on the GameManager object or under it.
    /// </summary>
    public class SocialManager : MonoBehaviour
    {
        public AchievementsController AchievementsController { get; private set; }
        public RatingsController RatingsController { get; private set; }

        public void Init(GameManager gameManager)
        {
            AchievementsController = gameObject.AddComponent<AchievementsController>();
            AchievementsController.Init(gameManager);
            RatingsController = new RatingsController();
        }
    }
}
