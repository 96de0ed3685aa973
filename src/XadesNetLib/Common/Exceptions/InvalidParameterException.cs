/*
 * An exception that carries only a message, for a parameter value the code rejects.
 */
#region Using Directives

using System;

#endregion

namespace XadesNetLib.Common.Exceptions
{
    public class InvalidParameterException : Exception
    {
        public InvalidParameterException(string message) : base(message)
        {
        }
    }
}
