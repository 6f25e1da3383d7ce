/*
 * Base for the infraction components: it holds the serialized id and category, counts fired
 * events, and declares the abstract Init and IsInfringing that subclasses implement.
 */
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    public abstract class InfractionMonobehaviour : MonoBehaviour, IInfraction
    {
        public InfractionId infractionId => id;
        [SerializeField] protected InfractionId id;
        
        public Category Category => category;
        [SerializeField] protected Category category;

        public abstract bool IsInfringing();
        
        public virtual int EventCount => count;

        private int count;

        protected bool _initialized;

        public event System.Action<IInfraction> OnInfraction;
        public abstract void Init();
        protected virtual void FireInfractionEvent()
        {
            // The count grows even when no listener is subscribed.
            count++;
            if(ObjectUtil.IsNotNull( OnInfraction))
                OnInfraction(this);
        }
        public virtual void Dispose()
        {
            // This destroys only this component, not its GameObject.
            Destroy(this);
        }
    }
}
