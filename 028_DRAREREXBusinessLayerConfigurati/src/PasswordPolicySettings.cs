/*
 * Represents a password policy as plain properties, converts it to and from the service's
 * PasswordPolicy message, and compares policies by value. The message constructor and
 * ToPasswordPolicy translate between the two complexity enums. The copy constructor lets
 * subclasses carry base values into clones. Equality and the hash use only the numeric limits and
 * the complexity, not the id, name or session flags.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.BusinessLayer.Configuration
{
  public class PasswordPolicySettings : IPasswordPolicySettings, IEquatable<IPasswordPolicySettings>
  {
    /// <summary>
    /// Reference instance built by the parameterless constructor; IsDefault compares against it by
    /// value, so every numeric field zero and complexity None counts as default.
    /// </summary>
    private static readonly PasswordPolicySettings Default = new PasswordPolicySettings();

    /// <summary>
    /// Protected constructors leave creation to this class and its subclasses; this one leaves
    /// every property at its type default.
    /// </summary>
    protected PasswordPolicySettings() { }

    /// <summary>
    /// Field-by-field copy that SecurityPolicySettings uses to carry the base values into its
    /// clones.
    /// </summary>
    protected PasswordPolicySettings(PasswordPolicySettings other)
    {
      PolicyId = other.PolicyId;
      PolicyName = other.PolicyName;
      MaximumPasswordAgeDays = other.MaximumPasswordAgeDays;
      MinimumPasswordLength = other.MinimumPasswordLength;
      PasswordHistoryCount = other.PasswordHistoryCount;
      MaximumFailedLogonAttempts = other.MaximumFailedLogonAttempts;
      AccountLockoutDurationMinutes = other.AccountLockoutDurationMinutes;
      PasswordMustMeetComplexityRequirements = other.PasswordMustMeetComplexityRequirements;
      ForbidMultipleUserSessions = other.ForbidMultipleUserSessions;
      AllowRememberMeFeature = other.AllowRememberMeFeature;
    }

    /// <summary>
    /// Builds the settings from the service message, casting each numeric limit explicitly to int.
    /// </summary>
    protected PasswordPolicySettings(Norvivio.Bl.Security.PasswordPolicy passwordPolicyConfig)
    {
      PolicyId = passwordPolicyConfig.Guid;
      PolicyName = passwordPolicyConfig.PolicyName;
      MaximumPasswordAgeDays = (int)passwordPolicyConfig.MaximumPasswordAgeDays;
      MinimumPasswordLength = (int)passwordPolicyConfig.MinimumPasswordLength;
      PasswordHistoryCount = (int)passwordPolicyConfig.PasswordHistoryCount;
      MaximumFailedLogonAttempts = (int)passwordPolicyConfig.MaximumFailedLogonAttempts;
      AccountLockoutDurationMinutes = (int)passwordPolicyConfig.AccountLockoutDurationMinutes;

      // When the enum field is unspecified, the older boolean flag decides: true maps to value 1
      // (UserNameAndPassword) and false to 0 (None) of PasswordComplexityRequirements.
      if (passwordPolicyConfig.ComplexityRequirements == Norvivio.Bl.Security.PasswordPolicy.Types.EComplexityRequirements.ComplexityRequirementsUnspecified)
        PasswordMustMeetComplexityRequirements = (PasswordComplexityRequirements)Convert.ToInt32(passwordPolicyConfig.PasswordMustMeetComplexityRequirements);
      else
      {
        PasswordComplexityRequirements pcr;
        // Maps the newer enum: LoginAndPassword becomes UserNameAndPassword, and Password stays
        // Password.
        switch (passwordPolicyConfig.ComplexityRequirements) {
          case Norvivio.Bl.Security.PasswordPolicy.Types.EComplexityRequirements.LoginAndPassword: pcr = PasswordComplexityRequirements.UserNameAndPassword; break;
          case Norvivio.Bl.Security.PasswordPolicy.Types.EComplexityRequirements.Password: pcr = PasswordComplexityRequirements.Password; break;
          // Any enum value not mapped explicitly becomes None.
          default: pcr = PasswordComplexityRequirements.None; break;
        }
        PasswordMustMeetComplexityRequirements = pcr;
      }

      ForbidMultipleUserSessions = passwordPolicyConfig.ForbidMultipleUserSessions;
      // AllowRememberMeFeature is nullable in the message, and a missing value reads as false.
      AllowRememberMeFeature = passwordPolicyConfig.AllowRememberMeFeature ?? false;
    }

    public string PolicyId { get; set; }

    public string PolicyName { get; set; }

    /// <summary>
    /// The value-based Equals ignores PolicyId and PolicyName, so a named policy with an id still
    /// counts as default when all its compared limits are zero.
    /// </summary>
    public bool IsDefault { get { return this.Equals(Default); } }

    public bool IsPasswordRestrictionEnabled
    {
      // Example: length 0 with None complexity means no restriction; length 8 or UserNameAndPassword
      // turns it on.
      get { return MinimumPasswordLength > 0 || PasswordMustMeetComplexityRequirements != PasswordComplexityRequirements.None; }
    }

    /// <summary>
    /// Returns false for Password-only complexity; only UserNameAndPassword turns this on.
    /// </summary>
    public bool IsUserNameRestrictionEnabled
    {
      get { return PasswordMustMeetComplexityRequirements == PasswordComplexityRequirements.UserNameAndPassword; }
    }

    public int MaximumPasswordAgeDays { get; set; }

    public int MinimumPasswordLength { get; set; }

    public int PasswordHistoryCount { get; set; }

    public int MaximumFailedLogonAttempts { get; set; }

    public PasswordComplexityRequirements PasswordMustMeetComplexityRequirements { get; set; }

    public int ResetFailedLogonAttempsCountAfterMinutes { get; set; }

    public int AccountLockoutDurationMinutes { get; set; }

    public bool ForbidMultipleUserSessions { get; set; }

    public bool AllowRememberMeFeature { get; set; }

    /// <summary>
    /// The password set at <paramref name="current"/> expires MaximumPasswordAgeDays later; an age
    /// of zero means it never expires.
    /// </summary>
    public DateTime CalcPasswordExpirationTime(DateTime current)
    {
      return MaximumPasswordAgeDays > 0 ? current.AddDays(MaximumPasswordAgeDays) : DateTime.MaxValue;
    }

    /// <summary>
    /// Writes both the enum and the boolean flag, the flag being true only for UserNameAndPassword, so
    /// readers of either field agree.
    /// </summary>
    public Norvivio.Bl.Security.PasswordPolicy ToPasswordPolicy()
    {
      // Reverses the constructor's mapping: every value other than UserNameAndPassword or
      // Password, None included, becomes the message's None.
      Norvivio.Bl.Security.PasswordPolicy.Types.EComplexityRequirements ecr;
      switch (PasswordMustMeetComplexityRequirements)
      {
        case PasswordComplexityRequirements.UserNameAndPassword: ecr = Norvivio.Bl.Security.PasswordPolicy.Types.EComplexityRequirements.LoginAndPassword; break;
        case PasswordComplexityRequirements.Password: ecr = Norvivio.Bl.Security.PasswordPolicy.Types.EComplexityRequirements.Password;  break;
        default: ecr = Norvivio.Bl.Security.PasswordPolicy.Types.EComplexityRequirements.None; break;
      }
      return new Norvivio.Bl.Security.PasswordPolicy()
      {
        Guid = PolicyId,
        PolicyName = PolicyName,
        MaximumPasswordAgeDays = MaximumPasswordAgeDays,
        MinimumPasswordLength = MinimumPasswordLength,
        PasswordHistoryCount = PasswordHistoryCount,
        MaximumFailedLogonAttempts = MaximumFailedLogonAttempts,
        AccountLockoutDurationMinutes = AccountLockoutDurationMinutes,
        PasswordMustMeetComplexityRequirements = PasswordMustMeetComplexityRequirements == PasswordComplexityRequirements.UserNameAndPassword,
        ComplexityRequirements = ecr,
        ForbidMultipleUserSessions = ForbidMultipleUserSessions,
        AllowRememberMeFeature = AllowRememberMeFeature
      };
    }

    /// <summary>
    /// A null argument is never equal, and the same reference is equal without comparing any field.
    /// </summary>
    public bool Equals(IPasswordPolicySettings other)
    {
      if (other == null) return false;
      // Neither operand is a type that overloads ==, so this compares references.
      if (this == other) return true;
      return
        this.MaximumPasswordAgeDays == other.MaximumPasswordAgeDays &&
        this.MinimumPasswordLength == other.MinimumPasswordLength &&
        this.PasswordHistoryCount == other.PasswordHistoryCount &&
        this.MaximumFailedLogonAttempts == other.MaximumFailedLogonAttempts &&
        this.PasswordMustMeetComplexityRequirements == other.PasswordMustMeetComplexityRequirements &&
        this.ResetFailedLogonAttempsCountAfterMinutes == other.ResetFailedLogonAttempsCountAfterMinutes &&
        this.AccountLockoutDurationMinutes == other.AccountLockoutDurationMinutes;
    }
    /// <summary>
    /// Accepts any IPasswordPolicySettings implementation and routes to the interface comparison,
    /// so only the password limits decide.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (this == obj) return true;
      var other = obj as IPasswordPolicySettings;
      return other != null && this.Equals(other);
    }

    /// <summary>
    /// Hashes the same seven fields that Equals compares, so equal policies hash alike.
    /// </summary>
    public override int GetHashCode() { 
      return HashCodeUtility.GetHashForObjects(
        this.MaximumPasswordAgeDays,
        this.MinimumPasswordLength,
        this.PasswordHistoryCount,
        this.MaximumFailedLogonAttempts,
        this.PasswordMustMeetComplexityRequirements,
        this.ResetFailedLogonAttempsCountAfterMinutes,
        this.AccountLockoutDurationMinutes
      );
    }
  }
}
