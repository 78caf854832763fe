/*
 * Declares a read-only load duration as a TimeSpan.
 */
using System;

namespace RenmeTo
{
    public interface IMTimed
    {
        TimeSpan LoadTime { get; }
    
    }
}
