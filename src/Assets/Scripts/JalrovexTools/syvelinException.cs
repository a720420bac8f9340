/*
 * An exception that carries an EError code beside its message, read through errorNumber.
 */
using System;
using syvelin;

public class syvelinException : Exception
{
    public syvelinException(EError errorNumber, string message) : base(message)
    {
        this.errorNumber = errorNumber;
    }

    public EError errorNumber { get; private set; }
}
