/*
 * Exception type with no members beyond those of Exception.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    using System;

    public class MultiDomainConnectionException
        :Exception
    {}
}
