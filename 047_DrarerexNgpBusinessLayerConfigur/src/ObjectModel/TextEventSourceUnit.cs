/*
 * Models one text event channel of a device application as an editable unit. Its settings are
 * font, colours, sample timing, a bills-only flag and serial ports, and each change raises
 * PropertyChanged and marks the unit dirty. Turning the unit on or off runs a license feature
 * check on the owning DeviceUnit, then recomputes whether that application stays enabled. Links
 * added to or removed from the observable link list get their change handlers attached or
 * detached, and the application is flagged for restart. GetOffers publishes one base text source,
 * one text source per link and one text event supplier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Offers;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using garvito.ngp.Common;
using ConfiguratorInterface;
using System.Collections.Specialized;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{	
    public class TextEventSourceUnit : GenericBaseUnit
    {
        /// <summary>
        /// Guards _serialPorts, which UpdateSerialPorts replaces while SerialPorts may be reading
        /// it.
        /// </summary>
        private readonly object _lock = new object();
        private readonly int _id;
        
        /// <summary>
        /// Default display style is Courier New 12 in white on black.
        /// </summary>
        private Font _font = new Font("Courier New", 12);
        private Color _color = Color.White;
        private Color _colorBackground = Color.Black;
        private FontBlType _fontBl;
        private List<string> _serialPorts = new List<string>();
        private int _sampleDuration;
        private int _sampleOffset;
        private bool _eraseAfterEnd;
        private bool _billsOnly;
        private ObservableList<FormatLink> _links = new ObservableList<FormatLink>();


        internal TextEventSourceUnit(NgpApplicationUnit ngpApplication, Parser.DeviceInfo.UnitType unitType, bool enabled)
            : base(ngpApplication.ArgumentNotNull("ngpApplication"), unitType)
        {
            base.Enabled = enabled;
            // The unit type's Index becomes the Id, which forms OriginId, the UID and the offer
            // names.
            _id = unitType.Index;
            _links.CollectionChanged += links_CollectionChanged;
            this.PropertyChanged += selfPropertyChanged;
        }

        [Browsable(false)]
        public int Id
        {
            get { return _id; }
        }
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("TextEventSourceUnit_DisplayName")]
        [LocalizedDescription("TextEventSourceUnit_DisplayNameDescription")]
        public override string DisplayName
        {
            get
            {
                // The name is stored on the owning application, so renaming this unit renames the
                // application too.
                return NgpApplication.DisplayName;
            }
            set
            {
                NgpApplication.DisplayName = value;
            }
        }

        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return base.DisplayNameShort; }
            set { base.DisplayNameShort = value; }
        }
        
        [Browsable(true)]
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("DeviceUnit_Activated")]
        [LocalizedDescription("DeviceUnit_ActivatedDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                // Nothing happens when the value is unchanged, so the license count is not
                // adjusted twice.
                if (value != Enabled)
                {
                    // Enabling claims one TextChannel feature slot and disabling releases one,
                    // both before the state changes.
                    if (value)
                        ((DeviceUnit)NgpApplication).LicenseRestrictionChecker.CheckFeatureRestriction(GetUid(), "TextChannel", 1);
                    else
                        ((DeviceUnit)NgpApplication).LicenseRestrictionChecker.CheckFeatureRestriction(GetUid(), "TextChannel", -1);

                    base.Enabled = value;
                    var ngpApp = NgpApplication;
                    // The check skips this unit by Id among the text sources, and skips every text
                    // source in the full unit list. Example: disabling the only enabled text
                    // source while a non-text unit is enabled leaves the application enabled.
                    var isDigitalInputEnabled = ((DeviceUnit)NgpApplication).TextEventSources.Any(o => o.Id != Id && o.Enabled) ||  ((DeviceUnit)NgpApplication).AllUnitCollection.Any(o => !(o is TextEventSourceUnit) && o.Enabled);
                    // Enabling always enables the application. Disabling keeps it enabled only if
                    // some other unit is still enabled.
                    ngpApp.Enabled = value ? value : isDigitalInputEnabled;
                }
            }
        }

        void selfPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void links_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A changed item may be one LinkedUnit or a collection of them, and both shapes are
            // handled.
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    if (newItem is LinkedUnit)
                    {
                        (newItem as LinkedUnit).PropertyChanged += linkedUnitPropertyChanged;
                    }
                    else if (newItem is IEnumerable<LinkedUnit>)
                    {
                        foreach (var item in newItem as IEnumerable<LinkedUnit>)
                        {
                            item.PropertyChanged += linkedUnitPropertyChanged;
                        }
                    }
                }
            }

            // Removed items are unhooked so that their later edits stop marking this unit dirty.
            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                {
                    if (oldItem is LinkedUnit)
                    {
                        (oldItem as LinkedUnit).PropertyChanged -= linkedUnitPropertyChanged;
                    }
                    else if (oldItem is IEnumerable<LinkedUnit>)
                    {
                        foreach (var item in oldItem as IEnumerable<LinkedUnit>)
                        {
                            item.PropertyChanged -= linkedUnitPropertyChanged;
                        }
                    }
                }
            }

            // Any change to the link list dirties the unit and requires an application restart
            // before the new links apply.
            SetDirty();

            NgpApplication.IsRestartRequired = true;
            OnPropertyChanged("Links");
        }

        /// <summary>
        /// Edits inside any linked item count as a change to this unit.
        /// </summary>
        void linkedUnitPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetDirty();
        }

        string OriginId
        {
            // Example: Id 3 gives "textEvent:3".
            get { return string.Format("textEvent:{0}", _id); }
        }

        public override string GetUid()
        {
            // Produces "<application UID>/<TextSource interface name>.textEvent:<Id>".
            return string.Format("{0}/{1}.{2}", NgpApplication.GetUid(),
                                    OfferBase.GetOfferAttribute(typeof(TextSource)).InterfaceName,
                                    OriginId);
        }

        /// <summary>
        /// Returns the link count plus two offers, all named with DisplayNameLong.
        /// </summary>
        public override OfferBase[] GetOffers()
        {
            var offers = new List<OfferBase>();
            var resultOffer = new TextSource(OriginId, "application/textEvent", GetUid()) { friendly_name = DisplayNameLong };
            offers.Add(resultOffer);

            foreach (var link in _links)
            {
                // Each link gets its own origin, "textEvent:<Id>:<link Id>", and sets the link's
                // Source as the consumer.
                var dynOffer = new TextSource(string.Format("{0}:{1}", OriginId, link.Id), "application/textEvent", GetUid()) { friendly_name = DisplayNameLong };
                dynOffer.Consumer = link.Source;

                offers.Add(dynOffer);
            }

            var txtSupplier = new TextEventSupplier(string.Format("TextEvent.{0}", _id.ToString()))
                { friendly_name = DisplayNameLong };
            offers.Add(txtSupplier);

            return offers.ToArray();
        }

        protected override void dispose(bool disposing)
        {
            // Detaches the handlers that the constructor attached, then disposes each link's
            // Format before the link itself.
            PropertyChanged -= selfPropertyChanged;
            _links.CollectionChanged -= links_CollectionChanged;

            foreach (var link in _links)
            {
                link.Format.Dispose();
                link.Dispose();
            }

            base.dispose(disposing);
        }

        [Browsable(false)]
        public Font Font
        {
            get { return _font; }
            set
            {
                // Fonts are compared by size, family name and style rather than by reference, so
                // assigning an equivalent Font instance changes nothing. The value must not be
                // null.
                if (_font.Size != value.Size || _font.FontFamily.Name != value.FontFamily.Name ||
                    _font.Style != value.Style)
                {
                    _font = value;
                    OnPropertyChanged("Font");
                    SetDirty();
                }
            }
        }

        [Editor(typeof(FontBlTypeEditor), typeof(UITypeEditor))]
        [LocalizedDisplayName("TextEventSourceUnit_Font")]
        [LocalizedDescription("TextEventSourceUnit_FontDescription")]
        [Browsable(true)]
        public FontBlType FontBl
        {
            get
            {
                // The editor-facing wrapper is created lazily from the current Font.
                return _fontBl ?? (_fontBl = new FontBlType(Font));
            }
            set
            {
                _fontBl = value;
                OnPropertyChanged("FontBl");
                SetDirty();

                // Pushing the wrapped font through Font keeps both in step. Font raises its own
                // notification only if the font really differs. The value must not be null.
                Font = _fontBl.Font;
            }
        }

        [LocalizedDisplayName("TextEventSourceUnit_Color")]
        [LocalizedDescription("TextEventSourceUnit_ColorDescription")]
        [Browsable(true)]
        public Color Color
        {
            get { return _color; }
            set
            {
                // Colours are compared by ARGB value, so a named colour and an unnamed colour with
                // the same ARGB count as equal.
                if (_color.ToArgb() != value.ToArgb())
                {
                    _color = value;
                    OnPropertyChanged("Color");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("TextEventSourceUnit_ColorBackground")]
        [LocalizedDescription("TextEventSourceUnit_ColorBackgroundDescription")]
        [Browsable(true)]
        public Color ColorBackground
        {
            get { return _colorBackground; }
            set
            {
                if (_colorBackground.ToArgb() != value.ToArgb())
                {
                    _colorBackground = value;
                    OnPropertyChanged("ColorBackground");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("TextEventSourceUnit_SampleDuration")]
        [LocalizedDescription("TextEventSourceUnit_SampleDurationDescription")]
        public int SampleDuration
        {
            get { return _sampleDuration; }
            set
            {
                if (_sampleDuration != value)
                {
                    _sampleDuration = value;
                    OnPropertyChanged("SampleDuration");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("TextEventSourceUnit_SampleOffset")]
        [LocalizedDescription("TextEventSourceUnit_SampleOffsetDescription")]
        [ValueRange(-5, 5)]
        public int SampleOffset
        {
            get { return _sampleOffset; }
            set
            {
                if (_sampleOffset != value)
                {
                    _sampleOffset = value;
                    OnPropertyChanged("SampleOffset");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("TextEventSourceUnit_EraseAfterEnd")]
        [LocalizedDescription("TextEventSourceUnit_EraseAfterEndDescription")]
        public bool EraseAfterEnd
        {
            get { return _eraseAfterEnd; }
            set
            {
                if (_eraseAfterEnd != value)
                {
                    _eraseAfterEnd = value;
                    OnPropertyChanged("EraseAfterEnd");
                    SetDirty();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        [LocalizedDisplayName("TextEventSourceUnit_BillsOnly")]
        [LocalizedDescription("TextEventSourceUnit_BillsOnlyDescription")]
        [MetaParameter("billsOnly")]
        public bool BillsOnly
        {
            get
            {
                return _billsOnly;
            }
            set
            {
                if (_billsOnly != value)
                {
                    _billsOnly = value;
                    OnPropertyChanged("BillsOnly");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("TextEventSourceUnit_SerialPorts")]
        [LocalizedDescription("TextEventSourceUnit_SerialPortsDescription")]
        public string[] SerialPorts
        {
            // Returns a copy taken under the lock, so callers cannot change the stored list.
            get { lock (_lock) return _serialPorts.ToArray(); }
            set
            {
                //NOP
            }
        }

        /// <summary>
        /// Replaces the list with a fresh copy of the sequence. A null sequence makes the List
        /// constructor throw ArgumentNullException.
        /// </summary>
        public void UpdateSerialPorts(IEnumerable<string> serialPorts)
        {
            lock (_lock)
                _serialPorts = new List<string>(serialPorts);
        }

        [Browsable(false)]
        public ObservableList<FormatLink> Links
        {
            // Returns the live list; adding or removing links runs links_CollectionChanged.
            get { return _links; }
        }
    }
}
