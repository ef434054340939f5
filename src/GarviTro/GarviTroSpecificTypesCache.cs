using System;
using System.Collections.Generic;
using System.Linq;

namespace De.GarviTro
{
    /// <summary>
    /// Holds the printer-specific modules' own data types, registered for PrinterSpecificModuleInfoReader; a
    /// module's info manager reads them when it deserializes.
    /// </summary>
    public static class GarviTroSpecificTypesCache
    {
        private static readonly HashSet<Type> _knownTypes = new HashSet<Type>();

        /// <summary>
        /// Gets the registered types.
        /// </summary>
        public static IEnumerable<Type> KnownTypes
        {
            get { return _knownTypes.ToList(); }
        }

        /// <summary>
        /// Registers types; a type registered already is held once.
        /// </summary>
        /// <param name="types">The types.</param>
        public static void AddTypes(IEnumerable<Type> types)
        {
            _knownTypes.UnionWith(types);
        }

        /// <summary>
        /// Removes types.
        /// </summary>
        /// <param name="types">The types.</param>
        public static void RemoveTypes(IEnumerable<Type> types)
        {
            _knownTypes.ExceptWith(types);
        }
    }
}
