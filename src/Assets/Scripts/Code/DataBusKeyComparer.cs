/*
 * Compares DataBusKeys by id alone and uses the id as the hash. Any null argument makes the keys
 * unequal.
 */
using System.Collections.Generic;

public class DataBusKeyComparer : IEqualityComparer<DataBusKey>
{
    public bool Equals(DataBusKey x, DataBusKey y)
    {
        if (x == null || y == null)
        {
            return false;
        }

        return x.id == y.id;
    }

    public int GetHashCode(DataBusKey obj)
    {
        return obj.id;
    }
}
