using System;

namespace DollmasJuvenileResearch.Model
{
    /// <summary>
    /// Where a property's value lies in a doll record, in bytes from the record start.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MemoryPositionAttribute : Attribute
    {
        public int StartIndex { get; set; }
        public int Length { get; set; }
    }
}
