/*
 * Picks font family names and size ratios for a culture code on Windows or Linux. Every culture
 * lookup goes through GetFontInfo, which scans the static rule list in order and takes the first
 * FontRule whose prefix equals the code or precedes a "-" in it, ignoring case. When no rule
 * matches, it falls back to a default "Inter" rule. The FontRule constructor fills any omitted
 * Linux font, short font or Linux ratio from the Windows values. The time and pixel fonts ignore
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.BaseUtils.Fonts
{
    /// <summary>
    /// 字体分辨率，针对windows跟linux操作系统的显示差异
    /// </summary>
    public static class FontResolver
    {
        /// <summary>
        /// 特殊的字体规则
        /// </summary>
        private static readonly FontRule _timeRule = new FontRule(string.Empty, "IBM Plex Mono", null, null, null, 0.82f, 0.81f);

        /// <summary>
        /// 默认的字体规则
        /// </summary>
        private static readonly FontRule _defaultRule = new FontRule(string.Empty, "Inter", null, null, null, 0.82f, 0.81f);

        /// <summary>
        /// 字体规则
        /// </summary>
        private static readonly List<FontRule> _rules = new List<FontRule>
        {
            new FontRule("zh-SG", "Noto Sans SC", "Noto Sans CJK SC"),
            new FontRule("zh-HK", "Noto Sans TC", "Noto Sans CJK TC"),
            new FontRule("ja", "Noto Sans JP", "Noto Sans CJK JP"),
            new FontRule("th", "Noto Sans Thai"),
            new FontRule("he", "Noto Sans Hebrew"),
            new FontRule("ko", "Malgun Gothic", "Noto Sans CJK KR", null, null, 0.73f),
            new FontRule("ar", "Noto Naskh Arabic", null, null, null, 0.7f),
            new FontRule("fa", "Noto Naskh Arabic"),
            new FontRule("zh", "Noto Sans SC", "WenQuanYi Micro Hei"),
        };


        /// <summary>
        /// 获取Normal普通字体在Windows系统下的字体名称
        /// </summary>
        /// <param name="cultureCode">语言</param>
        /// <returns>字体名称</returns>
        public static string GetNormalFontName(string cultureCode)
        {
            // "ja-JP" gives "Noto Sans JP"; an unmatched, null or blank code gives "Inter".
            return GetFontInfo(cultureCode).WindowsFont;
        }

        /// <summary>
        /// 获取Normal普通字体在Linux系统下的字体名称
        /// </summary>
        /// <param name="cultureCode">语言</param>
        /// <returns>字体名称</returns>
        public static string GetLinuxFontName(string cultureCode)
        {
            // "ja-JP" gives "Noto Sans CJK JP", while "th" gives "Noto Sans Thai" because that
            // rule's Linux font falls back to its Windows font.
            return GetFontInfo(cultureCode).LinuxFont;
        }


        /// <summary>
        /// 获取紧凑字体在Windows系统下的字体名称
        /// </summary>
        /// <param name="cultureCode">语言</param>
        /// <returns>字体名称</returns>
        public static string GetShortFontName(string cultureCode)
        {
            // None of the listed rules passes a short font, so this returns the same name as
            // GetNormalFontName.
            return GetFontInfo(cultureCode).WindowsShortFont;
        }

        /// <summary>
        /// 获取紧凑字体在Linux系统下的字体名称
        /// </summary>
        /// <param name="cultureCode">语言</param>
        /// <returns>字体名称</returns>
        public static string GetLinuxShortFontName(string cultureCode)
        {
            // Short Linux names fall back to LinuxFont, so for the listed rules this matches
            // GetLinuxFontName.
            return GetFontInfo(cultureCode).LinuxShortFont;
        }

        /// <summary>
        /// 获取Normal普通字体在Windows系统下的放缩比例
        /// </summary>
        /// <param name="cultureCode">语言</param>
        /// <returns>缩放比例</returns>
        public static float GetWindowsFontRatio(string cultureCode)
        {
            // Rules that give no ratio get 0.77, for example "th"; "ko-KR" gives 0.73, "ar" gives
            // 0.7, and unmatched codes give 0.82.
            return GetFontInfo(cultureCode).WindowsRatio;
        }

        /// <summary>
        /// 获取Normal普通字体在Linux系统下的放缩比例
        /// </summary>
        /// <param name="cultureCode">语言</param>
        /// <returns>缩放比例</returns>
        public static float GetLinuxFontRatio(string cultureCode)
        {
            // No listed rule passes a Linux ratio, so these equal the Windows ratios; only the
            // default rule differs, at 0.81.
            return GetFontInfo(cultureCode).LinuxRatio;
        }

        /// <summary>
        /// 获取时间专用字体，适用Windows系统
        /// </summary>
        /// <returns>字体名称</returns>
        public static string GetTimeFontName()
        {
            // The time rule has no Linux font, so Windows and Linux both get "IBM Plex Mono".
            return _timeRule.WindowsFont;
        }

        /// <summary>
        /// 获取时间专用字体，适用Linux系统
        /// </summary>
        /// <returns></returns>
        public static string GetLinuxTimeFontName()
        {
            return _timeRule.LinuxFont;
        }

        public static string GetPixelFontName()
        {
            // A single fixed name, with no culture or OS variant.
            return "hooge 05_55 Cyr2";
        }

        /// <summary>
        /// 获取Normal普通字体在操作系统下的字体名称
        /// </summary>
        /// <param name="cultureCode">语言</param>
        /// <param name="isUnix">是否unix平台</param>
        /// <returns>字体名称</returns>
        public static string GetFontNameByOs(string cultureCode, bool isUnix)
        {
            var rule = GetFontInfo(cultureCode);
            // isUnix chooses between the same two values that GetLinuxFontName and
            // GetNormalFontName return.
            return isUnix ? rule.LinuxFont : rule.WindowsFont;
        }

        /// <summary>
        /// 获取紧凑字体在操作系统下的字体名称
        /// </summary>
        /// <param name="cultureCode">语言</param>
        /// <param name="isUnix">是否unix平台</param>
        /// <returns>字体名称</returns>
        public static string GetShortFontNameByOs(string cultureCode, bool isUnix)
        {
            var rule = GetFontInfo(cultureCode);
            // This follows the same fallback chain as the non-OS short-font getters, so it equals
            // GetFontNameByOs for the listed rules.
            return isUnix ? rule.LinuxShortFont : rule.WindowsShortFont;
        }

        /// <summary>
        /// 获取Normal普通字体在操作系统下的放缩比例
        /// </summary>
        /// <param name="cultureCode">语言</param>
        /// <param name="isUnix">是否unix平台</param>
        /// <returns>缩放比例</returns>
        public static float GetFontRatioByOs(string cultureCode, bool isUnix)
        {
            var rule = GetFontInfo(cultureCode);
            return isUnix ? rule.LinuxRatio : rule.WindowsRatio;
        }

        public static IEnumerable<FontRule> GetAllRules()
        {
            // Yields the list rules in match order; the default and time rules are not part of it.
            return _rules;
        }

        private static FontRule GetFontInfo(string cultureCode)
        {
            // List order decides ties: "zh-HK" hits its own rule first, while "zh-TW" and
            // "zh-Hant-HK" only match "zh-" and get the simplified-Chinese rule with "WenQuanYi
            // Micro Hei" on Linux.
            return _rules.FirstOrDefault(r => r.IsCulturePrefixsesMatch(cultureCode)) ?? _defaultRule;
        }
    }

    
    
    /// <summary>
    /// 安装规则，window和linux统一，所以windows字体差什么都字体短名称windows基础上进行扩充
    /// </summary>
    public class FontRule
    {
        /// <summary>
        /// 地区前缀
        /// </summary>
        public string CulturePrefix { get; }

        /// <summary>
        /// 在windows下的字体名称
        /// </summary>
        public string WindowsFont { get; }

        /// <summary>
        /// 在linux下的字体名称，Windows跟Linux的字体可能是不一样的名称
        /// </summary>
        public string LinuxFont { get; }

        /// <summary>
        /// 在windows下的短字体名称
        /// </summary>
        public string WindowsShortFont { get; }

        /// <summary>
        /// 在linux下的短字体名称
        /// </summary>
        public string LinuxShortFont { get; }

        /// <summary>
        /// 显示在windows系统下需要的放缩比例
        /// </summary>
        public float WindowsRatio { get; }

        /// <summary>
        /// 显示在Linux系统下需要的放缩比例
        /// </summary>
        public float LinuxRatio { get; }

        /// <summary>
        /// Only the culture prefix and Windows font are required; everything else defaults from
        /// them.
        /// </summary>
        public FontRule(string culturePrefix, 
                        string windowsFont, 
                        string linuxFont = null, 
                        string windowsShortFont = null,
                        string linuxShortFont = null, 
                        float windowsRatio = 0.77f, 
                        float? linuxRatio = null)
        {
            CulturePrefix = culturePrefix;
            WindowsFont = windowsFont;
            LinuxFont = linuxFont ?? windowsFont;
            // The fallbacks depend on assignment order: LinuxShortFont reads the already-resolved
            // LinuxFont, so the "ko" rule gets "Noto Sans CJK KR" for both Linux names.
            WindowsShortFont = windowsShortFont ?? WindowsFont;
            LinuxShortFont = linuxShortFont ?? LinuxFont;
            WindowsRatio = windowsRatio;
            // linuxRatio is nullable so that leaving it out copies the Windows ratio; the "ar"
            // rule ends up at 0.7 on both systems.
            LinuxRatio = linuxRatio ?? windowsRatio;
        }

        /// <summary>
        /// Matches on whole subtags only: prefix "zh" matches "zh" and "zh-CN" but not "zho".
        /// </summary>
        public bool IsCulturePrefixsesMatch(string currentCulture)
        {
            // Null or blank codes never match, which sends GetFontInfo to the default rule.
            if (string.IsNullOrWhiteSpace(currentCulture))
                return false;

            // 完全匹配 → true
            if (string.Equals(currentCulture, CulturePrefix, StringComparison.OrdinalIgnoreCase))
                return true;

            // 前缀匹配（带 "-" 的子区域）
            if (currentCulture.StartsWith(CulturePrefix + "-", StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }
    }

}
