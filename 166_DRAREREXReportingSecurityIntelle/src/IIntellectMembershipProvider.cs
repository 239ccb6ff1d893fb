/*
 * Declares a contract for checking a named user against a supplied password hash and returning
 * whether the check passes.
 */
using System.Data.OleDb;
using System.Security.Cryptography.X509Certificates;
using System.Web.Security;
using DRAREREX.Reporting.Plugin;
using System.Web;
using System.Collections.Concurrent;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.Security.Intellect
{
	public interface IIntellectMembershipProvider
	{
		bool ValidateUserByPasswordHash(string name, string passwordHash);
	}
}
