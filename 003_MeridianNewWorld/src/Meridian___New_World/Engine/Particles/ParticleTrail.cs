/*
 * Moves five streak points out from one origin for a short burst and passes each point to the
 * particle effects on every update while the burst lasts.
 */
using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Particles
{
    public class ParticleTrail
    {
        const float cStreakSpeed = 2.5f;
        const int cStreakCount = 5;
        float Counter;
        public bool CounterEnabled;
        public bool Ended;
        Vector3[] Directions;
        Vector3[] Positions;
        Particle_Module PModule;
        Main Main;
        
        public ParticleTrail(Game game, Main aMain, Vector3 Pos, Particle_Module pm)
        {
            Main = aMain;
            Counter = 0; CounterEnabled = true;
            PModule = pm;

            Directions = new Vector3[cStreakCount];
            Positions = new Vector3[cStreakCount];

            for (int i = 0; i < cStreakCount; i++)
            {
                // Each direction is random in [-1, 1] on every axis, and all streaks start at Pos.
                Directions[i] = new Vector3(Utility.RandomBetween(-1f, 1.0f), Utility.RandomBetween(-1f, 1.0f), Utility.RandomBetween(-1f, 1.0f));
                Positions[i] = Pos;
            }
        }

        /// <summary>
        /// nTime accumulates into Counter. Streaks move while it is at most 1.5, and once it passes
        /// 2 the trail is marked Ended and Counter is reset. CounterEnabled stays false, so an
        /// ended trail never moves again.
        /// </summary>
        public void Update(float nTime)
        {
            if (!Ended) { Counter += nTime; }

            if (Counter > 1.5f) { CounterEnabled = false; }
            if (Counter > 2f) { Counter = 0; Ended = true; }
            
            if (CounterEnabled)
            {
                for (int i = 0; i < cStreakCount; i++)
                {
                    // Each step is per call and not scaled by nTime. Every axis moves by (negated
                    // direction plus jitter in ±1) times 2.5, which is up to 5 units per call.
                    float amount = 1.0f;

                    // move the particle in its current direction with some randomness
                    Positions[i] += Vector3.Multiply(((-Directions[i] + new Vector3(Utility.RandomBetween(-amount, amount), Utility.RandomBetween(-amount, amount), Utility.RandomBetween(-amount, amount)))), cStreakSpeed);

                    Main.PEffects.UpdateEffect(PModule, Positions[i]);
                }
            }
        }
    }
}
