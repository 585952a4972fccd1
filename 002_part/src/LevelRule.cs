/*
 * Holds one rule's settings as public fields, and ApplyTier derives Factor from Tier.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

public sealed class LevelRule
{
    public string Name;
    public int MaxCount;
    public int MinCount;
    public int Priority;
    public float Weight;
    public float Factor;
    public int Index;
    public ProfileKind Tier;
    public Category Category;

    public LevelRule()
    {
    }

    public void ApplyTier()
    {

        // ArtificialWater gives 20, Extremity 3, Huge 2, Medium 1, Small 0; any other Tier leaves
        // Factor unchanged, which is 0 on a new rule unless set.
        if (Tier == ProfileKind.ArtificialWater)
            Factor = 20;
        
        if(Tier == ProfileKind.Extremity)
            Factor= 3;
        
        if(Tier == ProfileKind.Huge)
            Factor = 2;
        
        if(Tier == ProfileKind.Medium)
        Factor = 1;
        
        if(Tier == ProfileKind.Small)
        Factor = 0;
    }
}
