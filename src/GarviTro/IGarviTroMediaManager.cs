using System;
using System.Collections.Generic;

namespace De.GarviTro
{
    /// <summary>
    /// The media manager of a printer-specific module.
    /// </summary>
    public interface IGarviTroMediaManager
    {
        /// <summary>
        /// Retrieves the module's own data types.
        /// </summary>
        /// <returns>The types that the module adds to the printer info.</returns>
        IEnumerable<Type> RetrieveKnownTypes();
    }
}
