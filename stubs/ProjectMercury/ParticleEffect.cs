// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// a particle effect is a list of emitters that are triggered, updated and drawn together.
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    // Not an ICollection on purpose: the content pipeline then reads the emitters
    // from the Emitters element, and collection initialisers still work through Add
    public class ParticleEffect : IEnumerable<Emitter>
    {
        public List<Emitter> Emitters { get; set; }

        public ParticleEffect()
        {
            Emitters = new List<Emitter>();
        }

        public void Add(Emitter emitter)
        {
            Emitters.Add(emitter);
        }

        // Number of live particles over all the emitters
        public int ActiveParticlesCount
        {
            get
            {
                int count = 0;
                foreach (Emitter emitter in Emitters)
                    count += emitter.ActiveParticlesCount;
                return count;
            }
        }

        // Sets up each emitter's particle buffer to its budget
        public void Initialise()
        {
            foreach (Emitter emitter in Emitters)
                emitter.Initialise();
        }

        // Loads each emitter's particle texture
        public void LoadContent(ContentManager content)
        {
            foreach (Emitter emitter in Emitters)
                emitter.LoadContent(content);
        }

        // Releases particles from every emitter at the position
        public void Trigger(Vector2 position)
        {
            foreach (Emitter emitter in Emitters)
                emitter.Trigger(position);
        }

        // Ages, moves and modifies the live particles by elapsed seconds
        public void Update(float elapsedSeconds)
        {
            foreach (Emitter emitter in Emitters)
                emitter.Update(elapsedSeconds);
        }

        public IEnumerator<Emitter> GetEnumerator()
        {
            return Emitters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
