/*
 * Public exception type that passes its caller's message straight to Exception.
 */
using System;

namespace LansaNix.Mobile.Binding
{
    public class UnsupportedCallbackException : Exception
    {
        public UnsupportedCallbackException(String message)
            : base(message)
        {
        }
    }
}
