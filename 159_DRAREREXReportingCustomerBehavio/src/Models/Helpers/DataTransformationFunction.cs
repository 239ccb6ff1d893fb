/*
 * Defines seven named transformation choices, each tagged with a DataAnnotations Display attribute
 * that supplies its display name and group.
 */
using System.ComponentModel.DataAnnotations;
namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models.Helpers {
    /// <summary>
    /// Members take implicit values in declaration order (Linear is 0, InOutCubic is 6), so
    /// inserting or reordering members changes the numbers behind any stored values.
    /// </summary>
    public enum DataTransformationFunction {
        /// <summary>
        /// Each Name follows the pattern of the enum name, an underscore and the member name, and
        /// every member uses the Shared group.
        /// </summary>
        [Display(Name = "DataTransformationFunction_Linear", GroupName = "Shared")]
        Linear,
        [Display(Name = "DataTransformationFunction_InQuad", GroupName = "Shared")]
        InQuad,
        [Display(Name = "DataTransformationFunction_OutQuad", GroupName = "Shared")]
        OutQuad,
        [Display(Name = "DataTransformationFunction_InOutQuad", GroupName = "Shared")]
        InOutQuad,
        [Display(Name = "DataTransformationFunction_InCubic", GroupName = "Shared")]
        InCubic,
        [Display(Name = "DataTransformationFunction_OutCubic", GroupName = "Shared")]
        OutCubic,
        [Display(Name = "DataTransformationFunction_InOutCubic", GroupName = "Shared")]
        InOutCubic
    }
}
