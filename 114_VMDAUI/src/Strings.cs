/*
 * Exposes localized UI text held in an embedded resource table as static string properties, so
 * callers never pass key strings themselves. Each property sends its fixed key and the shared
 * resourceCulture to the lazily created ResourceManager, and returns whatever that manager
 * resolves. A dot in a key shows up as an underscore in the property name, so
 * "GoButton.Search.Text" is read through GoButton_Search_Text. Setting Culture first changes the
 * language of every later lookup, because all properties read that one field and none of them
 * cache a value.
 */
namespace VMDA_UI
{
    /// <summary>
    /// DebuggerNonUserCode makes the debugger step over these accessors when Just My Code is on, so
    /// stepping into a property such as Ready_Status goes straight past the resource lookup.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Strings
    {
        /// <summary>
        /// Stays null until Culture is set. With null, ResourceManager.GetString resolves against
        /// the thread's CurrentUICulture, so text follows the UI language unless a caller pins one
        /// here.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// Backing field for the ResourceManager property. It is created on first use and then
        /// reused for every lookup in the process.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The constructor holds no state and every member is static, so an instance adds nothing
        /// beyond what the class already exposes.
        /// </summary>
        internal Strings()
        {
        }

        /// <summary>
        /// EditorBrowsable Advanced only hides this member from default IntelliSense lists. Code
        /// can still read and write it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                // Returns the stored override, or null when no culture has been set, which means
                // the current UI culture is used.
                return resourceCulture;
            }
            set
            {
                // Takes effect on the next property read. Strings that callers already fetched
                // keep the language they were read in.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Returns the raw resource text, so any placeholders in it are left for the caller to
        /// fill. If the key is missing for every culture in the fallback chain, GetString returns
        /// null rather than throwing.
        /// </summary>
        internal static string Activity_Format
        {
            get
            {
                // The key must match the resource entry exactly, including case and the dot.
                // Renaming the entry without changing this literal makes the property return null.
                return ResourceManager.GetString("Activity.Format", resourceCulture);
            }
        }

        /// <summary>
        /// The Any variant is fetched under its own key, separate from Activity.Format. The two
        /// entries are not derived from each other, so each one is translated on its own.
        /// </summary>
        internal static string ActivityAny_Format
        {
            get
            {
                return ResourceManager.GetString("ActivityAny.Format", resourceCulture);
            }
        }

        internal static string AllObjects_Text
        {
            get
            {
                return ResourceManager.GetString("AllObjects.Text", resourceCulture);
            }
        }

        internal static string AND_Text
        {
            get
            {
                return ResourceManager.GetString("AND.Text", resourceCulture);
            }
        }

        internal static string autoRefresh_ToolTip
        {
            get
            {
                return ResourceManager.GetString("autoRefresh.ToolTip", resourceCulture);
            }
        }

        internal static string cameraIds_ToolTip
        {
            get
            {
                return ResourceManager.GetString("cameraIds.ToolTip", resourceCulture);
            }
        }

        internal static string Class_ToolTip
        {
            get
            {
                return ResourceManager.GetString("Class.ToolTip", resourceCulture);
            }
        }

        internal static string Completed_Status
        {
            get
            {
                return ResourceManager.GetString("Completed.Status", resourceCulture);
            }
        }

        /// <summary>
        /// Text for error reporting is resolved through the same culture as the rest of the UI, so
        /// a culture missing this entry falls back to the neutral resources.
        /// </summary>
        internal static string Connection_Error
        {
            get
            {
                return ResourceManager.GetString("Connection.Error", resourceCulture);
            }
        }

        internal static string Count_Format
        {
            get
            {
                return ResourceManager.GetString("Count.Format", resourceCulture);
            }
        }

        internal static string CountAny_Format
        {
            get
            {
                return ResourceManager.GetString("CountAny.Format", resourceCulture);
            }
        }

        internal static string CountExpr_ToolTip
        {
            get
            {
                return ResourceManager.GetString("CountExpr.ToolTip", resourceCulture);
            }
        }

        internal static string CountVal_ToolTip
        {
            get
            {
                return ResourceManager.GetString("CountVal.ToolTip", resourceCulture);
            }
        }

        internal static string CriterionType_ToolTip
        {
            get
            {
                return ResourceManager.GetString("CriterionType.ToolTip", resourceCulture);
            }
        }

        internal static string Direction_Format
        {
            get
            {
                return ResourceManager.GetString("Direction.Format", resourceCulture);
            }
        }

        internal static string DirectionAny_Format
        {
            get
            {
                return ResourceManager.GetString("DirectionAny.Format", resourceCulture);
            }
        }

        internal static string DirectionVal_ToolTip
        {
            get
            {
                return ResourceManager.GetString("DirectionVal.ToolTip", resourceCulture);
            }
        }

        internal static string DirectionVar_ToolTip
        {
            get
            {
                return ResourceManager.GetString("DirectionVar.ToolTip", resourceCulture);
            }
        }

        internal static string endTime_ToolTip
        {
            get
            {
                return ResourceManager.GetString("endTime.ToolTip", resourceCulture);
            }
        }

        /// <summary>
        /// Each error key is looked up independently. Adding an error message means adding both a
        /// resource entry and a matching property like this one.
        /// </summary>
        internal static string Error_DatabaseNotFound
        {
            get
            {
                return ResourceManager.GetString("Error.DatabaseNotFound", resourceCulture);
            }
        }

        internal static string Error_Format
        {
            get
            {
                return ResourceManager.GetString("Error.Format", resourceCulture);
            }
        }

        internal static string Error_MonitorNotFound
        {
            get
            {
                return ResourceManager.GetString("Error.MonitorNotFound", resourceCulture);
            }
        }

        internal static string Error_Text
        {
            get
            {
                return ResourceManager.GetString("Error.Text", resourceCulture);
            }
        }

        /// <summary>
        /// Like every property here, this performs a lookup on each read. Callers that format
        /// repeatedly in a loop can hold the returned string instead of reading the property again.
        /// </summary>
        internal static string GeneralError_Format
        {
            get
            {
                return ResourceManager.GetString("GeneralError.Format", resourceCulture);
            }
        }

        /// <summary>
        /// Search and Stop labels are two separate keys. A caller that switches the button between
        /// states reads one or the other, and neither string holds the other's text.
        /// </summary>
        internal static string GoButton_Search_Text
        {
            get
            {
                return ResourceManager.GetString("GoButton.Search.Text", resourceCulture);
            }
        }

        internal static string GoButton_Stop_Text
        {
            get
            {
                return ResourceManager.GetString("GoButton.Stop.Text", resourceCulture);
            }
        }

        internal static string goButton_ToolTip
        {
            get
            {
                return ResourceManager.GetString("goButton.ToolTip", resourceCulture);
            }
        }

        internal static string Logical_ToolTip
        {
            get
            {
                return ResourceManager.GetString("Logical.ToolTip", resourceCulture);
            }
        }

        internal static string Loiter_Format
        {
            get
            {
                return ResourceManager.GetString("Loiter.Format", resourceCulture);
            }
        }

        internal static string LoiterAny_Format
        {
            get
            {
                return ResourceManager.GetString("LoiterAny.Format", resourceCulture);
            }
        }

        internal static string LoiterVal_ToolTip
        {
            get
            {
                return ResourceManager.GetString("LoiterVal.ToolTip", resourceCulture);
            }
        }

        internal static string Lost_Format
        {
            get
            {
                return ResourceManager.GetString("Lost.Format", resourceCulture);
            }
        }

        internal static string LostAny_Format
        {
            get
            {
                return ResourceManager.GetString("LostAny.Format", resourceCulture);
            }
        }

        internal static string LostVal_ToolTip
        {
            get
            {
                return ResourceManager.GetString("LostVal.ToolTip", resourceCulture);
            }
        }

        internal static string Move_Format
        {
            get
            {
                return ResourceManager.GetString("Move.Format", resourceCulture);
            }
        }

        internal static string MoveAny_Format
        {
            get
            {
                return ResourceManager.GetString("MoveAny.Format", resourceCulture);
            }
        }

        internal static string MoveVal_ToolTip
        {
            get
            {
                return ResourceManager.GetString("MoveVal.ToolTip", resourceCulture);
            }
        }

        internal static string NoCamera_Error
        {
            get
            {
                return ResourceManager.GetString("NoCamera.Error", resourceCulture);
            }
        }

        internal static string NoCameraImage_Text
        {
            get
            {
                return ResourceManager.GetString("NoCameraImage.Text", resourceCulture);
            }
        }

        internal static string NoCriteria_Error
        {
            get
            {
                return ResourceManager.GetString("NoCriteria.Error", resourceCulture);
            }
        }

        /// <summary>
        /// A format entry returned unfilled. Its placeholder count is set by the resource text, not
        /// by this property, so translations must keep the same placeholders the caller supplies.
        /// </summary>
        internal static string NoImage_Format
        {
            get
            {
                return ResourceManager.GetString("NoImage.Format", resourceCulture);
            }
        }

        internal static string NoSchema_Error
        {
            get
            {
                return ResourceManager.GetString("NoSchema.Error", resourceCulture);
            }
        }

        /// <summary>
        /// The NOT, AND and OR texts are localized like everything else. Code that compares against
        /// them receives whatever the active culture's table holds, not fixed literals.
        /// </summary>
        internal static string NOT_Text
        {
            get
            {
                return ResourceManager.GetString("NOT.Text", resourceCulture);
            }
        }

        internal static string OR_Text
        {
            get
            {
                return ResourceManager.GetString("OR.Text", resourceCulture);
            }
        }

        internal static string Paused_Status
        {
            get
            {
                return ResourceManager.GetString("Paused.Status", resourceCulture);
            }
        }

        internal static string PrepareSearch_Status
        {
            get
            {
                return ResourceManager.GetString("PrepareSearch.Status", resourceCulture);
            }
        }

        internal static string Query_StopPrepare_Text
        {
            get
            {
                return ResourceManager.GetString("Query.StopPrepare.Text", resourceCulture);
            }
        }

        internal static string QueryError_Format
        {
            get
            {
                return ResourceManager.GetString("QueryError.Format", resourceCulture);
            }
        }

        /// <summary>
        /// Every string property reads from this manager, so it is the single place where the
        /// resource table's name and owning assembly are fixed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // A reference check rather than ==, so the test stays a plain null comparison on
                // the field itself.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // "VMDA_UI.Strings" is the manifest base name, which is the namespace plus the
                    // resource file name. If the embedded resource is renamed or moved to another
                    // namespace, the first GetString call throws MissingManifestResourceException
                    // instead of returning text.
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("VMDA_UI.Strings", typeof(Strings).Assembly);
                    // The field is written only once, after the manager is fully built, and later
                    // reads skip creation entirely.
                    resourceMan = manager;
                }
                // From the second call onward this returns the cached instance, so
                // culture-specific resource sets that the manager has already loaded are reused.
                return resourceMan;
            }
        }

        /// <summary>
        /// Status texts such as this one, Paused, Search and Terminated are separate keys.
        /// Switching between them depends entirely on the caller choosing which property to read.
        /// </summary>
        internal static string Ready_Status
        {
            get
            {
                return ResourceManager.GetString("Ready.Status", resourceCulture);
            }
        }

        internal static string Region_ToolTip
        {
            get
            {
                return ResourceManager.GetString("Region.ToolTip", resourceCulture);
            }
        }

        internal static string RegionA_ToolTip
        {
            get
            {
                return ResourceManager.GetString("RegionA.ToolTip", resourceCulture);
            }
        }

        internal static string RegionB_ToolTip
        {
            get
            {
                return ResourceManager.GetString("RegionB.ToolTip", resourceCulture);
            }
        }

        /// <summary>
        /// ToolTip entries are named after their control in lowerCamelCase, as in resultsList. That
        /// matters only for finding the key, because lookup matching is exact.
        /// </summary>
        internal static string resultsList_ToolTip
        {
            get
            {
                return ResourceManager.GetString("resultsList.ToolTip", resourceCulture);
            }
        }

        internal static string schemaIds_ToolTip
        {
            get
            {
                return ResourceManager.GetString("schemaIds.ToolTip", resourceCulture);
            }
        }

        internal static string Search_Status
        {
            get
            {
                return ResourceManager.GetString("Search.Status", resourceCulture);
            }
        }

        internal static string startTime_ToolTip
        {
            get
            {
                return ResourceManager.GetString("startTime.ToolTip", resourceCulture);
            }
        }

        /// <summary>
        /// Ends the set of status keys. A new status needs both an entry in the resource table and
        /// a property here using the identical key.
        /// </summary>
        internal static string Terminated_Status
        {
            get
            {
                return ResourceManager.GetString("Terminated.Status", resourceCulture);
            }
        }
    }
}
