// A stand-in for a printer maker's module: its media manager.
using System;
using System.Collections.Generic;

namespace De.GarviTro.Media
{
    /// <summary>
    /// The module's media manager.
    /// </summary>
    public class GarviTroSpecificsMedia : IGarviTroMediaManager
    {
        /// <summary>
        /// Retrieves the module's own data types.
        /// </summary>
        /// <returns>The module's template type.</returns>
        public IEnumerable<Type> RetrieveKnownTypes()
        {
            return new[] { typeof(GarviTroStubTemplate) };
        }
    }
}
