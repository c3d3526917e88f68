/*
 * Lists the kinds of electrical network part, including a consumer that can be switched.
 */
namespace Assets.Scripts.Controllers.World.Technics
{
    public enum ElectricPartType
    {
        Ecu,
        Generator,
        FuelTank,
        Switch,
        Consumer,
        SwitchableConsumer
    }
}
