using System;

namespace DataAccess
{
    /// <summary>
    /// A database failure handed up to the program: it carries the original error as its inner
    /// exception and shows that error's message.
    /// </summary>
    public class HrmsException : Exception
    {
        public HrmsException(Exception inner)
            : base(inner.Message, inner)
        {
        }
    }
}
