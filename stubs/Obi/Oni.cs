// Stand-in for Obi's Oni native interface: only the Contact record the solver reports in collision events.
namespace Obi
{
    public static class Oni
    {
        public struct Contact
        {
            public int particle;
            public int other;
            public float distance;
        }
    }
}
