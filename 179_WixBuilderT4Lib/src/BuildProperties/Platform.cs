/*
 * Defines the "Platform" build property, which accepts only "x86" or "x64" (case-sensitive), and
 * lets callers ask whether the 64-bit value was chosen.
 */
using System;


namespace WixBuilderT4Lib.BuildProperties
{
    public class Platform : Property
    {
        public Platform(string strValue) : base("Platform", strValue)
        {
        }

        const string Bits32 = "x86";
        const string Bits64 = "x64";

        /// <summary>
        /// The base constructor reads the AllowedStrValues override while validating, before any
        /// instance field of this class is set, so the list lives in a static field.
        /// </summary>
        static readonly AllowedStrValue[] AllowedStrValuesPrivateStatic = new[]
        {
            new AllowedStrValue { StrValue  = Bits32, Comparison = StringComparison.Ordinal }
           ,new AllowedStrValue { StrValue  = Bits64, Comparison = StringComparison.Ordinal }
        };

        protected override AllowedStrValue[] AllowedStrValues { get => AllowedStrValuesPrivateStatic; }

        public bool IsWin64 => TestStrValue(Bits64);
    }
}
