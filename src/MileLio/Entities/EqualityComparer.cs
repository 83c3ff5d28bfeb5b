/*
 * Compares two values as raw byte arrays, returning true only for the same reference, both null,
 * or two byte arrays of equal length and contents.
 */
using System;
using System.Collections.Generic;

namespace MileLio.Entities
{
    public static class EqualityComparer
    {
        public static new bool BinaryEquals(Object binaryValue1, Object binaryValue2)
        {
            // This catches both the same instance and the case where both values are null.
            if (binaryValue1 == binaryValue2)
                return true;
            byte[] btValue1 = binaryValue1 as byte[];
            byte[] btValue2 = binaryValue2 as byte[];
            if (btValue1 != null && btValue2 != null)
            {
                if (btValue1.Length != btValue2.Length)
                    return false;
                // The loop stops at the first mismatch, so {1,2} against {1,3} returns false at
                // index 1.
                for (int iIter = 0; iIter < btValue1.Length; iIter++)
                {
                    if (btValue1[iIter] != btValue2[iIter])
                        return false;
                }
                return true;
            }
            // Values that are not both byte arrays are unequal unless they are the same reference,
            // even when they hold equal data.
            return false;
        }
    }
}
