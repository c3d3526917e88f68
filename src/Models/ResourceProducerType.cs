/*
 * Lists resource producer kinds, with None at zero.
 */
namespace Assets.Scripts.Models
{
    public enum ResourceProducerType
    {
        None,
        树,
        木材,
        石头,
        砂岩,
        金属矿石,
        硫矿石,
        泥岩
    }
}
