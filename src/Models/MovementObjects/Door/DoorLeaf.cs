namespace Assets.Scripts.Models.MovementObjects.Door
{
    public class DoorLeaf : MovingObject
    {
        public void ChangeState(bool isOpened)
        {
            // Opened moves to waypoint 0 and closed to waypoint 1, so each leaf needs at least two
            // linked waypoints.
            MoveTo(LinkedWayPoints[isOpened ? 0 : 1]);
        }
    }
}
