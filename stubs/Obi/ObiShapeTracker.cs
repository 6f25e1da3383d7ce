// Stand-in for Obi's ObiShapeTracker: tracks a collider's shape; counts refreshes.
namespace Obi
{
    public class ObiShapeTracker
    {
        public int Updates { get; private set; }

        public virtual bool UpdateIfNeeded()
        {
            Updates++;
            return true;
        }
    }
}
