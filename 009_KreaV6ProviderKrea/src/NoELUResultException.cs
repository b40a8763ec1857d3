/*
 * Parameterless exception type carrying no message or extra data.
 */
using System;

namespace KreaV6Provider.Krea
{
    class NoELUResultException : Exception
    {
        public NoELUResultException()
        {
        }
    }
}
