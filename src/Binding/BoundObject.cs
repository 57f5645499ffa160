/*
 * Declares an empty BoundObject type and a MethodBinding whose export returns null and whose
 * release calls perform no work.
 */
using LansaNix.Mobile;
using LansaNix.Mobile.Binding;

namespace LansaNix.Binding
{
    internal class BoundObject
    {
    }
    internal class MethodBinding
    {
        public delegate object GetObjectDelegate(int id);

        public object ExportObject(BoundObject target, View view)
        {
            return null;
        }

        public void ReleaseObject(int id)
        {
        }

        public void ReleaseBindings()
        {
        }
    }
}
