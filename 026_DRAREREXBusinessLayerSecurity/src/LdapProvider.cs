using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.BusinessLayer.Security
{
	public class LdapProvider : SecurityObjectContainer<ILdap>, ILdapProvider
	{
		internal LdapProvider()
		{
		}

		/// <summary>
		///     Проверяет имя Ldap.
		/// </summary>
		/// <param name="name">Имя проверяемого Ldap.</param>
		/// <param name="error">Сообщение об ошибке. "", если корректно.</param>
		/// <returns>Имя корректно.</returns>
		public override bool ValidateName(string name, out string error)
		{
			// Only an exactly empty name is rejected; null and whitespace pass this check.
			if (string.Empty == name)
			{
				error = StringResources.LdapProvider_LdapNameIsEmpty;
				return false;
			}

			// Duplicate names are refused, matching Ldap equality which compares names.
			if (Exists(name))
			{
				error = StringResources.LdapProvider_LdapAlreadyExistsFormatFormat(name);
				return false;
			}

			error = "";
			return true;
		}
	}
}
