/*
 * Tags fields with a GUID parsed from a string; a malformed string throws FormatException when
 * read.
 */
using System;
namespace DRAREREX.BusinessLayer.Contracts.Security
{
	[AttributeUsage(AttributeTargets.Field)]
    public class OperationInfoAttribute : Attribute
    {
        public OperationInfoAttribute(string id)
        {
            Id = new Guid(id);
        }
        
        public Guid Id { get; set; }
    }
}
