/*
 * Identifies a terrain sample by its grid coordinates and a flattened index z * numSamplesX + x;
 * for example, x 2, z 1 on a 4-wide grid gives index 6. Equality and hashing use only the index
 * and require the same runtime type.
 */
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    public class Sample
    {
        public int x, z, index;

        public Sample()
        {
            x = 0;
            z = 0;
            index = 0;
        }

        public Sample(int x, int z, int numSamplesX)
        {
            this.x = x;
            this.z = z;
            this.index = z * numSamplesX + x;
        }
        public override bool Equals(System.Object obj)
        {
            if ((obj == null) || !this.GetType().Equals(obj.GetType()))
            {
                return false;
            }
            else
            {
                return (obj as Sample).index == index;
            }
        }

        public override int GetHashCode()
        {
            return index;
        }
    }
}
