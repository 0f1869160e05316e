using System.Collections.Generic;
using System.Linq;

namespace AlbeBex.EngineProcessor.Code.Meta
{
    public static class MetaValueHelper
    {
        /// <summary>
        /// Returns the values without repeats, keeping the first of equal values in their order.
        /// Null stays null.
        /// </summary>
        public static List<T> TryRemoveDuplicate<T>(List<T> values)
        {
            return values == null ? null : values.Distinct().ToList();
        }
    }
}
