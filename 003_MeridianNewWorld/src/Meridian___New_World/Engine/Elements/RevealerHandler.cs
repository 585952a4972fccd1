/*
 * Keeps a list of timed revealers, lets callers add, clear and query them, and counts each one
 * down on every update. Expired revealers are removed, and each removal makes Main redraw the fog
 * map.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
namespace Meridian___New_World.Engine.Elements
{
    public class RevealerHandler : GameComponent
    {
        public List<Revealer> Revealers;
        Main aMain;
        public RevealerHandler(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }
        public override void Initialize()
        {
            // The list is created only here, so adding revealers before Initialize runs throws.
            Revealers = new List<Revealer>();
            base.Initialize();
        }
        public void AddRevealer(int PosX, int PosZ, int Range, int Time)
        {
            Revealer NewRev = new Revealer();
            NewRev.PosX = PosX;
            NewRev.PosZ = PosZ;
            // The stored range is two more than the one requested, so a Range of 4 is stored as 6.
            NewRev.Range = Range + 2;
            NewRev.TimeRemaining = Time;
            Revealers.Add(NewRev);
        }
        public void AddRevealer(Revealer r)
        {
            Revealers.Add(r);
        }
        public void ClearRevealers()
        {
            Revealers.Clear();
        }
        public bool IsPosNearARevealer(int PosX, int PosZ)
        {
            foreach (Revealer rev in Revealers)
            {
                // Distance uses X and Z only, with Y set to zero; a stored Range of 6 matches
                // points closer than 4 units.
                if (Utility.Distance(new Vector3(PosX, 0, PosZ), new Vector3(rev.PosX, 0, rev.PosZ)) < rev.Range/1.5f)
                    return true;
            }
            return false;
        }
        public override void Update(GameTime gameTime)
        {
            // Smooth out spikes in your game loop.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Frame time is capped at 0.4 seconds, so one long stall takes at most 0.4 seconds off
            // each revealer.
            if (elapsed > 0.4f)
            {
                elapsed = 0.4f;
            }

            for(int i = 0; i < Revealers.Count; i++)
            {
                Revealers[i].TimeRemaining -= elapsed;
                if (Revealers[i].TimeRemaining <= 0f)
                {
                    Revealers.RemoveAt(i);
                    // Stepping i back keeps the next revealer, which has shifted into slot i, from
                    // being skipped; the fog map is redrawn once per expired revealer.
                    i--;
                    aMain.DrawFogMap(false);
                }
            }
            base.Update(gameTime);
        }
    }
}
