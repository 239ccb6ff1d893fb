/*
 * Checks user names and passwords against the password policy settings and builds the matching
 * requirement text. Each rule helper returns a sequence of messages, and joinErrors merges them
 * into one string, or null when there are none. Each validator reports success exactly when that
 * merged string is null. The settings object is read on every call. The Guid password overload
 * also asks the security manager about password history. GetAllRequirements gets its text by
 * validating empty strings.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// User account policy for user's name and password
	/// </summary>
	public class EnforcedUserAccountPolicy : IUserAccountPolicy
	{
		/// <summary>
		/// Minimum length of user name
		/// </summary>
		public const int MIN_USER_NAME_LENGTH = 6;

		/// <summary>
		/// Minimum required number of digits in user name
		/// </summary>
		public const int MIN_USER_NAME_DIGIT_COUNT = 2;

		/// <summary>
		/// Minimum required count of upper case in password
		/// </summary>
		public const int MIN_PASSWORD_UPCASE_LETTER_COUNT = 1;

		/// <summary>
		/// Minimum required count of lower case in password
		/// </summary>
		public const int MIN_PASSWORD_LOWCASE_LETTER_COUNT = 2;

		/// <summary>
		/// Minimum required count of digits in password
		/// </summary>
		public const int MIN_PASSWORD_DIGIT_COUNT = 3;

		/// <summary>
		/// Minimum required count of specials characters in password
		/// </summary>
		public const int MIN_PASSWORD_SPECIAL_COUNT = 4;

		/// <summary>
		/// Number of the four character rules a password shorter than 10 characters must meet; for
		/// example, a 9-character password needs 3 of the 4.
		/// </summary>
		public const int PASSWORD_RULES_COUNT_REQUIRED_FOR_SHORT = 3;

		/// <summary>
		/// Number of rules needed once the password has 10 or more characters. For example,
		/// "Abcdef1234" has 1 uppercase, 5 lowercase and 4 digits, so it meets 3 rules and passes.
		/// </summary>
		public const int PASSWORD_RULES_COUNT_REQUIRED_FOR_10_SYMBOLS = 2;

		/// <summary>
		/// Characters counted as special, escaped here for backslash and double quote; the same set
		/// is shown in error messages.
		/// </summary>
		private const string SPECIAL_CHARS = ".,:;!?\\|/()[]{}+-=<>\"@'#*$`%^&_~";
		/// <summary>
		/// Next(10000, 99999) excludes the upper bound, so generated names end in a five-digit
		/// number from 10000 to 99998.
		/// </summary>
		private readonly System.Random _nameRandom = new System.Random();

		/// <summary>
		/// List of forbidden names.
		/// </summary>
		public readonly string[] _forbiddenNames = new[]
		{
			"admin",
			"administrator",
			"administrator1",
			"root",
			"super",
			"superuser",
			"supervisor",
		};

		private IBaseSecurityManager _securityManager;
		private IPasswordPolicySettings _passwordPolicySettings;

		/// <summary>
		/// Both dependencies are kept for the validators; no setting is cached here.
		/// </summary>
		public EnforcedUserAccountPolicy(IBaseSecurityManager securityManager, IPasswordPolicySettings passwordPolicySettings)
		{
			_securityManager = securityManager;
			_passwordPolicySettings = passwordPolicySettings;
		}

		/// <inheritdoc/>
		public string GetNewUserAccountName() =>
			StringResources.UserProvider_DefaultUserNamePrefix + _nameRandom.Next(10000, 99999);

		/// <summary>
		/// When user name restriction is off, this returns true with a null error without
		/// inspecting the name.
		/// </summary>
		public bool ValidateUserName(string userName, out string error)
		{
			error = null;

			if (!_passwordPolicySettings.IsUserNameRestrictionEnabled) return true;

			// Both rules always run, so one call can return both messages; "Admin" fails the
			// length rule and the forbidden-name rule at once.
			error = joinErrors(checkUserNameLengthAndPatternRule(userName), checkForbiddentNamesRule(userName));

			return error == null;
		}

		/// <summary>
		/// Both sequences are built before joining, so the history check runs even when the pattern
		/// rules already fail, and whether or not password restriction is enabled.
		/// </summary>
		public bool ValidatePassword(Guid userSid, string password, out string error)
		{
			error = joinErrors(validatePasswordPatternRules(password), checkPreviousPasswordsMatching(userSid, password));

			return error == null;
		}

		/// <summary>
		/// Same pattern checks without history; GetAllRequirements calls this overload.
		/// </summary>
		public bool ValidatePassword(string password, out string error)
		{

			error = joinErrors(validatePasswordPatternRules(password));
			return error == null;
		}

		private static readonly char[] _specialChars = SPECIAL_CHARS.ToCharArray();
		/// <summary>
		/// Special characters separated by spaces, so the message can list them.
		/// </summary>
		private static readonly string _specialCharsWithDelimeter = string.Join(" ", _specialChars);

		/// <summary>
		/// One shared empty array returned by every passing rule.
		/// </summary>
		private static string[] _noErrors = new string[0];

		/// <summary>
		/// Validating empty strings yields only the messages for rules an empty value fails. For
		/// example, with complexity on, an empty password always fails the rule count.
		/// </summary>
		public string GetAllRequirements(bool usernameMustBeChanged = false, bool passwordMustBeChanged = false)
		{
			var requirements = new List<string>();

			if (usernameMustBeChanged)
			{
				ValidateUserName(string.Empty, out var userRequirementError);
				if (!string.IsNullOrEmpty(userRequirementError))
				{
					requirements.Add(userRequirementError);
				}
			}

			if (passwordMustBeChanged)
			{
				ValidatePassword(string.Empty, out var passwordRequirementError);
				if (!string.IsNullOrEmpty(passwordRequirementError))
				{
					requirements.Add(passwordRequirementError);
				}
			}

			// A blank line separates the user name block from the password block.
			return string.Join("\r\n" + "\r\n", requirements);
		}

		/// <summary>
		/// Flattens all message lists with line breaks; an empty result becomes null so callers can
		/// test success with a null check.
		/// </summary>
		private static string joinErrors(params IEnumerable<string>[] arrayOfErrorLists)
		{
			var errorsString = string.Join("\r\n", arrayOfErrorLists.SelectMany(x => x));

			if (!string.IsNullOrEmpty(errorsString))
				return errorsString;

			return null;
		}

		private IEnumerable<string> validatePasswordPatternRules(string password)
		{
			if (!_passwordPolicySettings.IsPasswordRestrictionEnabled) return _noErrors;

			// A null password returns both the length message and the rule message without
			// counting characters.
			if (password == null)
				return new string[]
				{
					StringResources.KoreaGovUserAccountPolicy_InsufficientPasswordLengthFormat(_passwordPolicySettings.MinimumPasswordLength),
					StringResources.KoreaGovUserAccountPolicy_PasswordRuleMismatchFormat(SPECIAL_CHARS)
				};

			// With complexity on, length and rule count must both hold; on failure one sentence
			// states the rules needed for this length, followed by the special character list.
			if (_passwordPolicySettings.PasswordMustMeetComplexityRequirements != 0)
			{
				if (checkPasswordLengthRules(password) && checkPasswordComplexityRules(password)) return _noErrors;

				return new string[]
				{
					StringResources.KoreaGovUserAccountPolicy_PasswordRulesRequiredFormat(_passwordPolicySettings.MinimumPasswordLength, GetNeededRulesCount(password.Length)) + ": "
					+ StringResources.KoreaGovUserAccountPolicy_PasswordRuleUppercaseLettersFormat(MIN_PASSWORD_UPCASE_LETTER_COUNT) + ", "
					+ StringResources.KoreaGovUserAccountPolicy_PasswordRuleLowercaseLettersFormat(MIN_PASSWORD_LOWCASE_LETTER_COUNT) + ", "
					+ StringResources.KoreaGovUserAccountPolicy_PasswordRuleDigitsFormat(MIN_PASSWORD_DIGIT_COUNT) + ", "
					+ StringResources.KoreaGovUserAccountPolicy_PasswordRuleSpecialsFormat(MIN_PASSWORD_SPECIAL_COUNT) + ":",
					_specialCharsWithDelimeter + ".",
				};
			}
			else
			{
				// Without complexity, only the minimum length is checked.
				if (checkPasswordLengthRules(password)) return _noErrors;

				return new string[] { StringResources.KoreaGovUserAccountPolicy_InsufficientPasswordLengthFormat(_passwordPolicySettings.MinimumPasswordLength) };
			}
		}

		private bool checkPasswordLengthRules(string password)
		{
			return password.Length >= _passwordPolicySettings.MinimumPasswordLength;
		}

		private bool checkPasswordComplexityRules(string password)
		{
			int satisfiedRuleCount = findSatisfiedRuleCount(password);

			return satisfiedRuleCount >= GetNeededRulesCount(password.Length);
		}

		private int GetNeededRulesCount(int passwordLength)
		{
			if (passwordLength < 10)
				return PASSWORD_RULES_COUNT_REQUIRED_FOR_SHORT;
			else
				return PASSWORD_RULES_COUNT_REQUIRED_FOR_10_SYMBOLS;
		}

		/// <summary>
		/// Every character must be an ASCII letter, underscore, dot, or a \d digit, with at least 2
		/// digits. "user_01" gives 5 + 2 = 7 = length and passes; "user01!" fails because "!" is
		/// counted in neither group.
		/// </summary>
		private IEnumerable<string> checkUserNameLengthAndPatternRule(string userName)
		{
			if (userName != null && userName.Length >= MIN_USER_NAME_LENGTH)
			{
				var letterCount = Regex.Matches(userName, @"[a-zA-Z_\.]").Count;
				var digitCount = Regex.Matches(userName, @"[\d]").Count;

				if (letterCount + digitCount == userName.Length && digitCount >= MIN_USER_NAME_DIGIT_COUNT)
				{
					return _noErrors;
				}
			}

			return new string[]
			{
				StringResources.KoreaGovUserAccountPolicy_IncorreсtUserNameFormat(MIN_USER_NAME_LENGTH, MIN_USER_NAME_DIGIT_COUNT)
			};
		}

		/// <summary>
		/// Only whole-name matches are rejected, ignoring case: "ROOT" is refused but "root1" is
		/// not.
		/// </summary>
		private IEnumerable<string> checkForbiddentNamesRule(string userName)
		{
			if (!_forbiddenNames.Contains(userName, StringComparer.OrdinalIgnoreCase))
				return _noErrors;

			return new[]
			{
				StringResources.KoreaGovUserAccountPolicy_ForbiddenUserNameFormat(string.Join(", ", _forbiddenNames))
			};
		}

		/// <summary>
		/// Each of the four rules adds 1 when its minimum is reached, giving a score from 0 to 4.
		/// </summary>
		private int findSatisfiedRuleCount(string password)
		{
			return (upperCaseCount(password) >= MIN_PASSWORD_UPCASE_LETTER_COUNT ? 1 : 0)
				 + (lowerCaseCount(password) >= MIN_PASSWORD_LOWCASE_LETTER_COUNT ? 1 : 0)
				 + (numericCount(password) >= MIN_PASSWORD_DIGIT_COUNT ? 1 : 0)
				 + (specialCharactersCount(password) >= MIN_PASSWORD_SPECIAL_COUNT ? 1 : 0);
		}

		/// <summary>
		/// A history count of 0 skips the check. A false result from the security manager gives the
		/// previous-password message. An exception is logged and becomes the general connection
		/// error, so validation fails instead of throwing.
		/// </summary>
		private IEnumerable<string> checkPreviousPasswordsMatching(Guid userSid, string password)
		{
			if (_passwordPolicySettings.PasswordHistoryCount == 0) return _noErrors;

			string validationResult = null;
			try
			{
				if (!_securityManager.CheckPreviousPasswordMatching(userSid, password))
					validationResult = StringResources.KoreaGovUserAccountPolicy_PreviousPasswordMatch;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Check password history failed.");
				validationResult = StringResources.ConnectionForm_GeneralConnectionErrorMessage;
			}

			return validationResult is null ? _noErrors : new[] { validationResult };
		}

		private int specialCharactersCount(string password)
		{
			return password.Where(c => _specialChars.Contains(c)).Count();
		}

		/// <summary>
		/// These ranges match ASCII only, so accented or other non-ASCII letters count toward no
		/// rule.
		/// </summary>
		private int upperCaseCount(string password)
		{
			return Regex.Matches(password, @"[A-Z]").Count;
		}

		private int lowerCaseCount(string password)
		{
			return Regex.Matches(password, @"[a-z]").Count;
		}

		private int numericCount(string password)
		{
			return Regex.Matches(password, @"[0-9]").Count;
		}
	}
}
