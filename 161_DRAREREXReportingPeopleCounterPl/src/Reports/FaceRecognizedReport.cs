/*
 * Builds a paged report of recognition protocols fetched from a REST service, with each protocol
 * matched to its best-scoring hit. The report offers a parameter form whose selections are
 * serialized for scheduling, and exporters that write PDF, XLSX or CSV files.
 * GenerateMultipleFiles drives the export by alternating LoadNewPageInCache and Export, which hand
 * each batch over through a per-user MemoryCache entry. Each batch comes from the public
 * GetReportData, which routes to first, next or previous paging over servers sorted by id. Each
 * server page passes through the per-server GetReportData, which picks the best hit, copies person
 * data and applies Filter. Filter narrows the rows and also appends an HTML summary of the active
 * filters to _textFilters for the templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.PeopleCounterPlugin.Classes;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Export;
using PerpetuumSoft.Framework;
using PeopleCounterDataTypes = DRAREREX.Intellect.PeopleCounter;
using DRAREREX.Intellect.DataTypes.Extensions;
using System.Web.Mvc;
using MoreLinq;
using System.Net;
using RestSharp;
using Newtonsoft.Json;
using Log = DRAREREX.Logging.Log;
using DRAREREX.Intellect.PeopleCounter;
using DRAREREX.Utility;
using DRAREREX.Intellect.PeopleCounter.classes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Localization;
using System.Configuration;
using System.IO;
using System.Text;
using System.Runtime.Caching;
using Column = DRAREREX.Intellect.DataTypes.Column;

// ReSharper disable CheckNamespace
namespace DRAREREX.Reporting.PeopleCounterPlugin.Reports
{
    /// <summary>
    /// Serializable through a custom constructor and GetObjectData pair. Every parameter below must
    /// be written in GetObjectData and read back in the protected constructor under the same member
    /// name, or a saved report loses it.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = "PeopleCounter/FaceRecognizedReport", Guid = "3761E546-6E15-4167-AE5C-32A0AA1DD70F")]
    public class FaceRecognizedReport : ReportBaseWithTree
    {
        /// <summary>
        /// Equals the Name given in the ReportMetadata attribute above.
        /// </summary>
        public const string REPORT_NAME = "PeopleCounter/FaceRecognizedReport";
        /// <summary>
        /// These are the keys under which InitializeAdditionalViewData stores each option list. The
        /// attributes on the matching properties name the same keys, so a key changed in one place
        /// must be changed in the other as well.
        /// </summary>
        protected const string FIRSERVERS_VIEWDATA_KEY = "FirserverList";
        protected const string SIMTYPE_VIEWDATA_KEY = "SimTypes";
        protected const string GENDER_VIEWDATA_KEY = "GenderTypes";
        protected const string Emotion_VIEWDATA_KEY = "EmotionTypes";
        protected const string Glasses_VIEWDATA_KEY = "GlassesTypes";
        protected const string FacialHair_VIEWDATA_KEY = "FacialHairTypes";
        protected const string HairColor_VIEWDATA_KEY = "HairColorTypes";
        protected const string HairType_VIEWDATA_KEY = "HairTypeTypes";
        protected const string Headwear_VIEWDATA_KEY = "HeadwearTypes";
        protected const string Liveness_VIEWDATA_KEY = "LivenessTypes";
        protected const string Evasion_VIEWDATA_KEY = "EvasionTypes";
        protected const string COLUMNS_VIEWDATA_KEY = "ColumnsList";
        /// <summary>
        /// Key for the period types handed to the Period editor; unlike the others it is private
        /// and used only in this class.
        /// </summary>
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        /// <summary>
        /// Name of the embedded template, which GetTemplateContent resolves under the plugin
        /// namespace prefix. Both GetReportSource and generateReportPdf render this same template.
        /// </summary>
        protected const string TEMPLATE3 = "Templates.faceRecognizedReport3.rst";

        /// <summary>
        /// Passed to the form unchanged through view data for the Period editor.
        /// </summary>
        protected const DRAREREX.Intellect.DataTypes.DatePeriodType AVAILABLE_PERIOD_TYPES = DRAREREX.Intellect.DataTypes.DatePeriodType.Any;

        /// <summary>
        /// Set once by either constructor. It is read for the server list in the form and again in
        /// every paging method to turn server ids into names.
        /// </summary>
        private PeopleCounterStorage _storage;

        /// <summary>
        /// A selected entry that contains '|' is read as a server id taken before the first '|' and
        /// a camera id taken after the last one. The paging methods drop entries without '|', so a
        /// bare server node on its own fetches nothing.
        /// </summary>
        [Plugin.Templating.TreeViewAttribute(FIRSERVERS_VIEWDATA_KEY, IsRequired = true)]
        [LocalizedDisplayName("GridColumn", "Firservers")]
        public IEnumerable<string> Firservers { get; set; }

        /// <summary>
        /// Sent as sim_min in every protocol request. The form offers -1, 0 and 1, and the public
        /// constructor starts at -1.
        /// </summary>
        [Plugin.Templating.DropDownListViewAttribute(ViewDataKey = SIMTYPE_VIEWDATA_KEY, IsRequired = true)]
        [LocalizedDisplayName("PeopleCounter", "SimType")]
        public int SimType { get; set; }
        #region Columns

        /// <summary>
        /// The ids chosen here do two jobs. They decide whether GetReportData fetches images
        /// ("Photo", "ReferencePhoto"). They also name the exported columns, which the CSV and XLSX
        /// writers look up as properties of ProtocolWithFir by reflection.
        /// </summary>
        [LocalizedDisplayName("SelectColumns")]
        [Plugin.Templating.TreeView(COLUMNS_VIEWDATA_KEY, IsRequired = true, MaxCountSelectItem = 6, EnableDragAndDrop = true, RequiredMassage = "Messages,RequiredMassageColumn", MethodGetDataForSheduler = "GetColumns")]
        public IEnumerable<string> Columns { get; set; }
        /// <summary>
        /// Turns the saved column ids back into pre-selected tree items for the scheduler, using
        /// each id as text only. Columns must not be null here, because Select on null throws.
        /// </summary>
        public IEnumerable<SelectTreeItem2> GetColumns()
        {
            return Columns.Select(сolumn =>
                new SelectTreeItem2
                {
                    text = сolumn,
                    state = new Dictionary<string, bool>
                    {
                        {"selected", true}
                    }
                });
        }

        /// <summary>
        /// Filter applies this only when it is above zero, and then keeps rows whose temperature is
        /// at least this value. 0 means no temperature filter.
        /// </summary>
        [LocalizedDisplayName("PeopleCounter", "TemperatureMore")]
        [PropertyEditor(TemplateName = "DoubleParameter", TextAfterInputFiled = "Gr", ViewDataKey = "TemperatureMore")]
        public double Temperature { get; set; }
        #endregion

        #region PeopleCounterData

        /// <summary>
        /// A null or empty selection disables this filter in Filter. Selecting every value still
        /// filters by membership, but the summary text reads All.
        /// </summary>
        [LocalizedDisplayName("PeopleCounter", "gender")]
        [Plugin.Templating.DropDownListView(ViewDataKey = GENDER_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MethodGetDataForSheduler = "GetGenderType")]
        public IEnumerable<Gender> GenderType { get; set; }
        /// <summary>
        /// Returns the saved values as selected items whose Text is the enum member name; Value
        /// stays unset. The list must not be null. The same shape repeats for every attribute
        /// selection below.
        /// </summary>
        public IEnumerable<SelectListItem> GetGenderType()
        {
            return GenderType.Select(genderType =>
                new SelectListItem
                {
                    Text = genderType.ToString(),
                    Selected = true
                });
        }

        [LocalizedDisplayName("PeopleCounter", "emotion")]
        [Plugin.Templating.DropDownListView(ViewDataKey = Emotion_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MethodGetDataForSheduler = "GetEmotionType")]
        public IEnumerable<Emotion> EmotionType { get; set; }
        /// <summary>
        /// Same shape as GetGenderType, for the emotion selection.
        /// </summary>
        public IEnumerable<SelectListItem> GetEmotionType()
        {
            return EmotionType.Select(emotionType =>
                new SelectListItem
                {
                    Text = emotionType.ToString(),
                    Selected = true
                });
        }

        [LocalizedDisplayName("PeopleCounter", "glasses")]
        [Plugin.Templating.DropDownListView(ViewDataKey = Glasses_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MethodGetDataForSheduler = "GetGlassesType")]
        public IEnumerable<Glasses> GlassesType { get; set; }
        public IEnumerable<SelectListItem> GetGlassesType()
        {
            return GlassesType.Select(glassesType =>
                new SelectListItem
                {
                    Text = glassesType.ToString(),
                    Selected = true
                });
        }

        [Plugin.Templating.DropDownListView(ViewDataKey = FacialHair_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MethodGetDataForSheduler = "GetFacialHairType")]
        [LocalizedDisplayName("PeopleCounter", "facialHair")]
        public IEnumerable<FacialHair> FacialHairType { get; set; }
        public IEnumerable<SelectListItem> GetFacialHairType()
        {
            return FacialHairType.Select(facialHairType =>
                new SelectListItem
                {
                    Text = facialHairType.ToString(),
                    Selected = true
                });
        }

        [Plugin.Templating.DropDownListView(ViewDataKey = HairColor_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MethodGetDataForSheduler = "GetHairColorType")]
        [LocalizedDisplayName("PeopleCounter", "hairColor")]
        public IEnumerable<HairColor> HairColorType { get; set; }
        public IEnumerable<SelectListItem> GetHairColorType()
        {
            return HairColorType.Select(hairColorType =>
                new SelectListItem
                {
                    Text = hairColorType.ToString(),
                    Selected = true
                });
        }

        [Plugin.Templating.DropDownListView(ViewDataKey = HairType_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MethodGetDataForSheduler = "GetHairType")]
        [LocalizedDisplayName("PeopleCounter", "hairType")]
        public IEnumerable<HairType> HairType { get; set; }
        /// <summary>
        /// Same shape as GetGenderType, for the hair type selection.
        /// </summary>
        public IEnumerable<SelectListItem> GetHairType()
        {
            return HairType.Select(hairType =>
            new SelectListItem
            {
                Text = hairType.ToString(),
                Selected = true
            });
        }

        [LocalizedDisplayName("PeopleCounter", "headwear")]
        [Plugin.Templating.DropDownListView(ViewDataKey = Headwear_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MethodGetDataForSheduler = "GetHeadwearType")]
        public IEnumerable<DRAREREX.Intellect.PeopleCounter.classes.Headwear> HeadwearType { get; set; }
        public IEnumerable<SelectListItem> GetHeadwearType()
        {
            return HeadwearType.Select(headwearType =>
                new SelectListItem
                {
                    Text = headwearType.ToString(),
                    Selected = true
                });
        }

        [LocalizedDisplayName("PeopleCounter", "liveness")]
        [Plugin.Templating.DropDownListView(ViewDataKey = Liveness_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MethodGetDataForSheduler = "GetLivenessType")]
        public IEnumerable<DRAREREX.Intellect.PeopleCounter.classes.Liveness> LivenessType { get; set; }
        public IEnumerable<SelectListItem> GetLivenessType()
        {
            return LivenessType.Select(livenessType =>
                new SelectListItem
                {
                    Text = livenessType.ToString(),
                    Selected = true
                });
        }

        [Plugin.Templating.DropDownListViewAttribute(ViewDataKey = Evasion_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MethodGetDataForSheduler = "GetEvasionType")]
        [LocalizedDisplayName("PeopleCounter", "evasion")]
        public IEnumerable<DRAREREX.Intellect.PeopleCounter.classes.Evasion> EvasionType { get; set; }
        /// <summary>
        /// Same shape as GetGenderType, for the evasion selection.
        /// </summary>
        public IEnumerable<SelectListItem> GetEvasionType()
        {
            return EvasionType.Select(evasionType =>
                new SelectListItem
                {
                    Text = evasionType.ToString(),
                    Selected = true
                });
        }



        #endregion

        #region Filter Person list

        /// <summary>
        /// Overrides the base list with a lazily loaded tree of departments and persons that
        /// returns ids only. The attribute names the methods the form calls to load children, to
        /// search and to rebuild the tree for the scheduler.
        /// </summary>
        [Plugin.Templating.TreeView("DepartmentList", IsRequired = false, LoadOnDemand = true, UslovieVisible = "SimType|1,-1", LoadOnDemandMethod = "GetChildDepartmentOrPersons", SearchMethod = "FindPersons", HowReturnData = HowReturnDataEnum.OnlyId, WarningMassage = "Messages,WarningMessage", MethodGetDataForSheduler = "GetTree", TextKeySearchPlaceholder = "FindPersonPlaceholder", TextKeySearchNotFound = "PersonNotFound")]
        [LocalizedDisplayName("PersonsOrDepartments")]
        public override IEnumerable<string> PersonsOrDepartments { get; set; }

        #endregion

        #region Period

        /// <summary>
        /// Resolved against the generation date with GetFrom and GetTo. The same pair gives the
        /// request range and the dates printed in the PDF and XLSX headers.
        /// </summary>
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period")]
        public virtual DateTimePeriod Period { get; set; }

        #endregion

        /// <summary>
        /// HTML summary of active filters that is passed to the templates as Filters. Every Filter
        /// call appends to it, and only the deserialization constructor resets it.
        /// </summary>
        private string _textFilters = "";

        /// <summary>
        /// The user's own cache key: each page request makes a new report, so the key must
        /// outlive the instance, and users must not share one slot.
        /// </summary>
        private string _cacheKey
        {
            // Outside a request, or when there is no user, every caller shares the key that ends
            // in anonymous.
            get { return @"PeopleCounter.Data." + (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.User != null ? System.Web.HttpContext.Current.User.Identity.Name : "anonymous"); }
        }

        /// <summary>
        /// Storage is required and is checked with Guard before it is stored. The report is marked
        /// as multi-file, and the defaults are the current week and SimType -1.
        /// </summary>
        public FaceRecognizedReport(PeopleCounterStorage storage)
            : base(PluginType.PeopleCounter, "IE")
        {
            DRAREREX.Utility.Guard.ArgumentNotNull(storage, "storage");
            _storage = storage;
            IsMultiFilesReport = true;
            Period = new DateTimePeriod
            {
                CurrentPeriodType = DatePeriodType.CurrentWeek
            };
            SimType = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceRecognizedReport"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected FaceRecognizedReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // _textFilters is not serialized, so a restored report starts with an empty filter
            // summary.
            _textFilters = "";
            // The streaming context must carry an object array that holds exactly one
            // PeopleCounterStorage. Single throws when there is none or more than one, and a
            // context that is not an array leaves data null.
            var data = context.Context as object[];
            _storage = data.Single(x => x is PeopleCounterStorage) as PeopleCounterStorage;
            // Period is also read before the loop, so a stream that lacks it throws
            // SerializationException here.
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            IsMultiFilesReport = true;

            // Firservers and Period are assigned when the matching entry name comes up. The other
            // members are read by name inside the loop body, so each of them must be present in
            // the stream.
            foreach (SerializationEntry serializationEntry in info)
            {
                if (serializationEntry.Name == ReflectionUtility.GetMemberName(() => Firservers))
                {
                    Firservers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Firservers), typeof(IEnumerable<string>));
                }
                if (serializationEntry.Name == ReflectionUtility.GetMemberName(() => Period))
                {
                    Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));

                }
                SimType = (int)info.GetValue(ReflectionUtility.GetMemberName(() => SimType), typeof(int));
                Temperature = (double)info.GetValue(ReflectionUtility.GetMemberName(() => Temperature), typeof(double));

                // Enum selections travel as int arrays (see GetObjectData) and are cast back
                // member by member. For [0, 2] the list gets the enum values numbered 0 and 2, and
                // an empty array gives an empty list.
                var genderType = (int[])info.GetValue(ReflectionUtility.GetMemberName(() => GenderType), typeof(int[]));
                var gt = new List<Gender>();
                genderType.ForEach(f => gt.Add((Gender)f));
                GenderType = gt;

                var emotionType = (int[])info.GetValue(ReflectionUtility.GetMemberName(() => EmotionType), typeof(int[]));
                var emt = new List<Emotion>();
                emotionType.ForEach(f => emt.Add((Emotion)f));
                EmotionType = emt;

                var glassesType = (int[])info.GetValue(ReflectionUtility.GetMemberName(() => GlassesType), typeof(int[]));
                var glt = new List<Glasses>();
                glassesType.ForEach(f => glt.Add((Glasses)f));
                GlassesType = glt;

                var facialHairType = (int[])info.GetValue(ReflectionUtility.GetMemberName(() => FacialHairType), typeof(int[]));
                var fht = new List<FacialHair>();
                facialHairType.ForEach(f => fht.Add((FacialHair)f));
                FacialHairType = fht;

                var hairColorType = (int[])info.GetValue(ReflectionUtility.GetMemberName(() => HairColorType), typeof(int[]));
                var hct = new List<HairColor>();
                hairColorType.ForEach(f => hct.Add((HairColor)f));
                HairColorType = hct;

                var hairType = (int[])info.GetValue(ReflectionUtility.GetMemberName(() => HairType), typeof(int[]));
                var ht = new List<HairType>();
                hairType.ForEach(f => ht.Add((HairType)f));
                HairType = ht;

                var headwearType = (int[])info.GetValue(ReflectionUtility.GetMemberName(() => HeadwearType), typeof(int[]));
                var hwt = new List<Headwear>();
                headwearType.ForEach(f => hwt.Add((Headwear)f));
                HeadwearType = hwt;

                var livenessType = (int[])info.GetValue(ReflectionUtility.GetMemberName(() => LivenessType), typeof(int[]));
                var lt = new List<Liveness>();
                livenessType.ForEach(f => lt.Add((Liveness)f));
                LivenessType = lt;

                var evasionType = (int[])info.GetValue(ReflectionUtility.GetMemberName(() => EvasionType), typeof(int[]));
                var evt = new List<Evasion>();
                evasionType.ForEach(f => evt.Add((Evasion)f));
                EvasionType = evt;
                // Duplicate column ids are dropped so that each exported column appears only once.
                Columns = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Columns), typeof(IEnumerable<string>));
                if (Columns != null) {
                    Columns = Columns.Distinct().ToList();
                }
            }
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="si">The si.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Writes the base data first, then each parameter under the member name that the
            // constructor reads back.
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Firservers), Firservers);
            si.AddValue(ReflectionUtility.GetMemberName(() => SimType), SimType);
            si.AddValue(ReflectionUtility.GetMemberName(() => Columns), Columns);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);

            // Enums are written as int arrays, and a null selection becomes an empty array. After
            // a round trip it therefore comes back as an empty list, which Filter also treats as
            // no filter.
            if (GenderType != null)
            {
                var gt = Array.ConvertAll(GenderType.ToArray(), value => (int)value);
                si.AddValue(ReflectionUtility.GetMemberName(() => GenderType), gt);
            }
            else
            {
                si.AddValue(ReflectionUtility.GetMemberName(() => GenderType), new int[0]);
            }

            if (EmotionType != null)
            {
                var emt = Array.ConvertAll(EmotionType.ToArray(), value => (int)value);
                si.AddValue(ReflectionUtility.GetMemberName(() => EmotionType), emt);
            }
            else
            {
                si.AddValue(ReflectionUtility.GetMemberName(() => EmotionType), new int[0]);
            }

            if (GlassesType != null)
            {
                var glt = Array.ConvertAll(GlassesType.ToArray(), value => (int)value);
                si.AddValue(ReflectionUtility.GetMemberName(() => GlassesType), glt);
            }
            else
            {
                si.AddValue(ReflectionUtility.GetMemberName(() => GlassesType), new int[0]);
            }

            if (FacialHairType != null)
            {
                var fht = Array.ConvertAll(FacialHairType.ToArray(), value => (int)value);
                si.AddValue(ReflectionUtility.GetMemberName(() => FacialHairType), fht);
            }
            else
            {
                si.AddValue(ReflectionUtility.GetMemberName(() => FacialHairType), new int[0]);
            }

            if (HairColorType != null)
            {
                var hct = Array.ConvertAll(HairColorType.ToArray(), value => (int)value);
                si.AddValue(ReflectionUtility.GetMemberName(() => HairColorType), hct);
            }
            else
            {
                si.AddValue(ReflectionUtility.GetMemberName(() => HairColorType), new int[0]);
            }

            if (HairType != null)
            {
                var ht = Array.ConvertAll(HairType.ToArray(), value => (int)value);
                si.AddValue(ReflectionUtility.GetMemberName(() => HairType), ht);
            }
            else
            {
                si.AddValue(ReflectionUtility.GetMemberName(() => HairType), new int[0]);
            }

            if (HeadwearType != null)
            {
                var hwt = Array.ConvertAll(HeadwearType.ToArray(), value => (int)value);
                si.AddValue(ReflectionUtility.GetMemberName(() => HeadwearType), hwt);
            }
            else
            {
                si.AddValue(ReflectionUtility.GetMemberName(() => HeadwearType), new int[0]);

            }

            if (LivenessType != null)
            {
                var lt = Array.ConvertAll(LivenessType.ToArray(), value => (int)value);
                si.AddValue(ReflectionUtility.GetMemberName(() => LivenessType), lt);
            }
            else
            {
                si.AddValue(ReflectionUtility.GetMemberName(() => LivenessType), new int[0]);
            }

            if (EvasionType != null)
            {
                var evt = Array.ConvertAll(EvasionType.ToArray(), value => (int)value);
                si.AddValue(ReflectionUtility.GetMemberName(() => EvasionType), evt);
            }
            else
            {
                si.AddValue(ReflectionUtility.GetMemberName(() => EvasionType), new int[0]);
            }

            // Temperature is written last; the constructor reads it by name, so the order does not
            // matter.
            si.AddValue(ReflectionUtility.GetMemberName(() => Temperature), Temperature);
        }

        #region Implementation of IReport

        /// <summary>
        /// Builds every option list that the parameter form shows, each marked selected from the
        /// current property values. Each list is stored under the view-data key named in the
        /// attribute of its property.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // Server tree built from storage, carrying the current Firservers selection.
            var firserversView = new FirserverList(ReflectionUtility.GetMemberName(() => Firservers), _storage.GetFiservers(),
                Firservers);
            data.Add(FIRSERVERS_VIEWDATA_KEY, firserversView);
            // The three SimType choices are -1, 0 and 1, each with a localized label. The one
            // equal to SimType is selected, and its Value string is what the form posts back.
            var simtypeList = new List<SelectListItem>();
            simtypeList.Add(new SelectListItem()
            {
                Text = SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "SimType1"),
                Value = "-1",
                Selected = (SimType == -1)
            });
            simtypeList.Add(new SelectListItem()
            {
                Text = SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "SimType2"),
                Value = "0",
                Selected = (SimType == 0)
            });
            simtypeList.Add(new SelectListItem()
            {
                Text = SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "SimType3"),
                Value = "1",
                Selected = (SimType == 1)
            });
            data.Add(SIMTYPE_VIEWDATA_KEY, simtypeList);
            // The current threshold, stored under the key named by the Temperature editor
            // attribute.
            data.Add("TemperatureMore", Temperature);

            // Column tree from getColumns, with the current Columns preselected.
            data.Add(COLUMNS_VIEWDATA_KEY, getColumns());
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);

            //Gender
            List<SelectListItem> genderViewGender = Enum.GetValues(typeof(Gender)).Cast<Gender>().Select(v => new SelectListItem
            {
                Text = v.DisplayName("PeopleCounter"),
                Value = ((Int32)v).ToString(),
                Selected = ((GenderType != null) && (GenderType.Contains(v)))
            }).ToList();
            // Each enum list holds every member of its enum, with the numeric value as Value and
            // the localized display name as Text. A null selection leaves all items unselected.
            data.Add(GENDER_VIEWDATA_KEY, genderViewGender);

            //Emotion
            List<SelectListItem> emotionViewGender = Enum.GetValues(typeof(Emotion)).Cast<Emotion>().Select(v => new SelectListItem
            {
                Text = v.DisplayName("PeopleCounter"),
                Value = ((Int32)v).ToString(),
                Selected = ((EmotionType != null) && (EmotionType.Contains(v)))
            }).ToList();
            data.Add(Emotion_VIEWDATA_KEY, emotionViewGender);

            //Glasses
            List<SelectListItem> glassesViewGender = Enum.GetValues(typeof(Glasses)).Cast<Glasses>().Select(v => new SelectListItem
            {
                Text = v.DisplayName("PeopleCounter"),
                Value = ((Int32)v).ToString(),
                Selected = ((GlassesType != null) && (GlassesType.Contains(v)))
            }).ToList();
            data.Add(Glasses_VIEWDATA_KEY, glassesViewGender);

            //FacialHair
            List<SelectListItem> facialhairViewGender = Enum.GetValues(typeof(FacialHair)).Cast<FacialHair>().Select(v => new SelectListItem
            {
                Text = v.DisplayName("PeopleCounter"),
                Value = ((Int32)v).ToString(),
                Selected = ((FacialHairType != null) && (FacialHairType.Contains(v)))
            }).ToList();
            data.Add(FacialHair_VIEWDATA_KEY, facialhairViewGender);

            //HairColor
            List<SelectListItem> haircolorViewGender = Enum.GetValues(typeof(HairColor)).Cast<HairColor>().Select(v => new SelectListItem
            {
                Text = v.DisplayName("PeopleCounter"),
                Value = ((Int32)v).ToString(),
                Selected = ((HairColorType != null) && (HairColorType.Contains(v)))
            }).ToList();
            data.Add(HairColor_VIEWDATA_KEY, haircolorViewGender);

            //HairType
            List<SelectListItem> hairtypeViewGender = Enum.GetValues(typeof(HairType)).Cast<HairType>().Select(v => new SelectListItem
            {
                Text = v.DisplayName("PeopleCounter"),
                Value = ((Int32)v).ToString(),
                Selected = ((HairType != null) && (HairType.Contains(v)))
            }).ToList();
            // Same pattern for hair types.
            data.Add(HairType_VIEWDATA_KEY, hairtypeViewGender);

            //Headwear
            List<SelectListItem> headwearViewGender = Enum.GetValues(typeof(Headwear)).Cast<Headwear>().Select(v => new SelectListItem
            {
                Text = v.DisplayName("PeopleCounter"),
                Value = ((Int32)v).ToString(),
                Selected = ((HeadwearType != null) && (HeadwearType.Contains(v)))
            }).ToList();
            data.Add(Headwear_VIEWDATA_KEY, headwearViewGender);

            //Liveness
            List<SelectListItem> livenessViewGender = Enum.GetValues(typeof(Liveness)).Cast<Liveness>().Select(v => new SelectListItem
            {
                Text = v.DisplayName("PeopleCounter"),
                Value = ((Int32)v).ToString(),
                Selected = ((LivenessType != null) && (LivenessType.Contains(v)))
            }).ToList();
            data.Add(Liveness_VIEWDATA_KEY, livenessViewGender);

            //Evasion
            List<SelectListItem> EvasionViewGender = Enum.GetValues(typeof(Evasion)).Cast<Evasion>().Select(v => new SelectListItem
            {
                Text = v.DisplayName("PeopleCounter"),
                Value = ((Int32)v).ToString(),
                Selected = ((EvasionType != null) && (EvasionType.Contains(v)))
            }).ToList();
            // Evasion is the last attribute list; the form reads it under Evasion_VIEWDATA_KEY.
            data.Add(Evasion_VIEWDATA_KEY, EvasionViewGender);
        }
        /// <summary>
        /// Builds the column tree: twenty plain fields labelled from GridColumn strings, then
        /// twelve attribute fields labelled from PeopleCounter strings. An item is selected when
        /// Columns holds its id; with Columns null, no item is selected.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getColumns()
        {
            // Each id is later used as a property name by the CSV and XLSX writers, and as a
            // jqGrid column name.
            var fieldsStr = new List<string>() { "Photo", "ReferencePhoto", "timestamp", "FullName", "Name", "Surname", "Patronymic", "AutoNumber", "Auto", "CardNumber", "CardCode", "CardCreatedDate", "Camera", "LevelAccess", "Phone", "RootDepartmentNameAndDepartment", "DepartmentName", "CommentOfCard", "CardExpiryDate", "PinCode" };
            var columnsItems = fieldsStr.Select(d => new SelectTreeItem2()
            {
                id = d,
                text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", d),
                children = (object[])null,
                state = new Dictionary<string, bool>
                {
                    { "selected", Columns == null ? false : Columns.Contains(d) }
                }
            }).ToList();
            // Attribute fields get an id with a DisplayName suffix, except Temperature, SimLevel
            // and FirServerName, which keep their names. So Gender becomes GenderDisplayName while
            // Temperature stays Temperature. The selected check uses the same mapping.
            var fieldsEnum = new List<string>() { "Temperature","Gender", "Emotion", "Glasses", "FacialHair", "HairColor", "HairType", "Headwear", "Liveness", "Evasion" , "FirServerName", "SimLevel"};
            columnsItems.AddRange(fieldsEnum.Select(d => new SelectTreeItem2()
            {
                id = d != "Temperature" && d != "SimLevel" && d != "FirServerName" ? d + "DisplayName" : d,
                text = SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", d),
                children = (object[])null,
                state = new Dictionary<string, bool>
                {
                    { "selected", Columns == null ? false : Columns.Contains(d != "Temperature" && d != "SimLevel" && d != "FirServerName" ? d + "DisplayName" : d) }
                }
            }).ToList());
            return columnsItems;
        }

        /// <summary>
        /// Fetches one page of protocols from one server and turns each protocol into a
        /// ProtocolWithFir tagged with the server id, server name and page. The paging methods use
        /// these tags to resume from a row. When the request fails or the page starts past
        /// ProtocolsTotal, it returns null and sets isDataEmpty. Otherwise it returns the rows
        /// newest first, after Filter.
        /// </summary>
        public List<ProtocolWithFir> GetReportData(string firserverId, string firserverName, string[] cams, DateTime from, DateTime to, out string error, int rowsAmount, int page, out bool isDataEmpty)
        {
            var protocols = new List<ProtocolWithFir>();
            // Chosen person ids. An empty list means hits from any person count.
            var personIds = GetListSelectedPersons();
            var fr = GetFaceData(firserverId, cams, from, to, out error, page, rowsAmount);
            isDataEmpty = false;
            // Past-the-end check. With rowsAmount 100 and ProtocolsTotal 250, page 3 starts at row
            // 200 and is still used, while page 4 starts at 300 and ends paging for this server.
            if (fr == null || fr.Protocols == null || (page - 1) * rowsAmount >= fr.ProtocolsTotal)
            {
                isDataEmpty = true;
                return null;
            }

            var protocolWithHits = fr.Protocols.ToList();
            foreach (var prot in protocolWithHits)
            {
                // Times arrive in UTC and are converted to server-local time. This happens before
                // the copy, so duplicates are compared on local time.
                prot.timestamp = TimeZoneInfo.ConvertTimeFromUtc(prot.timestamp, TimeZoneInfo.Local);
                // Hits are narrowed to the chosen persons before the best one is picked. With a
                // person filter, the best hit is therefore the highest-similarity hit among those
                // persons.
                var hits = prot.Hits.OrderByDescending(o => o.sim).Where(h=> personIds.Count == 0 || personIds.Contains(h.person_id)).ToList();
                Hits bestHit = null;
                if (hits != null && hits.Count > 0)
                {
                    // MaxBy returns every hit that shares the top sim value, and First takes one
                    // of them.
                    bestHit = hits.MaxBy(h => h.sim).First();
                }
                if (bestHit != null)
                {
                    if (Columns != null && Columns.Contains("ReferencePhoto"))
                    {
                        // The reference image is fetched only when its column is chosen. Each
                        // fetch is a separate GET to the server by hit id.
                        prot.ReferencePhoto = GetFaceImage(firserverId, bestHit.id.ToString());
                    }
                    // Person details from the shared person list are copied onto the protocol when
                    // the hit's person is found. Otherwise the row keeps only protocol fields.
                    var tmpPersons = PersonsAndDepartments.GetInstance().AllPersons;
                    var person = tmpPersons.FirstOrDefault(s => s.Id == bestHit.person_id);
                    if (person != null)
                    {
                        person.CopyAll(prot);

                    }
                    // A row already taken with the same Id and timestamp is skipped, so only the
                    // first such protocol on this page is kept.
                    if (!protocols.Any(q => q.Id == prot.Id && q.timestamp == prot.timestamp))
                    {
                        var pr = new ProtocolWithFir();
                        prot.CopyAll(pr);
                        pr.FirServerPage = page.ToString();
                        pr.FirServerId = firserverId;
                        pr.FirServerName = firserverName;
                        // Similarity is shown as a truncated percentage. For example, sim 0.873
                        // gives 87.3, which is truncated to 87 and written as 87%.
                        pr.SimLevel = Math.Truncate(bestHit.sim * 100).ToString() + "%";
                        protocols.Add(pr);
                    }
                }
                else
                {

                    // Protocols with no matching hit are still kept, with SimLevel set to an
                    // underscore and no person data.
                    var prot1 = new ProtocolWithFir();
                    prot.CopyAll(prot1);
                    prot1.FirServerPage = page.ToString();
                    prot1.FirServerId = firserverId;
                    prot1.FirServerName = firserverName;
                    prot1.SimLevel = "_";
                    protocols.Add(prot1);
                }
            }
            if (protocols == null)
            {
                return null;
            }
            foreach (var p in protocols)
            {
                // Capture images are fetched after duplicates are removed, one request per kept
                // row, and only when the Photo column is chosen.
                if (Columns != null && Columns.Contains("Photo"))
                {
                    p.Photo = GetFaceImage(firserverId, p.id.ToString());
                }
            }
            // Sorted newest first before Filter. getNextPage and getPrevPage locate rowId within a
            // page that is re-fetched in this same order.
            protocols = protocols.OrderByDescending(t => t.timestamp).ToList();
            Log.Info("Clear records (without duplicates) with phote - {0}", protocols.Count);
            return Filter(protocols);

        }

        /// <summary>
        /// Narrows the rows by each non-empty attribute selection in turn and then by the
        /// temperature threshold. For each active filter it appends one labelled HTML fragment to
        /// _textFilters. A selection that holds every enum name is labelled with the All text
        /// instead of a list of names.
        /// </summary>
        private List<ProtocolWithFir> Filter(List<ProtocolWithFir> data)
        {
            var retList = data;
            // noFirst flips after every fragment, so a <br> follows the 1st, 3rd and 5th
            // fragments. With gender, emotion and glasses active, the breaks fall after gender and
            // after glasses.
            var noFirst = true;
            if (GenderType != null && GenderType.Count() != 0)
            {
                retList = retList.Where(q => GenderType.Contains(q.gender)).ToList();
                // The count equals the enum's name count only when every member is chosen; the
                // label then reads All rather than listing the display names.
                var textGender = Enum.GetNames(typeof(Gender)).Length == GenderType.Count()
                    ? T.Invoke("Shared", "All")
                    : string.Join(",", GenderType.Select(s => s.DisplayName("PeopleCounter")).ToList());
                _textFilters += "&nbsp;<b>" + T.Invoke("PeopleCounter", "gender") + ":</b>" + textGender;
                _textFilters += noFirst ? "<br>" : "";
                noFirst = !noFirst;
            }
            if (EmotionType != null && EmotionType.Count() != 0)
            {
                retList = retList.Where(q => EmotionType.Contains(q.emotion)).ToList();
                var textEmotion = Enum.GetNames(typeof(Emotion)).Length == EmotionType.Count()
                    ? T.Invoke("Shared", "All")
                    : string.Join(",", EmotionType.Select(s => s.DisplayName("PeopleCounter")).ToList());
                _textFilters += "&nbsp;<b>" + T.Invoke("PeopleCounter", "emotion") + ":</b>" + textEmotion;
                _textFilters += noFirst ? "<br>" : "";
                noFirst = !noFirst;
            }
            if (GlassesType != null && GlassesType.Count() != 0)
            {
                retList = retList.Where(q => GlassesType.Contains(q.glasses)).ToList();
                var textGlasses = Enum.GetNames(typeof(Glasses)).Length == GlassesType.Count()
                    ? T.Invoke("Shared", "All")
                    : string.Join(",", GlassesType.Select(s => s.DisplayName("PeopleCounter")).ToList());
                _textFilters += "&nbsp;<b>" + T.Invoke("PeopleCounter", "glasses") + ":</b>" + textGlasses;
                _textFilters += noFirst ? "<br>" : "";
                noFirst = !noFirst;
            }
            if (FacialHairType != null && FacialHairType.Count() != 0)
            {
                retList = retList.Where(q => FacialHairType.Contains(q.facialHair)).ToList();
                var textFacialHair = Enum.GetNames(typeof(FacialHair)).Length == FacialHairType.Count()
                    ? T.Invoke("Shared", "All")
                    : string.Join(",", FacialHairType.Select(s => s.DisplayName("PeopleCounter")).ToList());
                _textFilters += "&nbsp;<b>" + T.Invoke("PeopleCounter", "facialHair") + ":</b>" + textFacialHair;
               // Keeps the same alternating break as the blocks above.
               _textFilters += noFirst ? "<br>" : "";
                noFirst = !noFirst;
            }
            if (HairColorType != null && HairColorType.Count() != 0)
            {
                retList = retList.Where(q => HairColorType.Contains(q.hairColor)).ToList();
                var textHairColor = Enum.GetNames(typeof(HairColor)).Length == HairColorType.Count()
                    ? T.Invoke("Shared", "All")
                    : string.Join(",", HairColorType.Select(s => s.DisplayName("PeopleCounter")).ToList());
                _textFilters += "&nbsp;<b>" + T.Invoke("PeopleCounter", "hairColor") + ":</b>" + textHairColor;
                _textFilters += noFirst ? "<br>" : "";
                noFirst = !noFirst;
            }
            if (HairType != null && HairType.Count() != 0)
            {
                retList = retList.Where(q => HairType.Contains(q.hairType)).ToList();
                var textHairType = Enum.GetNames(typeof(HairType)).Length == HairType.Count()
                    ? T.Invoke("Shared", "All")
                    : string.Join(",", HairType.Select(s => s.DisplayName("PeopleCounter")).ToList());
                _textFilters += "&nbsp;<b>" + T.Invoke("PeopleCounter", "hairType") + ":</b>" + textHairType;
                _textFilters += noFirst ? "<br>" : "";
                noFirst = !noFirst;
            }
            if (HeadwearType != null && HeadwearType.Count() != 0)
            {
                retList = retList.Where(q => HeadwearType.Contains(q.headwear)).ToList();
                var textHeadwear = Enum.GetNames(typeof(Headwear)).Length == HeadwearType.Count()
                    ? T.Invoke("Shared", "All")
                    : string.Join(",", HeadwearType.Select(s => s.DisplayName("PeopleCounter")).ToList());
                _textFilters += "&nbsp;<b>" + T.Invoke("PeopleCounter", "headwear") + ":</b>" + textHeadwear;
                _textFilters += noFirst ? "<br>" : "";
                noFirst = !noFirst;
            }
            if (LivenessType != null && LivenessType.Count() != 0)
            {
                retList = retList.Where(q => LivenessType.Contains(q.liveness)).ToList();
                var textLiveness = Enum.GetNames(typeof(Liveness)).Length == LivenessType.Count()
                    ? T.Invoke("Shared", "All")
                    : string.Join(",", LivenessType.Select(s => s.DisplayName("PeopleCounter")).ToList());
                _textFilters += "&nbsp;<b>" + T.Invoke("PeopleCounter", "liveness") + ":</b>" + textLiveness;
                _textFilters += noFirst ? "<br>" : "";
                noFirst = !noFirst;
            }
            if (EvasionType != null && EvasionType.Count() != 0)
            {
                retList = retList.Where(q => EvasionType.Contains(q.evasion)).ToList();
                var textEvasion = Enum.GetNames(typeof(Evasion)).Length == EvasionType.Count()
                    ? T.Invoke("Shared", "All")
                    : string.Join(",", EvasionType.Select(s => s.DisplayName("PeopleCounter")).ToList());
                _textFilters += "&nbsp;<b>" + T.Invoke("PeopleCounter", "evasion") + ":</b>" + textEvasion;
                _textFilters += noFirst ? "<br>" : "";
                noFirst = !noFirst;
            }
            // A value of zero or below disables the threshold. The temperature fragment adds no
            // <br> and does not flip noFirst.
            if (Temperature > 0)
            {
                retList = retList.Where(q => q.temperature >= Temperature).ToList();
                _textFilters += string.Format("<b>{0}:{1:0.0}°С</b>", T.Invoke("PeopleCounter", "Temperature"), Temperature);
            }
            Log.Info("Amount of records after filtration - {0}", retList.Count);
            return retList;
        }

        /// <summary>
        /// Posts one page request to the GetProtocols endpoint under the GenderAnalyticsUrl setting
        /// and deserializes the JSON reply. On a transport error, error carries the message and the
        /// body is still parsed. Any exception, such as one from an unparsable body, is logged and
        /// yields null, with the exception message in error.
        /// </summary>
        private FaceRecognizedResult GetFaceData(string firserverId, string[] camerasId, DateTime dateFrom, DateTime dateTo, out string error, int page = 1, int rowsAmount = 100)
        {
            try
            {
                var client = new RestClient(ConfigurationManager.AppSettings["GenderAnalyticsUrl"]);
                // Dates are sent in UTC as yyyy-MM-ddTHH:mm:ss.fff, which matches the UTC
                // timestamps that GetReportData converts back to local time. The age, gender and
                // refresh fields are fixed values.
                var faceRecognizedRequest = new FaceRecognizedRequest
                {
                    server_id = firserverId,
                    minAge = 0,
                    maxAge = 123,
                    genders = new[] { 0, 1, 2 },
                    dateTimeFrom = dateFrom.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                    dateTimeTo = dateTo.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                    cameraIds = camerasId,
                    onlineRefresh = 1,
                    sim_min = SimType,
                    page = page,
                    pageSize = rowsAmount
                };

                var request = new RestRequest("/GetProtocols", Method.POST);
                request.AddHeader("Accept", "application/json");
                request.AddHeader("Content-type", "application/json");
                request.RequestFormat = DataFormat.Json;
                request.AddJsonBody(faceRecognizedRequest);
                Log.Info("GetFaceData request json: {0}", JsonConvert.SerializeObject(faceRecognizedRequest));
                var response = client.Execute(request);
                // Error is empty whenever RestSharp recorded no transport exception, which
                // includes responses with a non-success status code.
                error = response.ErrorException != null ? response.ErrorException.Message : "";
                var faceResult = JsonConvert.DeserializeObject<FaceRecognizedResult>(response.Content);
                Log.Info("Got responce: {0}", response.Content);
                Log.Info("Deserialize success");
                return faceResult;
            }
            catch (Exception exception)
            {
                Log.Error("GetFaceData - ended with exception: {0}\n{1}\n", exception.Message + "\n" + exception.InnerException, exception.StackTrace);
                error = exception.Message;
                return null;
            }
        }

        /// <summary>
        /// Downloads one image by server and id from the GetImage endpoint and returns it
        /// compressed and base64-encoded by ImageHelper. A 404 or a null body gives null, which the
        /// grid formatter renders as an empty cell.
        /// </summary>
        private string GetFaceImage(string firserverId, string imageId)
        {
            var client = new RestClient(ConfigurationManager.AppSettings["GenderAnalyticsUrl"]);
            var request = new RestRequest(string.Format("/GetImage/{0}/{1}", firserverId, imageId), Method.GET);
            var response = client.Execute(request);
            if (response.StatusCode != HttpStatusCode.NotFound && response.RawBytes != null)
            {
                var imageInBase64 = ImageHelper.CompressImageAndConvertToBase64(response.RawBytes, 100, 100, 10);
                response.RawBytes = null;
                return imageInBase64;
            }
            return null;
        }

        /// <summary>
        /// Collects the first batch of up to rowsAmount rows across servers. Servers are visited in
        /// id order, and each is paged from page 1 until a page comes back empty or enough rows are
        /// gathered. isLastPage becomes true only when the last server was read to its end.
        /// </summary>
        private List<ProtocolWithFir> getFirstPage(DateTime from, DateTime to, out string error, out bool isLastPage, int rowsAmount = 1000)
        {
            isLastPage = false;
            // Groups the selected entries by server. For example, s1|c1, s2|c3 and s1|c2 give s1
            // with cameras c1 and c2 and s2 with c3, while an entry without '|' is dropped.
            var groups = Firservers.Where(a => a.Contains('|'))
             .Select(a => {
                 var s = a.Split('|').First();
                 return new { server = s, camera = a.Split('|').Last() };
             })
             .GroupBy(a => a.server)
             .Select(a => new { server = a.Key, cams = a.Select(__ => __.camera).ToArray() })
             .OrderBy(g => g.server).ToList();
            var firservers = _storage.GetFiservers();

            List<ProtocolWithFir> protocolWithFir = new List<ProtocolWithFir>();
            error = "";
            for (var i = 0; i < groups.Count; i++)
            {
                // Stops before the next server once the batch is full, leaving later servers to
                // getNextPage.
                if (protocolWithFir.Count >= rowsAmount)
                {
                    break;
                }

                var serverSelected = firservers.FirstOrDefault(s => s.Id == groups[i].server);
                var firserverName = "";
                if (serverSelected != null)
                {
                    firserverName = serverSelected.Name;
                }

                var firPage = 1;
                var isDataEmpty = false;
                // Pages of one server are appended whole, so the batch can go over rowsAmount
                // before the trim at the end.
                while (!isDataEmpty && protocolWithFir.Count < rowsAmount)
                {
                    var data = GetReportData(groups[i].server, firserverName, groups[i].cams, from, to, out error, rowsAmount, firPage, out isDataEmpty);
                    if (data != null)
                    {
                        protocolWithFir.AddRange(data);
                    }
                    firPage++;
                }
                // Only the last server decides isLastPage: it is true when that server's final
                // request returned no data.
                if (i == groups.Count - 1) 
                {
                    if (isDataEmpty && protocolWithFir.Count <= rowsAmount) 
                    {
                        isLastPage = true;
                    }
                }
            }

            // Sorted by server id, then newest first, and cut to rowsAmount. The last kept row's
            // server, page and id are what LoadNewPageInCache uses to resume.
            return protocolWithFir.OrderBy(e => e.FirServerId).ThenByDescending(e => e.timestamp).Take(rowsAmount).ToList();
        }

        /// <summary>
        /// Continues after a known row. It reloads the page holding that row and keeps the rows
        /// that follow rowId. It then pages on from firPage + 1 on the same server, and from page 1
        /// on later servers, until the batch is full.
        /// </summary>
        private List<ProtocolWithFir> getNextPage(DateTime from, DateTime to, out string error, int firPage, string lastFirId, Guid rowId, out bool isLastPage, int rowsAmount = 1000)
        {
            isLastPage = false;
            var groups = Firservers.Where(a => a.Contains('|'))
            .Select(a => {
                var s = a.Split('|').First();
                return new { server = s, camera = a.Split('|').Last() };
            })
            .GroupBy(a => a.server)
            .Select(a => new { server = a.Key, cams = a.Select(__ => __.camera).ToArray() })
            .OrderBy(g => g.server).ToList();
            var firservers = _storage.GetFiservers();
            
            List<ProtocolWithFir> protocolWithFir = new List<ProtocolWithFir>();
            error = "";

            var i = 0;
            // If the resume server is no longer in the selection, paging starts again at the first
            // server.
            if (groups.Any(s => s.server == lastFirId)) {
                i = groups.FindIndex(s => s.server == lastFirId);

                var serverSelectedNext = firservers.FirstOrDefault(s => s.Id == groups[i].server);
                var firserverNameNext = "";
                if (serverSelectedNext != null)
                {
                    firserverNameNext = serverSelectedNext.Name;
                }

                var dataNext = GetReportData(groups[i].server, firserverNameNext, groups[i].cams, from, to, out error, rowsAmount, firPage, out bool isDataEmpty);

                if (dataNext != null)
                {
                    // FindIndex gives -1 when rowId is not on the reloaded page, and Skip(0) then
                    // keeps the whole page.
                    var index = dataNext.FindIndex(e => e.id == rowId);
                    protocolWithFir.AddRange(dataNext.Skip(index + 1));
                }
            }
            else
            {
                i = 0;
            }

            // The resume page was already read above, so the loop starts one page later. After
            // each server the page counter goes back to 1.
            int FirServerPage = firPage + 1;
            for (; i < groups.Count; i++)
            {
                if (protocolWithFir.Count >= rowsAmount)
                {
                    break;
                }

                var serverSelected = firservers.FirstOrDefault(s => s.Id == groups[i].server);
                var firserverName = "";
                if (serverSelected != null)
                {
                    firserverName = serverSelected.Name;
                }

                var isDataEmpty = false;
                while (!isDataEmpty && protocolWithFir.Count < rowsAmount)
                {
                    var data = GetReportData(groups[i].server, firserverName, groups[i].cams, from, to, out error, rowsAmount, FirServerPage, out isDataEmpty);
                    if (data != null)
                    {
                        protocolWithFir.AddRange(data);
                    }
                    FirServerPage++;
                }
                FirServerPage = 1;
                if (i == groups.Count - 1)
                {
                    // As in getFirstPage, only an empty final request on the last server marks the
                    // batch as the last.
                    if (isDataEmpty && protocolWithFir.Count <= rowsAmount)
                    {
                        isLastPage = true;
                    }
                }
            }

            // Same ordering and trim as getFirstPage, so each batch ends on a row that the next
            // call can resume from.
            return protocolWithFir.OrderBy(e => e.FirServerId).ThenByDescending(e => e.timestamp).Take(rowsAmount).ToList();
        }

        /// <summary>
        /// Returns ProtocolsTotal from a one-page request of 100 rows, or 0 when the request fails.
        /// getPrevPage uses it to find a server's last page.
        /// </summary>
        private int getRowsCountInFaceData(string firserverId, string[] camerasId, DateTime dateFrom, DateTime dateTo, out string error)
        {
            var faceResult = GetFaceData(firserverId, camerasId, dateFrom, dateTo, out error, 1, 100);
            if (faceResult == null)
            {
                return 0;
            }
            else
            {
                return faceResult.ProtocolsTotal;
            }
            
        }

        /// <summary>
        /// Walks backwards from a known row. It keeps the rows before rowId on that row's page,
        /// then reads earlier pages of the same server, then earlier servers from their last page
        /// down. It stops once rowsAmount rows are gathered or the first server has been read. It
        /// has no last-page output, and for prev GetReportData leaves isLastPage false.
        /// </summary>
        private List<ProtocolWithFir> getPrevPage(DateTime from, DateTime to, out string error, int firPage, string firstFirId, Guid rowId, int rowsAmount = 1000)
        {
            var groups = Firservers.Where(a => a.Contains('|'))
             .Select(a => {
                 var s = a.Split('|').First();
                 return new { server = s, camera = a.Split('|').Last() };
             })
             .GroupBy(a => a.server)
             .Select(a => new { server = a.Key, cams = a.Select(__ => __.camera).ToArray() })
             .OrderBy(g => g.server).ToList();
            var firservers = _storage.GetFiservers();

            List<ProtocolWithFir> protocolWithFir = new List<ProtocolWithFir>();
            error = "";

            var i = 0;
            if (groups.Any(s => s.server == firstFirId)) {
                i = groups.FindIndex(s => s.server == firstFirId);
                var serverSelectedNext = firservers.FirstOrDefault(s => s.Id == groups[i].server);
                var firserverNameNext = "";
                if (serverSelectedNext != null)
                {
                    firserverNameNext = serverSelectedNext.Name;
                }

                var dataNext = GetReportData(groups[i].server, firserverNameNext, groups[i].cams, from, to, out error, rowsAmount, firPage, out bool isDataEmpty);

                if (dataNext != null)
                {
                    var index = dataNext.FindIndex(e => e.id == rowId);
                    // Take(index) keeps the rows above rowId on this page. When rowId is missing,
                    // index is -1 and Take returns nothing.
                    protocolWithFir.AddRange(dataNext.Take(index));
                }
            }
            else
            {
                i = 0;
            }

            
            // Page before the resume page. When this reaches 0, the walk moves to the previous
            // server and starts at its last page.
            int FirServerPage = firPage - 1;
            if (FirServerPage <= 0)
            {
                --i;
                // With no earlier server, only the rows found on the resume page are returned.
                if (i < 0)
                {
                    return protocolWithFir;
                }

                var rowsCount = getRowsCountInFaceData(groups[i].server, groups[i].cams, from, to, out error);
                // Last page from the total count. With 2500 rows and rowsAmount 1000, the
                // remainder 500 gives page 3; with 2000 rows it is page 2.
                if (rowsCount % rowsAmount > 0)
                    FirServerPage = rowsCount / rowsAmount + 1;
                else
                    FirServerPage = rowsCount / rowsAmount;
            }
            for (; i >= 0; )
            {
                if (protocolWithFir.Count >= rowsAmount)
                {
                    break;
                }

                var serverSelected = firservers.FirstOrDefault(s => s.Id == groups[i].server);
                var firserverName = "";
                if (serverSelected != null)
                {
                    firserverName = serverSelected.Name;
                }

                // Pages are read from high to low page numbers, and each page's rows are appended
                // in the order GetReportData returns them.
                for (var isDataEmpty = false; FirServerPage >= 1 && !isDataEmpty && protocolWithFir.Count < rowsAmount; FirServerPage--)
                {
                    var data = GetReportData(groups[i].server, firserverName, groups[i].cams, from, to, out error, rowsAmount, FirServerPage, out isDataEmpty);
                    if (data != null)
                    {
                        protocolWithFir.AddRange(data);
                    }
                }

                --i;
                if (i < 0)
                {
                    break;
                }

                // Last page of the next earlier server, computed the same way as above.
                var rows = getRowsCountInFaceData(groups[i].server, groups[i].cams, from, to, out error);
                if (rows % rowsAmount > 0)
                    FirServerPage = rows / rowsAmount + 1;
                else
                    FirServerPage = rows / rowsAmount;
            }
            
            // Keeps the last rowsAmount rows after sorting. For example, with 1500 rows and
            // rowsAmount 1000, the first 500 are skipped.
            var skipCount = protocolWithFir.Count() - rowsAmount > 0 ? protocolWithFir.Count() - rowsAmount : 0;
            return protocolWithFir.OrderBy(e => e.FirServerId).ThenByDescending(e => e.timestamp).Skip(skipCount).ToList();
        }

        /// <summary>
        /// Entry point for paging. When button is prev or next, paging resumes from firServerId,
        /// firPage and rowId. Any other value, null included, loads the first batch and ignores
        /// those three arguments.
        /// </summary>
        public List<ProtocolWithFir> GetReportData(DateTime from, DateTime to, out string error, int firPage, string firServerId, Guid rowId, out bool isLastPage, int rowsAmount = 1000, string button = null)
        {
            var protocolWithFir = new List<ProtocolWithFir>();
            error = "";
            isLastPage = false;
            switch (button)
            {
                case "prev":
                    protocolWithFir = getPrevPage(from, to, out error, firPage, firServerId, rowId, rowsAmount);
                    break;
                case "next":
                    protocolWithFir = getNextPage(from, to, out error, firPage, firServerId, rowId, out isLastPage, rowsAmount);
                    break;
                default:
                    protocolWithFir = getFirstPage(from, to, out error, out isLastPage, rowsAmount);
                    break;
            }
            return protocolWithFir;
        }

        /// <summary>
        /// Renders the template for the given generation date, but with an empty data list, so
        /// NoData is set and its text is Resources.NoData. Export uses generateReportPdf, which
        /// renders the same template with fetched rows.
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            var error = "";
            var data = new List<ProtocolWithFir>();

            var columnsPage = new List<Column>();
            if (Columns != null) {
                // Removes duplicate column ids and builds one layout column per id. ColumnsWidth
                // in the template arguments is the sum of their widths.
                Columns = Columns.Distinct().ToList();
                foreach (var n in Columns)
                {
                    columnsPage.Add(_getColumn(n));
                }
            }

            if (String.IsNullOrEmpty(error))
            {
                error = Resources.NoData;
            }

            var args = new Dictionary<string, object>
            {
                {"MainData", new {DataSource = data, DataCount = data.Count}},
                {"Columns", new {Columns = columnsPage, ColumnsWidth = columnsPage.Sum(s => s.Width)}},
                {"NoData", new {NoData = (data.Count() == 0), Text = error}},
                {"VersionData", new {Version = GetProductVersion()}},
                {"Parameters", new TemplateParameters()
                {
                    StartDate = Period.GetFrom(generateDate),
                    EndDate = Period.GetTo(generateDate),
                    Title = DisplayName,
                }},
                {"Filters", new {Filters = _textFilters}}
            };

            Log.Info("Report - FaceRecognized. Start generating document by PerpetuumSoft");
            using (var renderer = new ReportDocumentRenderer())
            {
                var report = renderer.RenderDocument(GetTemplateContent(TEMPLATE3), args);

                // The document name is DisplayName with each slash turned into a dash.
                report.Document.Name = DisplayName.Replace('/', '-');

                if (data != null)
                {
                    data.Clear();
                }
                data = null;

                return report;
            }
        }
        /// <summary>
        /// Reads an embedded resource whose name is the plugin namespace prefix followed by the
        /// key, for example the Templates path in TEMPLATE3. A missing resource gives a null
        /// stream, and the StreamReader constructor then throws.
        /// </summary>
        public static string GetTemplateContent(string templateKey)
        {
            Log.Info("Template for report - {0}", templateKey);
            var pathTemplate = "DRAREREX.Reporting.PeopleCounterPlugin." + templateKey;

            var assem = System.Reflection.Assembly.GetExecutingAssembly();
            var templateStream = assem.GetManifestResourceStream(pathTemplate);
            return new StreamReader(templateStream).ReadToEnd();
        }

        /// <summary>
        /// The output formats offered for this report.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[] { ReportFormat.Pdf, ReportFormat.Xlsx, ReportFormat.Csv };
        }

        /// <summary>
        /// Writes one file per batch of rowsAmount rows, each named by its row range, and returns
        /// their paths. For each page number above 0, LoadNewPageInCache must run before Export,
        /// because Export reads that batch from the cache.
        /// </summary>
        public override IEnumerable<string> GenerateMultipleFiles(IReportFormat reportFormat, DateTime generateDate, string filePathPrefix)
        {
            var pageNumber = 0;

            int rowsAmount;
            // Uses the FaceRecognizedMaxRows setting, or 1000 when that setting is missing or not
            // an integer.
            if (!int.TryParse(ConfigurationManager.AppSettings["FaceRecognizedMaxRows"], out rowsAmount))
            {
                rowsAmount = 1000;
            }

            var fileList = new List<string>();

            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);

            // The loop runs while the loaded batch is not the last one. The final batch, loaded by
            // the call that returned false, is written after the loop.
            while (LoadNewPageInCache(pageNumber,rowsAmount, from, to))
            {
                // The name shows the nominal range, not the real row count. For pageNumber 2 and
                // rowsAmount 1000 it is _2001-3000 plus the extension.
                var filePath = filePathPrefix + "_" + (pageNumber * rowsAmount + 1).ToString() + "-" + ((pageNumber + 1) * rowsAmount).ToString() + "." + reportFormat.Extension;
                using (var file = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    // For page 0, Export clears the cache and fetches the first batch again,
                    // replacing what LoadNewPageInCache stored.
                    using (var stream = Export(from, to, reportFormat.Name, pageNumber,  rowsAmount))
                    {
                        // Export leaves the stream positioned at its end, so it is rewound before
                        // copying.
                        stream.Position = 0;
                        stream.CopyTo(file);
                    }
                }
                fileList.Add(filePath);
                pageNumber++;
            }
            // The last file. When the first batch is already the last one, this is page 0, which
            // Export fetches again from the start.
            var filePathLast = filePathPrefix + "_" + (pageNumber * rowsAmount + 1).ToString() + "-" + ((pageNumber + 1) * rowsAmount).ToString() + "." + reportFormat.Extension;
            using (var file = new FileStream(filePathLast, FileMode.Create, FileAccess.ReadWrite))
            {
                using (var stream = Export(from, to, reportFormat.Name, pageNumber, rowsAmount))
                {
                    stream.Position = 0;
                    stream.CopyTo(file);
                }
            }
            fileList.Add(filePathLast);

            return fileList;
        }

        /// <summary>
        /// Layout width and format for each column id. Ids not listed get width 350 and no format.
        /// For Photo, FullName and timestamp, the total width is 350 + 450 + 350 = 1150.
        /// </summary>
        private Column _getColumn(string name)
        {
            switch (name)
            {
                case "FullName":
                    return new Column { Name = name, Width = 450, Format = null };
                case "Name":
                    return new Column { Name = name, Width = 350, Format = null };
                case "Surname":
                    return new Column { Name = name, Width = 350, Format = null };
                case "Patronymic":
                    return new Column { Name = name, Width = 350, Format = null };
                case "CardCreatedDate":
                    return new Column { Name = name, Width = 350, Format = null };
                case "CardExpiryDate":
                    return new Column { Name = name, Width = 350, Format = null };
                case "timestamp":
                    // Timestamps use the short date and time format, Temperature prints one
                    // decimal, and both image columns use the Photo format.
                    return new Column { Name = name, Width = 350, Format = Plugin.Code.DateTimeFormat.DateShortAndTimeShort };
                case "Temperature":
                    return new Column { Name = name, Width = 350, Format = "0.0" };
                case "Photo":
                    return new Column { Name = name, Width = 350, Format = "Photo" };
                case "ReferencePhoto":
                    return new Column { Name = name, Width = 350, Format = "Photo" };
                case "AllCharacteristics":
                    return new Column { Name = name, Width = 1100, Format = null };
                default:
                    return new Column { Name = name, Width = 350, Format = null };
            }
        }

        /// <summary>
        /// Builds a JavaScript array of jqGrid column models. It is not strict JSON, because
        /// formatters are written inline as functions. Columns must hold at least one id, since the
        /// final entry is written separately, without a trailing comma, from index Count - 1.
        /// </summary>
        public string GetJqGridColumnModelJson()
        {
            string res = "[";
            string[] columns = Columns.ToArray();
            for (int i = 0; i < Columns.Count() - 1; i++)
            {
                res += "{ name: \"" + columns[i] + "\", index: \"" + columns[i] + "\", hidden: false, width: 150, align:'center'";
                if (columns[i] == "timestamp")
                {
                    // Timestamps are formatted in the browser with moment, using the server's
                    // short date-time pattern as converted by DateFormatHelper.
                    res += ", formatter : function(cell) { return moment(cell).format('" + DRAREREX.Reporting.Plugin.Helpers.DateFormatHelper.ReplaceDateFormat(Plugin.Code.DateTimeFormat.DateShortAndTimeShort) + "'); }";
                }
                else if (columns[i] == "ReferencePhoto" || columns[i] == "Photo")
                {
                    // Image cells hold base64 text and are shown as a JPEG data URI; empty or null
                    // cells stay blank.
                    res += ", formatter : function(cell) {if(cell == null || cell.length === 0) return \"\"; else return \"<img src='\"+ 'data:image/jpg;base64,' + cell +\"'/>\";}";
                }
                res += "},";
            }

            res += "{ name: \"" + columns[Columns.Count() - 1] + "\", index: \"" + columns[Columns.Count() - 1] + "\", hidden: false, width: 150, align:'center'";
            if (columns[Columns.Count() - 1] == "ReferencePhoto" || columns[Columns.Count() - 1] == "Photo")
            {
                res += ", formatter : function(cell) {if(cell == null || cell.length === 0) return \"\"; else return \"<img src='\"+ 'data:image/jpg;base64,' + cell +\"'/>\";}";
            }
            res += "}";
            res += "]";
            return res;
        }
        /// <summary>
        /// All instances share MemoryCache.Default, and entries expire after 60 minutes. Each
        /// user has a key of their own, so exports of different users do not share one slot.
        /// </summary>
        protected void addCache(string key, object data)
        {
            // The expiry is absolute: an entry written now is gone 60 minutes later even if it is
            // read in between. Set replaces any batch already stored under the key.
            MemoryCache cc = MemoryCache.Default;
            cc.Get(key);
            cc.Set(key, data, new DateTimeOffset(DateTime.Now.AddMinutes(60.0)));
        }
        protected T getCache<T>(string key)
        {
            // Missing or expired keys give default(T), which is null for the list type used here.
            // A stored value of another type makes the cast throw InvalidCastException.
            MemoryCache cc = MemoryCache.Default;
            var data = cc.Get(key);
            if (data == null)
            {
                return default(T);
            }
            return (T)data;
        }
        protected void deleteCache(string id)
        {
            MemoryCache cc = MemoryCache.Default;
            // Removal is skipped when the key is absent, so clearing an empty slot does nothing.
            if (cc.Contains(id))
            {
                cc.Remove(id);
            }
        }
        public void ClearCache()
        {
            // Drops only the current user's cached batch.
            deleteCache(_cacheKey);
        }

        /// <summary>
        /// Loads the page after the one in the cache into the user's cache key. The resume point is
        /// the last cached row's server, server page and id, so page &gt; 0 needs a non-empty
        /// cached list. Returns false when the loaded page is the last.
        /// </summary>
        public bool LoadNewPageInCache(int page, int pageSize, DateTime from, DateTime to)
        {
            // The last row of this batch supplies the resume point read below.
            var data = getCache<List<ProtocolWithFir>>(_cacheKey);
            string error;
            var button = "next";
            var lastFirId = "";
            var firPage = 1;
            var rowId = Guid.Empty;
            if (page == 0)
            {
                // Page 0 starts from the first server and page and does not use the cache.
                button = "";
            }
            else
            {
                lastFirId = data[data.Count - 1].FirServerId;
                // FirServerPage is stored as a string by GetReportData, so it is parsed back. The
                // next request then reloads that server page and skips past rowId.
                firPage = Int32.Parse(data[data.Count - 1].FirServerPage);
                rowId = data[data.Count - 1].id;
            }
            var dataNext = GetReportData(from, to, out error, firPage, lastFirId, rowId, out bool isLastPage, pageSize, button);
            // The new batch replaces the old one, so the next call resumes after this batch's last
            // row.
            addCache(_cacheKey, dataNext);
            if (isLastPage)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the batch for page as a PDF, Excel or CSV stream, chosen by format name. Any
        /// other name gives an empty stream.
        /// </summary>
        public MemoryStream Export(DateTime from, DateTime to, string reportFormat, int page = 0, int pageSize = 1000)
        {
            var button = "next";
            List<ProtocolWithFir> data;
            var dataIsEmpty = false;
            string error = ""; 
            Guid rowId;
            if (page == 0)
            {
                // Page 0 resets the user's cache and fetches the first batch itself, so it does
                // not depend on an earlier LoadNewPageInCache call.
                ClearCache();
                button = "";
                rowId = Guid.Empty;
                data = GetReportData(from, to, out error, 1, "" ,rowId, out dataIsEmpty, pageSize, button);
                addCache(_cacheKey, data);
            }
            else
            {
                // Later pages use whatever batch the cache holds for this user, so the cache must
                // have been filled first.
                data = getCache<List<ProtocolWithFir>>(_cacheKey);
            }

            var stream = new MemoryStream();
            if (reportFormat == "Pdf")
            {
                // The current time is passed as the generation date, so the header's date range is
                // Period resolved at export time.
                generateReportPdf(stream, reportFormat, data.ToList(), DateTime.Now, error);
            }
            else if (reportFormat == "Excel")
            {
                generateReportXlsxTable(stream, data, DateTime.Now);
            }
            else if (reportFormat == "Csv")
            {
                generateCsv(stream, data);
            }
            return stream;
        }

        /// <summary>
        /// Builds the same template arguments as GetReportSource, but with the given rows and
        /// error, then exports the rendered document into stream by format name.
        /// </summary>
        internal void generateReportPdf(Stream stream, string reportFormat, List<ProtocolWithFir> data, DateTime generateDate, string error = "")
        {
            var columnsPage = new List<Column>();
            if (Columns != null) {
                Columns = Columns.Distinct().ToList();
                foreach (var n in Columns)
                {
                    columnsPage.Add(_getColumn(n));
                }
            }
            

            // An empty error is replaced by the no-data text, which is shown when there are no
            // rows.
            if (String.IsNullOrEmpty(error))
            {
                error = Resources.NoData;
            }

            var args = new Dictionary<string, object>
            {
                {"MainData", new {DataSource = data, DataCount = data.Count}},
                {"Columns", new {Columns = columnsPage, ColumnsWidth = columnsPage.Sum(s => s.Width)}},
                {"NoData", new {NoData = (data.Count() == 0), Text = error}},
                {"VersionData", new {Version = GetProductVersion()}},
                {"Parameters", new TemplateParameters()
                {
                    StartDate = Period.GetFrom(generateDate),
                    EndDate = Period.GetTo(generateDate),
                    Title = DisplayName,
                }},
                {"Filters", new {Filters = _textFilters}}
            };

            Log.Info("Report - FaceRecognized. Start generating document by PerpetuumSoft");
            IReportSource report;
            using (var renderer = new ReportDocumentRenderer())
            {
                report = renderer.RenderDocument(GetTemplateContent(TEMPLATE3), args);

                report.Document.Name = DisplayName.Replace('/', '-');
            }
            var renderer2 = new ReportExporter();
            // The exporter writes into the caller's stream and does not rewind it.
            renderer2.Export(report.Document, stream, reportFormat);
        }
        /// <summary>
        /// Writes a semicolon-separated table: a header of localized column names, then one line
        /// per row with each value read from the property named by the column id. Image columns are
        /// written as GetImage URLs rather than image data.
        /// </summary>
        protected void generateCsv(Stream stream, List<ProtocolWithFir> data)
        {
            
            StringBuilder csv = new StringBuilder();
            var columnsPage = new List<Column>();
            if (Columns != null) {
                Columns = Columns.Distinct().ToList();
                foreach (var n in Columns)
                {
                    columnsPage.Add(_getColumn(n));
                }
            }
            
            foreach (var n in columnsPage)
            {
                // Header cells use the column's DisplayName both as the lookup key and as the
                // third argument.
                csv.Append(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", n.DisplayName, n.DisplayName) + ";");
            }
            csv.Append(Environment.NewLine);
            foreach (var user in data)
            {
                foreach (var n in columnsPage)
                {
                    // Values are read by reflection on the column id. An id that is not a property
                    // of the row type makes GetProperty return null and GetValue throw.
                    var propertyVal = user.GetType().GetProperty(n.Name).GetValue(user, null);
                    var val = propertyVal == null ? "" : propertyVal.ToString();
                    if (n.Name == "Photo")
                    {
                        // The capture image URL is the GenderAnalyticsUrl setting plus
                        // /GetImage/{server id}/{row id}, the same endpoint that GetFaceImage
                        // calls.
                        val = String.Format("{0}/GetImage/{1}/{2}", System.Configuration.ConfigurationManager.AppSettings["GenderAnalyticsUrl"], user.FirServerId, user.id.ToString());
                    }
                    else if (n.Name == "ReferencePhoto")
                    {
                        // The reference image comes from the hit whose person id equals the row's
                        // Id. When no such hit exists, the cell is empty.
                        var bestProtocol = user.Hits.FirstOrDefault(h => h.person_id == user.Id);
                        val = bestProtocol == null ? "" : String.Format("{0}/GetImage/{1}/{2}", System.Configuration.ConfigurationManager.AppSettings["GenderAnalyticsUrl"], user.FirServerId, bestProtocol.id.ToString());
                    }
                    csv.Append(val + ";");
                }
                csv.Append(Environment.NewLine);
            }
            string output = csv.ToString();
            // Encoded with Encoding.Default. Each value is followed by a semicolon, the last one
            // included.
            var arrByte = Encoding.Default.GetBytes(output);
            stream.Write(arrByte, 0, arrByte.Length);

        }

        /// <summary>
        /// One width of 50 per entry in Columns, passed to OpenXmlCreator for the sheet.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            var fieldsWidth = new List<int>();
            foreach (var n in Columns)
            {
                fieldsWidth.Add(50);
            }
            return fieldsWidth;
        }
        /// <summary>
        /// Writes a sheet with a merged title row, a date-range row built from Period and the
        /// generation date, a header row and one row per record. Values are taken the same way as
        /// in generateCsv.
        /// </summary>
        internal void generateReportXlsxTable(Stream stream, List<ProtocolWithFir> data, DateTime generateDate)
        {
            using (var oxc = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), _getColumnWidth()))
            {
                oxc.OpenRow();
                oxc.addMergeCellElement(1, 0, 7);
                oxc.AddHeaderCell(DisplayName, 6, 1);
                oxc.CloseRow();

                oxc.OpenRow();
                // The range is printed with the date-and-time format through the
                // Resources.DateIntervalFromTo pattern.
                oxc.AddCell(String.Format(Resources.DateIntervalFromTo, Period.GetFrom(generateDate).ToString(Plugin.Code.DateTimeFormat.DateAndTime), Period.GetTo(generateDate).ToString(Plugin.Code.DateTimeFormat.DateAndTime)), 7, 5);
                oxc.CloseRow();
                var columnsPage = new List<Column>();
                if (Columns != null) {
                    Columns = Columns.Distinct().ToList();
                    foreach (var n in Columns)
                    {
                        columnsPage.Add(_getColumn(n));
                    }
                }
                
                oxc.OpenRow();

                // Header cells are looked up in GridColumn strings by each column's DisplayName.
                foreach (var n in columnsPage)
                {
                    oxc.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", n.DisplayName, n.DisplayName), 1, 1);
                }
                oxc.CloseRow();

                foreach (var user in data)
                {
                    oxc.OpenRow();
                    foreach (var n in columnsPage)
                    {
                        // Reflection on the column id, with the same rule as in generateCsv: the
                        // id must be a property of the row type.
                        var propertyVal = user.GetType().GetProperty(n.Name).GetValue(user, null);
                        var val = propertyVal == null ? "" : propertyVal.ToString();
                        // Image columns hold GetImage URLs, as in the CSV writer.
                        if (n.Name == "Photo")
                        {
                            val = String.Format("{0}/GetImage/{1}/{2}", System.Configuration.ConfigurationManager.AppSettings["GenderAnalyticsUrl"], user.FirServerId, user.id.ToString());
                        }
                        else if (n.Name == "ReferencePhoto")
                        {
                            var bestProtocol = user.Hits.FirstOrDefault(h => h.person_id == user.Id);
                            val = bestProtocol == null ? "" : String.Format("{0}/GetImage/{1}/{2}", System.Configuration.ConfigurationManager.AppSettings["GenderAnalyticsUrl"], user.FirServerId, bestProtocol.id.ToString());
                        }
                        oxc.AddCell(val, 2, 1);
                    }
                    oxc.CloseRow();
                }
            }
        }
        #endregion
    }
}
