using System;

namespace AutoParsers.CustomExceptions
{
    /// <summary>
    /// Thrown by a parser when the URL does not lead to a listing it can read.
    /// </summary>
    public class UnknownUrlException : Exception
    {
    }
}
