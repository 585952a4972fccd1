/*
 * Builds a fixed table of forward-rendering lighting materials when the game loads content, and
 * keeps it in a public array indexed by material number. LoadContent walks slot numbers 0 to 123
 * in one loop. In each pass it may create a LightingEffect on the graphics device, then a chain of
 * index checks assigns textures loaded through the game's content manager, using asset names that
 * StringResolver returns for numeric ids. Some index ranges share one normal, specular color or
 * emissive texture while each slot gets its own diffuse map, and a few slots build their names
 * from a shared prefix plus a number. The last step of each pass zeroes the diffuse color and
 * makes the material double-sided, unless that pass set bib or skipped ahead with continue. Each
 * material is reached only through the index written in its condition, so moving a block to
 * another number changes what that index yields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Effects.Forward;
using SynapseGaming.LightingSystem.Core;
using System;
/// <summary>
/// As a DrawableGameComponent, the class gets its LoadContent call from the framework once the
/// component has been added to the game and initialized. The graphics device exists by then, which
/// matters because every effect here is built on GraphicsDevice.
/// </summary>
public sealed class MaterialLibraryComponent : Microsoft.Xna.Framework.DrawableGameComponent
{
/// <summary>
/// Only forwards the game to the base class. MaterialEffects stays null until LoadContent has run,
/// so nothing should index it before content loading.
/// </summary>
public MaterialLibraryComponent(Microsoft.Xna.Framework.Game game) : base(game) { }
/// <summary>
/// Table of 128 slots. After loading, slots 13–16, 21–24 and 124–127 are null. Slots 88–91 hold
/// effects that skipped the closing color and sidedness step. The rest hold configured effects.
/// Readers need a null check before using any element.
/// </summary>
public LightingEffect[] MaterialEffects;
/// <summary>
/// Loads your graphic content.
/// </summary>
protected override void LoadContent()
{
// Each run allocates a new array that replaces any previous one. The loop stops at 123, so the
// last four elements are never assigned and stay null.
MaterialEffects = new LightingEffect[128];
// One pass per slot, from 0 to 123 inclusive. bib starts false in every pass and is set only by
// some blocks further down. The opening check creates an effect for slots 0–12 and 25–123, so
// 13–24 start each pass empty; only 17–20 are created later, which leaves 13–16 and 21–24 null.
// Several later blocks call new again for slots this line already covered, replacing the instance
// made here before any property is set.
for (int i = 0; i <= 123; i++) { bool bib = false; 	if (i <= 12 || i >= 25) { MaterialEffects[i] = new LightingEffect(GraphicsDevice); }
	// Slots 0 to 3 each get their own diffuse texture first. Their other maps are assigned
	// together in the shared block that follows the four checks.
	if (i == 0)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246100)); }
	if (i == 1)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246334)); }
	if (i == 2)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246281)); }
	if (i == 3)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246226)); }
	
	// Slots 0–3 share one normal map and one emissive map. ContentManager caches loads by asset
	// name, so all four effects reference the same Texture2D objects, and any change to one of
	// those textures shows in every slot. Both specular settings are zeroed for this group.
	if (i <= 3)
		{MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246462));
	     MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246410));
	     MaterialEffects[i].SpecularPower = 0; MaterialEffects[i].SpecularAmount = 0;}
	// Slots 4–7 repeat the shape of 0–3: a diffuse texture per slot, then a shared normal and
	// emissive pair of their own.
	if (i == 4)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246357)); }
	if (i == 5)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246591)); }
	if (i == 6)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246538)); }
	if (i == 7)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246483)); }
	
	// Shared maps for 4–7, assigned after the per-slot diffuse checks. The properties are
	// distinct, so the order between the two steps does not change the result. Specular power and
	// amount are zeroed here as well.
	if (i >= 4 && i <= 7)
		{MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246719));
         MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246667));
	     MaterialEffects[i].SpecularPower = 0; MaterialEffects[i].SpecularAmount = 0;}
		// Third group of four, slots 8–11, built the same way with a separate diffuse per slot.
		if (i == 8)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246614)); }
	if (i == 9)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246816)); }
	if (i == 10)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246795)); }
	if (i == 11)
		{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246740)); }
		
	// Shared normal and emissive textures for 8–11, with specular zeroed. This is the last of the
	// three four-slot groups that share both maps and turn specular off.
	if (i >= 8 && i <= 11)
		{MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246944));
	     MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246924));
	     MaterialEffects[i].SpecularPower = 0; MaterialEffects[i].SpecularAmount = 0;}
	
	// Slot 12 is the last slot created by the opening check before the gap at 13–24. It is the
	// only slot in this first stretch that gets a specular color map, and its specular power and
	// amount keep the effect's defaults.
	if (i == 12) {
    MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246871));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247095));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247063));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247031));}
	

    // The opening check skips 13–24, so this block is what creates 17–20. Without the new call
    // here, the assignments below would hit a null element and throw. The four slots share normal
    // and specular color maps, while diffuse and emissive vary per slot.
    if (i >= 17 && i <= 20) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 17) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647246999)); }
    if (i == 18) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247226)); }
	if (i == 19) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247198)); }
	if (i == 20) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247136)); }
	// Assigned after the per-slot diffuse check on the same instance, so all four slots end up
	// with one shared normal map and one shared specular color map.
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247109));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247338));
	// Each of 17–20 matches exactly one of these four conditions, so every slot in the group ends
	// with its own emissive texture.
	if (i == 17) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247281)); }
	if (i == 18) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247258)); }
	if (i == 19) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247460)); }
	if (i == 20) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247436)); }}
	
	
	
	
	// Slot 25 starts the second run of slots created by the opening check. It combines three maps
	// with Clip transparency and has no emissive map.
	if (i == 25)
	{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247383));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247614));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247557));
	MaterialEffects[i].TransparencyMode = TransparencyMode.Clip;        
	}
	// Slots 26–28 build each asset name from a shared prefix id, a number, and one suffix id per
	// map property. The number is i − 25, so slot 26 requests 1, 27 requests 2 and 28 requests 3.
	// Convert.ToString yields plain digits for these small integers.
	if (i == 26)
	{
		MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 25)
				+ StringResolver.ResolveString(647247728));
		MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 25)
		 	+ StringResolver.ResolveString(647247737));
		MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 25)
			+ StringResolver.ResolveString(647247714));
	}
	// Same composition as slot 26. For i = 27 the number is 2, so all three names for this slot
	// carry that digit.
	if (i == 27)
	{
		MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 25)
				+ StringResolver.ResolveString(647247728));
		MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 25)
		 	+ StringResolver.ResolveString(647247737));
		MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 25)
			+(StringResolver.ResolveString(647247714)));
	}
	// For i = 28 the number is 3, the last value using the offset of 25.
	if (i == 28)
	{
		MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 25)
				+ StringResolver.ResolveString(647247728));
		MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 25)
		 	+ StringResolver.ResolveString(647247737));
		MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 25)
			+ StringResolver.ResolveString(647247714));
	}
	// Slots 29–33 switch the offset to 24, so 29 yields 5 and 33 yields 9. Across 26–33 the
	// numbers requested are 1, 2, 3, 5, 6, 7, 8 and 9, and no name with 4 is built. Changing
	// either offset changes which assets load, and a name with no matching asset makes Load throw
	// a ContentLoadException.
	if (i >= 29 && i <= 33)
	{
		MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 24)
				+ StringResolver.ResolveString(647247728));
		MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 24)
		 	+ StringResolver.ResolveString(647247737));
		MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247532) + Convert.ToString(i - 24)
			+ (StringResolver.ResolveString(647247714)));
	}
	// Slot 34 has no block of its own. It keeps the bare effect from the opening check and
	// receives only the closing color and double-sided settings. Slot 35 gets three individually
	// named maps.
	if (i == 35)
	{
		MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247723));
		MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247666));
		MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247641));
	}
	// Slot 36 mirrors 35, with its own three textures and the default transparency and specular
	// settings.
	if (i == 36)
	{
		MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247840));
		MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247815));
		MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647247790));
	}
	// Slots 37 and 38 add Clip transparency to the three-map setup. They do not set bib, so unlike
	// the Blend slots further down they still end up double-sided.
	if (i == 37)
	{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243893));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243870));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243815));
	MaterialEffects[i].TransparencyMode = TransparencyMode.Clip;}
	if (i == 38)
	{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244016));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243994));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243940));
    MaterialEffects[i].TransparencyMode = TransparencyMode.Clip;}
    // Slots 39 and 40 use the three-map setup with no transparency mode and default specular
    // settings.
    if (i == 39) {
    MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243918));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244117));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244092));}
	if (i == 40) {
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244035));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244262));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244233));}

	// The opening check already created 41–44, and this new call replaces that instance before
	// anything is set. Normal, specular color and emissive maps are all shared here, so the four
	// slots differ only in diffuse. In the next group, by contrast, emissive varies per slot.
	if (i >= 41 && i <= 44) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 41) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244204)); }
	if (i == 42) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244405)); }
	if (i == 43) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244383)); }
	if (i == 44) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244327)); }
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244530));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244506));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244452)); }
	
    // Slots 45–48 have a diffuse and emissive map per slot and share normal and specular color
    // maps. The same shape repeats for 53–56, 57–60, 61–64, 65–68 and 69–72, each group with its
    // own shared pair.
    if (i >= 45 && i <= 48) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 45) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244427)); }
    if (i == 46) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244654)); }
	if (i == 47) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244594)); }
	if (i == 48) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244564)); }
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244793));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244766));
	// Each slot in 45–48 matches exactly one of these checks, so every slot in the group ends with
	// an emissive texture.
	if (i == 45) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244709)); }
	if (i == 46) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244686)); }
	if (i == 47) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244888)); }
	if (i == 48) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244832)); }}
	
	// Slots 49–51 take three per-slot maps and leave transparency and specular at the effect's
	// defaults.
	if (i == 49)
	{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244811));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245011));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244987)); }
	
	
		if (i == 50)
	{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647244931));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245160));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245133)); }
	
		if (i == 51)
	{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245074));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245297));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245264)); }

		// Slot 52 is the only slot that sets specular amount to a nonzero value other than the
		// half used for 75 and 76. It uses 1, while its specular power stays at the default.
		if (i == 52)
	{MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245263));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245203));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245431));
	MaterialEffects[i].SpecularAmount = 1f;}
	
	// Four-slot group 53–56 with per-slot diffuse and emissive maps. The fresh instance replaces
	// the one from the opening check before any property is assigned.
	if (i >= 53 && i <= 56) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 53) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245403)); }
    if (i == 54) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245348)); }
	if (i == 55) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245326)); }
	if (i == 56) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245526)); }
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245473));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245452));
	if (i == 53) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245657)); }
	if (i == 54) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245608)); }
	if (i == 55) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245816)); }
	if (i == 56) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245766)); }}
		
	// Slots 57–60 follow the 45–48 shape, with their own shared normal and specular color
	// textures.
	if (i >= 57 && i <= 60) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 57) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647245719)); }
    if (i == 58) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647241854)); }
	if (i == 59) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647241798)); }
	if (i == 60) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647241772)); }
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647241973));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647241950));
	if (i == 57) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647241897)); }
	if (i == 58) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242102)); }
	if (i == 59) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242052)); }
	if (i == 60) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242000)); }}	
	
	// Slots 61–64 follow the same shape.
	if (i >= 61 && i <= 64) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 61) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242239)); }
    if (i == 62) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242163)); }
	if (i == 63) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242120)); }
	if (i == 64) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242331)); }
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242257));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242471));
	if (i == 61) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242431)); }
	if (i == 62) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242617)); }
	if (i == 63) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242548)); }
	if (i == 64) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242509)); }}	
	// Slots 65–68 follow the same shape.
	if (i >= 65 && i <= 68) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 65) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242697)); }
    if (i == 66) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242651)); }
	if (i == 67) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242862)); }
	if (i == 68) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242815)); }
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242995));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242951));
	if (i == 65) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647242909)); }
	if (i == 66) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243089)); }
	if (i == 67) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243046)); }
	if (i == 68) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243257)); }}	

	// Slots 69–72 follow the same shape, closing the run of per-slot-emissive groups.
	if (i >= 69 && i <= 72) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 69) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243215)); }
    if (i == 70) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243137)); }
	if (i == 71) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243348)); }
	if (i == 72) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243301)); }
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243513));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243469));
	if (i == 69) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243395)); }
	if (i == 70) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243607)); }
	if (i == 71) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243564)); }
	if (i == 72) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243775)); }}

	// Slots 73 and 74 are replaced with bare effects and get no textures. Only the closing step
	// changes them, giving each a zero diffuse color and double-sided rendering.
	if (i == 73) { MaterialEffects[i] = new LightingEffect(GraphicsDevice); }

	if (i == 74) { MaterialEffects[i] = new LightingEffect(GraphicsDevice); }
	// Slot 75 carries a diffuse and an emissive map but no normal or specular color map. It sets
	// specular amount to 0.5 and keeps the default power.
	if (i == 75) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
    MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243701));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647243675));
    MaterialEffects[i].SpecularAmount = 0.5f;}
	// Slot 76 passes the same id for its diffuse and emissive maps, so the content manager returns
	// one texture for both properties.
	if (i == 76) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
    MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256161));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256135));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256161));
    MaterialEffects[i].SpecularAmount = 0.5f;}
	// Slot 77 also reuses one id for diffuse and emissive, adds normal and specular color maps,
	// and zeroes both specular settings.
	if (i == 77) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
    MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256109));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256305));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256277));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256109));
    MaterialEffects[i].SpecularAmount = 0f; MaterialEffects[i].SpecularPower = 0f;}
	// Slot 78 has diffuse and emissive maps from separate ids, no normal map, and zeroed specular.
	if (i == 78) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256249));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256192));
    MaterialEffects[i].SpecularAmount = 0f; MaterialEffects[i].SpecularPower = 0f;}
	
	// Slots 79–82 share normal, specular color and emissive maps and differ only in diffuse. Slots
	// 83–86 have no block and reach the closing step with the bare effect from the opening check.
	if (i >= 79 && i <= 82) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 79) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256429)); }
    if (i == 80) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256382)); }
	if (i == 81) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256560)); }
	if (i == 82) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256512)); }
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256467));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256673));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256625));
}
	
	// Slot 87 pairs Clip transparency with diffuse, specular color and emissive maps and has no
	// normal map. Without bib it still ends up double-sided.
	if (i == 87)
	{MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256606));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256808));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256754));
	MaterialEffects[i].TransparencyMode = TransparencyMode.Clip;}
	
	// continue skips the closing step for 88–91. The opening check still created effects for them,
	// so these slots are non-null but keep the LightingEffect defaults for diffuse color and
	// sidedness, instead of the zero color and double-sided setting the other created slots get.
	if (i == 88) { continue; }
	if (i == 89) { continue; }
	if (i == 90) { continue; }
	if (i == 91) { continue; }
	
	// Slot 92 has diffuse, specular color and emissive maps with both specular settings zeroed.
	if (i == 92) {
    MaterialEffects[i] = new LightingEffect(GraphicsDevice);
    MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256732));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256933));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256910));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}

	// Slots 93–96 follow the 45–48 shape: per-slot diffuse and emissive, with shared normal and
	// specular color maps.
	if (i >= 93 && i <= 96) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	if (i == 93) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256855)); }
    if (i == 94) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257065)); }
	if (i == 95) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257020)); }
	if (i == 96) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647256973)); }
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257153));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257109));
	if (i == 93) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257323)); }
	if (i == 94) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257279)); }
	if (i == 95) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257460)); }
	if (i == 96) { MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257415)); }}	

	// Slots 97 to 111 mix opaque materials with zeroed specular and Blend materials with zeroed
	// specular. Every Blend slot in this range sets bib, so the closing step leaves it
	// single-sided.
	if (i == 97) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
    MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257373));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257576));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}

	// bib has to be set in every Blend block. Without it, the closing step would turn on
	// DoubleSided for this material too; slot 98 stays single-sided while slot 97 becomes
	// double-sided.
	if (i == 98) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257523));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;
	MaterialEffects[i].TransparencyMode = TransparencyMode.Blend;}

	if (i == 99) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
    MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257474));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257709));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	if (i == 100) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257656));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;
	MaterialEffects[i].TransparencyMode = TransparencyMode.Blend;}
	// Slots 101 to 104 each carry only a diffuse map, with both specular settings zeroed and
	// default transparency, so they end up double-sided.
	if (i == 101) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257607));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	if (i == 102) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257813));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	if (i == 103) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257763));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	if (i == 104) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257969));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	// Slots 105, 107, 109 and 111 add an emissive map to the opaque diffuse-only setup. They
	// alternate with Blend slots 106, 108 and 110.
	if (i == 105) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257944));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257888));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	if (i == 106) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257864));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;
	MaterialEffects[i].TransparencyMode = TransparencyMode.Blend;}
	if (i == 107) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647258068));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647258044));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	if (i == 108) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647257988));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;
	MaterialEffects[i].TransparencyMode = TransparencyMode.Blend;}

	if (i == 109) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254096));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254071));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	if (i == 110) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254046));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;
	MaterialEffects[i].TransparencyMode = TransparencyMode.Blend;}
	if (i == 111) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254249));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254222));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	// Slot 112 is Blend and single-sided like the others, but it zeroes only specular amount and
	// leaves power at its default.
	if (i == 112) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254163));
	MaterialEffects[i].SpecularAmount = 0;
	MaterialEffects[i].TransparencyMode = TransparencyMode.Blend;}
	// Slot 113 sets bib without assigning a transparency mode. It keeps the effect's default mode
	// but is still left out of double-sided rendering. Its emissive color is set to zero even
	// though an emissive map is loaded.
	if (i == 113) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254396));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254346));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254295));
	MaterialEffects[i].SpecularAmount = 0;
	MaterialEffects[i].EmissiveColor = Vector3.Zero;}
	// Slot 114 uses Transparent2 but does not set bib, so unlike the Blend slots it ends up
	// double-sided.
	if (i == 114) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254499));
	MaterialEffects[i].SpecularAmount = 0;
	MaterialEffects[i].SpecularPower = 0;
	MaterialEffects[i].TransparencyMode = TransparencyMode.Transparent2;}
	// Slot 115 repeats 113's setup with its own three textures: bib set, specular amount and
	// emissive color zeroed.
	if (i == 115) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254467));
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254416));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254652));
	MaterialEffects[i].SpecularAmount = 0;
	MaterialEffects[i].EmissiveColor = Vector3.Zero;}
	// Slots 116–119 set bib for the whole group, zero specular amount and emissive color, and
	// share normal and specular color maps. Each slot picks its own diffuse and emissive pair in
	// the per-slot checks before the shared assignments.
	if (i >= 116 && i <= 119) {
	MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	if (i == 116) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254599));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254546));}
    if (i == 117) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254755));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254735));}
	if (i == 118) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254657));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254891));}
	if (i == 119) { MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254843));
	MaterialEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254792));}
	MaterialEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647255003));
	MaterialEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254952));
	MaterialEffects[i].SpecularAmount = 0;
	MaterialEffects[i].EmissiveColor = Vector3.Zero;}

	// Slots 120 to 123 end the table. Slots 120 and 123 are opaque with only a diffuse map, while
	// 121 and 122 are Blend and single-sided. All four zero both specular settings.
	if (i == 120) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647255159));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	if (i == 121) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647255113));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;
	MaterialEffects[i].TransparencyMode = TransparencyMode.Blend;}
	if (i == 122) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	bib = true;
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647255071));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;
	MaterialEffects[i].TransparencyMode = TransparencyMode.Blend;}
	if (i == 123) { MaterialEffects[i] = new LightingEffect(GraphicsDevice);
	MaterialEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647255250));
	MaterialEffects[i].SpecularAmount = 0; MaterialEffects[i].SpecularPower = 0;}
	
	
	// Runs in every pass that did not hit continue. The null check skips 13–16 and 21–24, which no
	// branch creates. Every other created effect gets a zero diffuse color, and it is made
	// double-sided unless bib was set in this pass. For example, slot 34 becomes double-sided
	// while slot 121 stays single-sided. base.LoadContent runs once, after the loop.
	if (MaterialEffects[i] != null) { MaterialEffects[i].DiffuseColor = Vector3.Zero;if (!bib) { MaterialEffects[i].DoubleSided = true; } } } base.LoadContent();}
}
