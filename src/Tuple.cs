using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Tuple<T1, T2>
{
    public T1 first;
    public T2 second;
    private static readonly IEqualityComparer<T1> Item1Comparer = EqualityComparer<T1>.Default;
    private static readonly IEqualityComparer<T2> Item2Comparer = EqualityComparer<T2>.Default;

    public Tuple(T1 first, T2 second)
    {
        this.first = first;
        this.second = second;
    }

    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override string ToString()
    {
        return string.Format("<{0}, {1}>", this.first, this.second);
    }


    /// <returns>
    /// A 32-bit signed integer that is the hash code for this instance.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override int GetHashCode()
    {
        int seed = 17;
        // Combine as (17*23 + h1)*23 + h2, using 0 for null fields.
        int hash = seed * 23 + (!object.Equals(this.first, null) ? this.first.GetHashCode() : 0);
        return hash * 23 + (!object.Equals(this.second, null) ? this.second.GetHashCode() : 0);
    }

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param><filterpriority>2</filterpriority>
    public override bool Equals(object obj)
    {
        Tuple<T1, T2> other = obj as Tuple<T1, T2>;
        if (object.ReferenceEquals(other, null))
            return false;
        if (Tuple<T1, T2>.Item1Comparer.Equals(this.first, other.first))
            return Tuple<T1, T2>.Item2Comparer.Equals(this.second, other.second);
        return false;
    }

    private static bool IsNull(object obj)
    {
        return object.ReferenceEquals(obj, null);
    }

    public static bool operator ==(Tuple<T1, T2> a, Tuple<T1, T2> b)
    {
        if (IsNull(a) && !IsNull(b))
        {
            return false;
        }
        else if (!IsNull(a) && IsNull(b))
        {
            return false;
        }
        else if (IsNull(a) && IsNull(b))
        {
            return true;
        }
        else
        {
            return Item1Comparer.Equals(a.first, b.first) && Item2Comparer.Equals(a.second, b.second);
        }
    }

    public static bool operator !=(Tuple<T1, T2> a, Tuple<T1, T2> b)
    {
        return !(a == b);
    }
}
