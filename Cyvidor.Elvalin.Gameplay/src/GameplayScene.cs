/*
 * Holds gameplay components keyed by name and drives them each frame alongside a physics scene and
 * a navigation graph. Update first delivers every trigger hit in the physics scene's report to the
 * components involved, then updates each component. Prepare runs each component's reset hook.
 * AddComponent writes a component's key onto its physics actor's name, and the trigger report's
 * names are looked up as those keys.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Physics;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GameplayScene
    {
        #region Components

        Dictionary<string, GameplayComponentBase> components = new Dictionary<string, GameplayComponentBase>();

        #endregion Components

        public PhysicsScene PhysicsScene
        {
            get;
            set;
        }

        public SparseGraph Graph
        {
            get;
            set;
        }

        public GameplayScene(PhysicsScene scene)
        {
            PhysicsScene = scene;
        }

        public virtual void LoadContent()
        {

        }

        public virtual void Update(GameTime gameTime)
        {
            foreach (KeyValuePair<string, List<string>> a in PhysicsScene.TriggerReport.HitComponents)
            {
                foreach (string actor in a.Value)
                {
                    // Each name listed under a key receives a hit call with the keyed component; a
                    // name that was never added here throws KeyNotFoundException.
                    components[actor].CharacterControllerHit(components[a.Key]);
                }
            }

            foreach (KeyValuePair<string, GameplayComponentBase> component in components)
            {
                component.Value.Update(gameTime);
            }
        }
        
        public virtual void Draw(GameTime gameTime)
        {
        }

        public void Prepare()
        {
            foreach (KeyValuePair<string, GameplayComponentBase> component in components)
            {
                component.Value.Prepare();
            }
        }

        public void AddComponent(GameplayComponentBase component)
        {
            // Keys come from GetHashCode, so adding the same component twice, or two components
            // with equal hash codes, makes Add throw ArgumentException.
            string name = component.GetHashCode().ToString();
            components.Add(name, component);

            // The actor is named only if PhysicsComponent and its Actor are already assigned when
            // this runs.
            if (component.PhysicsComponent != null && component.PhysicsComponent.Actor != null)
            {
                component.PhysicsComponent.Actor.Name = name;
            }
        }
    }
}
