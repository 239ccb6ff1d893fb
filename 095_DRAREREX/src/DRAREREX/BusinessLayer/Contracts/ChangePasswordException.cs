/*
 * Exception type with no message, inner exception or extra data.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    public class ChangePasswordException : Exception
    {
        public ChangePasswordException()
        {
        }
    }
}
