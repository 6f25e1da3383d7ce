/*
 * Sits on a trigger collider that Obi particles pass through. Start logs an error if the Collider
 * is not a trigger. NotifyParticlesImpact walks contacts start through end inclusive and maps each
 * contact's solver particle index to its index within its owning actor.
 */
using UnityEngine;
using Obi;

namespace TellaDor.Services.DeformableTerrains
{
    [RequireComponent(typeof(ObiCollider))]
    [RequireComponent(typeof(Collider))]
    public class ObiParticleCounter : MonoBehaviour
    {
        private float _mass;
        public float Mass { get;}

        void Start()
        {
            if(!GetComponent<Collider>().isTrigger)
            {
                Debug.LogError("The collider should be set to true, otherwise no particle will enter the collider");
            }
        }

        public void NotifyParticlesImpact(ObiSolver obiSolver, Manager.ContactData[] contactData, int[] contactIndices, int start, int end)
        {
            for (int i = start; i <= end; i++)
            {
                int contactIndex = contactIndices[i];// This is the index of particles touching the collider
                int particleIndex = obiSolver.particleToActor[contactIndex].indexInActor;
            }
        }
    }
}
