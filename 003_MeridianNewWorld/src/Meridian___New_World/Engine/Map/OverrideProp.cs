/*
 * Names of overridable supply, time and cost properties, with values 0 to 6.
 */
namespace Meridian___New_World.Engine.Map
{
    public enum OverrideProp
    {
        SupplyShard,
        SupplyPowa,
        SupplyFood,
        ProduceTime,
        ShardCost,
        PowaCost,
        FoodCost
    }
}
