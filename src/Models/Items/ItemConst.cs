/*
 * Defines craft categories and a wider set of item categories. The two share names such as Tools,
 * Clothing and Decor, but not always their numbers: Decor is 6 in CraftCategory and 5 in
 * ItemCategory.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Items
{
    public enum CraftCategory
    {
        Tools,
        Weapons,
        Resource,
        Clothing,
        Common,
        Construction,
        Decor,
    }

    public enum ItemCategory
    {
        Tools,
        Firearms,
        Ammo,
        Special,
        Furniture,
        Decor,
        Clothing,
        Resources,
        Food,
        Construction,
        Convertors,
        Medical,
        Seeds,
        Farming,
        SpareParts,
        FluidCans,
        ElectricGenerators,
        ElectricConsumers,
        Outside,
        Liquids,
        Blueprints
    }
}
