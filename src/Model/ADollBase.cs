using System;
using System.Reflection;
using DollmasJuvenileResearch.Control;

namespace DollmasJuvenileResearch.Model
{
    /// <summary>
    /// Fills the [MemoryPosition] properties of a doll from one record of hex text.
    /// </summary>
    public abstract class ADollBase
    {
        /// <summary>
        /// Each property takes the slice of Length bytes at StartIndex. A string is a name, read
        /// through NameParser; an int or enum is an unsigned little-endian number, as the x86 game
        /// stores it.
        /// </summary>
        protected void setParams(string param)
        {
            foreach (var property in GetType().GetProperties())
            {
                var position = property.GetCustomAttribute<MemoryPositionAttribute>();
                if (position == null)
                {
                    continue;
                }
                var slice = param.Substring(position.StartIndex * 2, position.Length * 2);
                if (property.PropertyType == typeof(string))
                {
                    property.SetValue(this, NameParser.ReplaceName(slice));
                    continue;
                }
                var bytes = Convert.FromHexString(slice);
                var value = 0;
                for (var i = bytes.Length - 1; i >= 0; i--)
                {
                    value = value << 8 | bytes[i];
                }
                property.SetValue(this, property.PropertyType.IsEnum ? Enum.ToObject(property.PropertyType, value) : value);
            }
        }
    }
}
