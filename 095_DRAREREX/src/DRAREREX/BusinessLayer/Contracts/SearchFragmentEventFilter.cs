/*
 * Holds the settings of one event search: a list of initiators plus common text, vehicle, face,
 * PAR, tampering, prompt, temperature and Mq criteria. Static validators define the accepted range
 * of each checked value, and the checked setters go through setValidValue, which stores any value
 * but raises ValidChanged only when validity flips. DetectorTypeName, VmdaSource and
 * UpdateVmdaSource instead raise ValidChanged with true on every real change. Equality looks only
 * at the initiators, the bookmarks flag and the three common texts.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DRAREREX.BusinessLayer.Contracts
{
	public class SearchFragmentEventFilter
	{
		/// <summary>
		/// This exact text passes FilterTextValid even though it is shorter than three characters.
		/// </summary>
		public const string FILTER_TEXT_ALL = "*";

		/// <summary>
		/// FaceSimilarity also accepts -1, its starting value, besides 40 to 99 inclusive.
		/// </summary>
		public const int MIN_SIMILARITY = 40;
		public const int MAX_SIMILARITY = 99;
		public const int DEFAULT_SIMILARITY = 75;
		/// <summary>
		/// Prompt similarity accepts 0, its starting value, or 1 to 99, so in effect any whole
		/// number from 0 to 99.
		/// </summary>
		public const int MIN_PROMPT_SIMILARITY = 1;
		public const int DEFAULT_PROMPT_SIMILARITY = 60;

		/// <summary>
		/// One search source; StartRecord, EndRecord and DetectorEvents are read from
		/// AlertFlagType, so setting AlertFlagType is what turns them on.
		/// </summary>
		public class Initiator
		{
			public string DetectorType { get; set; }
			public Detector Detector { get; set; }
			public DetectorEventInfo DetectorEvent { get; set; }
			public SearcherType Searcher { get; set; }
			public Guid? SearcherList { get; set; }
			public IRay Ray { get; set; }
			public EventFilter AlertFlagType { get; set; }
			public EventFilter Initiators { get; set; }

			public bool StartRecord => AlertFlagType.IsSet(EventFilter.StartRecord);
			public bool EndRecord => AlertFlagType.IsSet(EventFilter.EndRecord);
			public bool DetectorEvents => AlertFlagType.IsSet(EventFilter.DetectorEvents);
			public string Comment { get; set; }

			/// <summary>
			/// Compares flags, detector type, detector, searcher and comment; SearcherList, Ray and
			/// DetectorEvent take no part, so initiators that differ only there compare equal.
			/// </summary>
			public override bool Equals(object obj)
			{
				var i = obj as Initiator;
				return (
					i != null
					&& AlertFlagType == i.AlertFlagType
					&& Initiators == i.Initiators
					&& DetectorType == i.DetectorType
					&& DetectorEvents == i.DetectorEvents
					&& StartRecord == i.StartRecord
					&& EndRecord == i.EndRecord
					&& Detector == i.Detector
					&& Searcher == i.Searcher
					&& Comment == i.Comment
					);
			}
		}

		/// <summary>
		/// A fresh filter starts with a single initiator flagged StartRecord; CopyWithoutInitiators
		/// swaps in an empty list instead.
		/// </summary>
		public List<Initiator> Initiators { get; private set; } = new List<Initiator>
		{
			new Initiator { AlertFlagType = EventFilter.StartRecord }
		};

		/// <summary>
		/// Carries the new validity of the value whose check flipped, or true after a detector type
		/// or Vmda source change.
		/// </summary>
		public event DataEventHandler<bool> ValidChanged;

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so arrays, images, ranges, MqQuery and the
		/// ValidChanged subscribers are shared with this filter; only the initiator list is
		/// replaced, so adding initiators to the copy leaves this one alone.
		/// </summary>
		public SearchFragmentEventFilter CopyWithoutInitiators()
		{
			SearchFragmentEventFilter ret = MemberwiseClone().As<SearchFragmentEventFilter>();
			ret.Initiators = new List<Initiator>();
			return ret;
		}

		/// <summary>
		/// Example: null, "abc" and "*" pass, while "ab" fails.
		/// </summary>
		public static bool FilterTextValid(string txt)
			=> txt == null || txt.Length > 2 || txt == FILTER_TEXT_ALL;
		public static bool FilterBarcodeTextValid(string txt)
			=> txt == null || txt.Length > 0;
		public static bool FilterSimilarityValid(int similarity)
			=> similarity == -1 || (similarity >= MIN_SIMILARITY && similarity <= MAX_SIMILARITY);
		public static bool FilterPromptSimilarityValid(int similarity)
			=> similarity == 0 || (similarity >= MIN_PROMPT_SIMILARITY && similarity <= MAX_SIMILARITY);
		/// <summary>
		/// Null counts as no speed range; otherwise both Begin and End must be zero or more.
		/// </summary>
		public static bool SpeedValid(ValueRange<int> val)
			=> val == null || (val.End >= 0 && val.Begin >= 0);

		public bool ShowBookmarks { get; set; }

		#region CommonFull search
		private string _commentText;

		public string CommentText
		{
			get { return _commentText; }
			set { setValidText(value, ref _commentText); }
		}

		private string _titleText;

		public string TitleText
		{
			get { return _titleText; }
			set { setValidText(value, ref _titleText); }
		}

		private string _barcodeText;

		public string BarcodeText
		{
			get { return _barcodeText; }
			set { setValidValue(value, ref _barcodeText, FilterBarcodeTextValid); }
		}

		public TitleSearchType TitleSearchType { get; set; }

		private void setValidText(string text, ref string destText)
			=> setValidValue(text, ref destText, FilterTextValid);
		#endregion

		#region Vehicle
		public bool IsVehicle { get; set; }

		private string _lprText;

		public string LPRText
		{
			get { return _lprText; }
			set { setValidValue(value, ref _lprText, txt => txt != string.Empty); }
		}

		private string _detectorTypeName;

		public string DetectorTypeName
		{
			get { return _detectorTypeName; }
			set
			{
				// Equal values return early so repeated assignments raise nothing; a real change
				// always reports true, without validating the name.
				if (_detectorTypeName == value)
					return;
				_detectorTypeName = value;
				onValidChanged(true);
			}
		}

		public void UpdateVmdaSource(MediaSource.IVmdaSource vmdaSource, string detectorTypeName)
		{
			// Writes both fields directly instead of through the DetectorTypeName and VmdaSource
			// setters, so changing either or both raises ValidChanged once, not twice; the source
			// is compared by reference.
			if (ReferenceEquals(vmdaSource, _vmdaSource) && _detectorTypeName == detectorTypeName)
				return;
			_vmdaSource = vmdaSource;
			_detectorTypeName = detectorTypeName;
			onValidChanged(true);
		}

		public string[] VehicleColors { get; set; }

		private ValueRange<int> _vehicleSpeed;

		public ValueRange<int> VehicleSpeed
		{
			get { return _vehicleSpeed; }
			set { setValidValue(value, ref _vehicleSpeed, SpeedValid); }
		}

		public int? VehicleAxleCount { get; set; }
		/// <summary>
		/// These integer vehicle criteria start at -1 rather than 0.
		/// </summary>
		public int VehicleClass { get; set; } = -1;
		public int VehiclePurpose { get; set; } = -1;
		public string VehicleModel { get; set; }
		public string VehicleState { get; set; }
		public string VehicleCountry { get; set; }
		public string VehicleBrand { get; set; }
		public int VehicleHeadlights { get; set; } = -1;
		public int VehicleDirection { get; set; } = -1;
		#endregion

		#region Face
		public bool IsFace { get; set; }
		public FaceId FaceId { get; set; }
		public Image FaceImage { get; set; }
		public string FaceImageFile { get; set; }

		/// <summary>
		/// Starts at -1, which FilterSimilarityValid accepts, so this value begins valid.
		/// </summary>
		private int _faceSimilarity = -1;

		public int FaceSimilarity
		{
			get { return _faceSimilarity; }
			set { setValidValue(value, ref _faceSimilarity, FilterSimilarityValid); }
		}

		public bool FaceSort { get; set; }
		/// <summary>
		/// The archive period the older time-filter view (133 TimeFilterPropertyView) sets; the search takes its
		/// period from the time rule, and nothing reads this one.
		/// </summary>
		public TimeRange TimelineRange { get; set; }
		public DetectorEventDetails.GenderType Gender { get; set; }
		public ValueRange<int> AgeSpan { get; set; }
		public DetectorEventDetails.FaceLivelinessType FaceLiveliness { get; set; }
		public int[] FaceGlasses { get; set; }
		public int[] FaceFacialHair { get; set; }
		public int[] FaceHairColor { get; set; }
		public int[] FaceHairType { get; set; }
		public int[] FaceHeadwear { get; set; }
		#endregion

		#region PAR
		public bool IsPAR { get; set; }
		public int[] PARAges { get; set; }
		public int[] PARGenders { get; set; }
		public int[] PARClothes { get; set; }
		public int[] PAROrientations { get; set; }
		#endregion

		#region Tampering
		public bool IsTampering { get; set; }
		public int[] TamperingType { get; set; }
		#endregion

		#region Blip
		public bool IsBlip { get; set; }
		#endregion

		#region Prompt
		public string Prompt { get; set; }

		private int _promptSimilarity = 0;

		public int PromptSimilarity
		{
			get { return _promptSimilarity; }
			set { setValidValue(value, ref _promptSimilarity, FilterPromptSimilarityValid); }
		}

		public bool PromptSort { get; set; }
		#endregion

		#region Temperature
		public ValueRange<int> Temperature { get; set; }
		#endregion

		#region Mq
		public IMqQuery MqQuery { get; set; }

		private MediaSource.IVmdaSource _vmdaSource;
		public MediaSource.IVmdaSource VmdaSource
		{
			get => _vmdaSource;
			set
			{
				// Compared by reference, so a different but equal source instance still counts as
				// a change and raises ValidChanged.
				if (ReferenceEquals(_vmdaSource, value))
					return;
				_vmdaSource = value;
				onValidChanged(true);
			}
		}
		public bool ShowHeatMap { get; set; }
		public RectangleF MqBounds { get; set; }
		#endregion

		public uint TemperatureUnit;

		public int ResultCount { get; set; }

		public bool SliceSearch { get; set; }
		public TimeSpan SliceInterval { get; set; }
		#region
		/// <summary>
		/// Stores the value even when it fails validation; both old and new values are validated
		/// and ValidChanged fires only when the results differ. Example with FaceSimilarity: -1 to
		/// 30 stores 30 and raises false, 30 to 20 raises nothing as both fail, 20 to 75 raises
		/// true.
		/// </summary>
		private void setValidValue<T>(T value, ref T destValue, Func<T, bool> validate)
		{
			// object.Equals handles null on either side and otherwise uses the value's own Equals,
			// so setting the current value again does nothing.
			if (object.Equals(value, destValue))
				return;

			bool isValid = validate(value);
			// Validating the old value too is what makes the event report transitions rather than
			// every invalid write.
			bool changedValidity = validate(destValue) != isValid;
			destValue = value;

			if (changedValidity)
				onValidChanged(isValid);
		}

		private void onValidChanged(bool isValid)
		{
			// Sends this filter as the sender and the new validity as the data through CallHelper.
			CallHelper.Call(this, ValidChanged, isValid);
		}
		#endregion

		#region eqauls
		/// <summary>
		/// Initiators must match in count and order, pair by pair via Initiator.Equals; vehicle,
		/// face, PAR, prompt and the remaining criteria do not affect equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			var o = obj as SearchFragmentEventFilter;
			return o != null &&
				Initiators.SequenceEqual(o.Initiators) &&
				ShowBookmarks == o.ShowBookmarks &&
				CommentText == o.CommentText &&
				TitleText == o.TitleText &&
				BarcodeText == o.BarcodeText;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
