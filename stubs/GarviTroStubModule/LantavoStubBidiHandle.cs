// A stand-in for a printer maker's module: the handle of a bidi connection.
using De.Lantavo.Common.Model;

namespace De.GarviTro.Bidi
{
    /// <summary>
    /// A handle that the module's bidi channel gives on Connect.
    /// </summary>
    public class LantavoStubBidiHandle : ILantavoBidiHandle
    {
    }
}
