/*
 * Supplies the current UTC time from the system clock through IDateTime.
 */
using System;

namespace Fenradex.Core.Time
{
    public class SystemDateTime: IDateTime
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
