/*
 * Collects which named actors touched which trigger actors: the scene registers it as its trigger
 * report, OnTrigger records OnStay events, and PhysicsScene.Update clears the map before each
 * step.
 */
using StillDesign.PhysX;
using System;
using System.Collections.Generic;

namespace Cyvidor.Elvalin.Physics
{
    public class TriggerReport : UserTriggerReport
    {
        /// <summary>
        /// The key is the trigger actor's name; the value lists the names of actors touching it,
        /// each at most once.
        /// </summary>
        private Dictionary<String, List<String>> hitComponents = new Dictionary<String, List<String>>(10);
        
        public Dictionary<String, List<String>> HitComponents
        {
            get { return hitComponents; }
            set { hitComponents = value; }
        }

        public TriggerReport(Scene scene)
        {
        }

        public override void OnTrigger(Shape triggerShape, Shape otherShape, TriggerFlag status)
        {
            if (status == TriggerFlag.OnStay)
            {
                Actor triggerActor = triggerShape.Actor;
                // Unnamed trigger actors are skipped; an unnamed other actor still creates an
                // empty list for a named trigger.
                if (!String.IsNullOrEmpty(triggerActor.Name))
                {
                    List<String> hits;
                    if (!hitComponents.TryGetValue(triggerActor.Name, out hits))
                    {
                        hits = new List<String>();
                        hitComponents.Add(triggerActor.Name, hits);
                    }

                    Actor otherActor = otherShape.Actor;
                    if (!String.IsNullOrEmpty(otherActor.Name) && !hits.Contains(otherActor.Name))
                    {
                        hits.Add(otherActor.Name);
                    }
                }
            }
        }
    }
}
