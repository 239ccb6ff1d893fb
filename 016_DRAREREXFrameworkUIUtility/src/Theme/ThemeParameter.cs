/*
 * Holds one value of T per operating system, with optional per-culture overrides for each OS.
 * GetValue checks the overrides for PortabilityUtils.CurrentOs using the UI culture and its
 * parents, falls back to the OS default, and throws if neither exists. Serialization stores both
 * dictionaries as arrays of key/value pairs under two fixed keys, and the protected constructor
 * rebuilds them. CombineOsSlices and Clone build a new instance from the Windows entries of one
 * parameter and the Linux entries of another.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.Utility.Theme
{
    [Serializable]
    public class ThemeParameter<T> : ISerializable
    {
        private const string CultureDefaultSerilizeKey = "CultureDefault";
        private const string CultureSpecificSerilizeKey = "CultureSpecific";

        private readonly Dictionary<OsEnum, T> _cultureDefault;
        /// <summary>
        /// One override dictionary per OsEnum member, keyed by the normalized culture name from
        /// CultureInfo.Name.
        /// </summary>
        private readonly Dictionary<OsEnum, Dictionary<string, T>> _cultureSpecific;



        public ThemeParameter(T windowsAndLinux)
            : this(windowsAndLinux, windowsAndLinux)
        {}

        public ThemeParameter(T windows, T linux)
            : this()
        {
            _cultureDefault[OsEnum.Windows] = windows;
            _cultureDefault[OsEnum.Linux] = linux;
        }

        /// <summary>
        /// Leaves the defaults empty, so GetValue on such an instance throws unless an override
        /// matches.
        /// </summary>
        protected ThemeParameter()
        {
            _cultureDefault = new Dictionary<OsEnum, T>();
            _cultureSpecific = new Dictionary<OsEnum, Dictionary<string, T>>();

            foreach (var os in Enum.GetValues(typeof(OsEnum)).Cast<OsEnum>())
            {
                _cultureSpecific[os] = new Dictionary<string, T>();
            }
        }

        protected ThemeParameter(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones written by GetObjectData.
            var cultureDefault = info.GetValue<KeyValuePair<OsEnum, T>[]>(CultureDefaultSerilizeKey);
            _cultureDefault = cultureDefault.ToDictionary(kv => kv.Key, kv => kv.Value);

            var cultureSpecific = info.GetValue<KeyValuePair<OsEnum, KeyValuePair<string, T>[]>[]>(CultureSpecificSerilizeKey);
            _cultureSpecific = cultureSpecific.ToDictionary(kv => kv.Key, kv => kv.Value.ToDictionary(x => x.Key, x => x.Value));
        }


        public void SetCultureSpecific(string cultureName, T windows, T linux)
        {
            SetCultureSpecific(cultureName, OsEnum.Windows, windows);
            SetCultureSpecific(cultureName, OsEnum.Linux, linux);
        }

        public void SetCultureSpecific(string cultureName, OsEnum os, T value)
        {
            // Building the CultureInfo normalizes the name, so "EN-us" is stored as "en-US". An
            // unknown name throws CultureNotFoundException before anything is stored.
            var c = new CultureInfo(cultureName);
            _cultureSpecific[os][c.Name] = value;
        }

        public void SetCultureSpecificToDefault(string cultureName)
        {
            SetCultureSpecificToDefault(cultureName, OsEnum.Windows);
            SetCultureSpecificToDefault(cultureName, OsEnum.Linux);
        }

        public void SetCultureSpecificToDefault(string cultureName, OsEnum os)
        {
            var c = new CultureInfo(cultureName);
            // Copies the OS default at call time; the dictionary indexer throws
            // KeyNotFoundException when that OS has no default.
            _cultureSpecific[os][c.Name] = _cultureDefault[os];
        }

        public T GetValue()
        {
            if (_cultureSpecific.TryGetValue(PortabilityUtils.CurrentOs, out var cultureSpecificValues))
            {
                // For a UI culture of de-AT this checks "de-AT", then "de". It stops at the
                // invariant culture, whose parent is itself, so the empty invariant name is never
                // looked up.
                for (var c = CultureInfo.CurrentUICulture;
                    ! Equals(c, CultureInfo.InvariantCulture);
                    c = c.Parent)
                {
                    if (cultureSpecificValues.TryGetValue(c.Name, out var resultValue))
                    {
                        return resultValue;
                    }
                }
            }

            if (_cultureDefault.TryGetValue(PortabilityUtils.CurrentOs, out var cultureDefaultresult))
            {
                return cultureDefaultresult;
            }

            throw new ApplicationException(
                $"There is no {GetType()} for {nameof(PortabilityUtils.CurrentOs)}={PortabilityUtils.CurrentOs}, {nameof(CultureInfo.CurrentUICulture)}={CultureInfo.CurrentUICulture}");
        }

        /// <summary>
        /// Ignores culture overrides and returns only the OS default.
        /// </summary>
        public T GetCultureDefaultValue()
        {
            if (_cultureDefault.TryGetValue(PortabilityUtils.CurrentOs, out var resultValue))
            {
                return resultValue;
            }

            throw new ApplicationException(
                $"There is no {GetType()} for {nameof(PortabilityUtils.CurrentOs)}={PortabilityUtils.CurrentOs}, {nameof(CultureInfo.CurrentUICulture)}={CultureInfo.CurrentUICulture}");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(CultureDefaultSerilizeKey, _cultureDefault.ToArray());
            info.AddValue(CultureSpecificSerilizeKey, _cultureSpecific.Select(kv => new KeyValuePair<OsEnum, KeyValuePair<string, T>[]>(kv.Key, kv.Value.ToArray())).ToArray());
        }


        /// <summary>
        /// Passing the same parameter twice copies both OS slices. The culture dictionaries are
        /// new, but their values are not cloned.
        /// </summary>
        public static TParameter Clone<TParameter>(TParameter src)
            where TParameter : ThemeParameter<T>, new()
        {
            return CombineOsSlices(src, src);
        }

        /// <summary>
        /// The new() constraint needs a public parameterless constructor, which the derived classes
        /// have and the base class does not.
        /// </summary>
        public static TParameter CombineOsSlices<TParameter>(TParameter windowsPart, TParameter linuxPart)
            where TParameter : ThemeParameter<T>, new()
        {
            Dictionary<string, T> Clone(Dictionary<string, T> d) => d.ToDictionary(kv => kv.Key, kv => kv.Value);

            var result = new TParameter();
            // Both indexers throw KeyNotFoundException if a part has no default for its OS. Only
            // the Windows and Linux entries are carried over.
            result._cultureDefault[OsEnum.Windows] = windowsPart._cultureDefault[OsEnum.Windows];
            result._cultureDefault[OsEnum.Linux] = linuxPart._cultureDefault[OsEnum.Linux];

            result._cultureSpecific[OsEnum.Windows] = Clone(windowsPart._cultureSpecific[OsEnum.Windows]);
            result._cultureSpecific[OsEnum.Linux] = Clone(linuxPart._cultureSpecific[OsEnum.Linux]);

            return result;
        }
    }
}
