/*
 * Models text overlay settings as objects that report their own changes: a keyword with its text,
 * matching flags and colours, a text format with an opacity, a position and an observable list of
 * keywords, and a link that pairs a source string with one format. Changes bubble upward. A
 * keyword's PropertyChanged reaches its TextFormat, which raises it again as a Words change, and a
 * FormatLink raises any change of its format again as a Format change. Setters raise their event
 * only when the value really differs, and Dispose undoes the subscriptions made in the
 * constructors.
 */
using System.Collections.Generic;
using System.Drawing;
using garvito.ngp.Common;
using System.Security.Cryptography;
using System.Text;
using System.ComponentModel;
using System.Collections.Specialized;
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class KeyWord : LinkedUnit
    {
        private string _text;

        private bool _isCaseSensitive;

        private bool _isForFullString;

        private Color _color;

        /// <summary>
        /// Background defaults to black, while the foreground colour starts as the default Color
        /// value; whether the background is used is held separately in _colorBackgroundEnabled.
        /// </summary>
        private Color _colorBackground = Color.Black;

        private bool _colorBackgroundEnabled;

        public string Text
        {
            get { return _text; }
            set
            {
                if (value != _text)
                {
                    _text = value;
                    OnPropertyChanged(nameof(Text));
                }
            }
        }

        public bool IsForFullString
        {
            get { return _isForFullString; }
            set
            {
                if (value != _isForFullString)
                {
                    _isForFullString = value;
                    OnPropertyChanged(nameof(IsForFullString));
                }
            }
        }

        public bool IsCaseSensitive
        {
            get { return _isCaseSensitive; }
            set
            {
                if (value != _isCaseSensitive)
                {
                    _isCaseSensitive = value;
                    OnPropertyChanged(nameof(IsCaseSensitive));
                }
            }
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                // Compared by ARGB value rather than by Color equality, so a named colour and an
                // unnamed one with the same channels, such as Color.Red and Color.FromArgb(255, 0,
                // 0), count as equal and raise no event.
                if (_color.ToArgb() != value.ToArgb())
                {
                    _color = value;
                    OnPropertyChanged(nameof(Color));
                }
            }
        }

        public Color ColorBackground
        {
            get { return _colorBackground; }
            set
            {
                if (_colorBackground.ToArgb() != value.ToArgb())
                {
                    _colorBackground = value;
                    OnPropertyChanged(nameof(ColorBackground));
                }
            }
        }

        public bool ColorBackgroundEnabled
        {
            get { return _colorBackgroundEnabled; }
            set
            {
                if (_colorBackgroundEnabled != value)
                {
                    _colorBackgroundEnabled = value;
                    OnPropertyChanged(nameof(ColorBackgroundEnabled));
                }
            }
        }
    }

    public class TextFormat : LinkedUnit
    {
        private float _opacity;

        private ReadOnlyRectangleF _position;

        /// <summary>
        /// The list is created once and exposed only through a getter, so the CollectionChanged
        /// handler attached in the constructor stays on this same list for the object's lifetime.
        /// </summary>
        private ObservableList<KeyWord> _words = new ObservableList<KeyWord>();

        public TextFormat()
        {
            _words.CollectionChanged += words_CollectionChanged;
        }

        /// <summary>
        /// Keeps item subscriptions in step with the list: added items, or the items inside an
        /// added enumerable of LinkedUnit, get TextFormat_PropertyChanged, and removed ones lose
        /// it. Every collection change is then reported as a Words change, and an event with
        /// neither NewItems nor OldItems only raises that notification.
        /// </summary>
        private void words_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object n in e.NewItems)
                {
                    LinkedUnit lu = n as LinkedUnit;
                    if (lu == null)
                    {
                        var luList = n as IEnumerable<LinkedUnit>;
                        if (luList != null)
                            foreach (LinkedUnit liunk in luList)
                            {
                                liunk.PropertyChanged += TextFormat_PropertyChanged;
                            }
                    }
                    else
                    {
                        lu.PropertyChanged += TextFormat_PropertyChanged;
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (object o in e.OldItems)
                {
                    LinkedUnit lu = o as LinkedUnit;
                    if (lu == null)
                    {
                        var luList = o as IEnumerable<FormatLink>;
                        if (luList != null)
                            foreach (LinkedUnit unit in luList)
                            {
                                unit.PropertyChanged -= TextFormat_PropertyChanged;
                            }
                    }
                    else
                    {
                        lu.PropertyChanged -= TextFormat_PropertyChanged;
                    }
                }
            }

            OnPropertyChanged(nameof(Words));
        }
        /// <summary>
        /// Forwards any property change of a contained keyword as a change of Words, so listeners
        /// of the format see edits inside the list without subscribing to each keyword.
        /// </summary>
        private void TextFormat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Words));
        }

        public float Opacity
        {
            get { return _opacity; }
            set
            {
                if (value != _opacity)
                {
                    _opacity = value;
                    OnPropertyChanged(nameof(Opacity));
                }
            }
        }

        /// <summary>
        /// While nothing is stored, the getter returns a fresh zero rectangle on each call and
        /// leaves the field null. In that state the setter accepts any value and raises the event;
        /// after that it raises the event only when Equals reports a difference.
        /// </summary>
        public ReadOnlyRectangleF Position
        {
            get
            {
                if (_position == null)
                {
                    return new ReadOnlyRectangleF(0, 0, 0, 0);
                }
                return _position;
            }
            set
            {
                if (_position == null || !_position.Equals(value))
                {
                    _position = value;
                    OnPropertyChanged(nameof(Position));
                }
            }
        }

        public ObservableList<KeyWord> Words
        {
            get { return _words; }
        }

        /// <summary>
        /// Detaches only the list handler; keywords still in the list keep their subscription to
        /// this format.
        /// </summary>
        public override void Dispose()
        {
            _words.CollectionChanged -= words_CollectionChanged;
        }
    }

    public class FormatLink : LinkedUnit
    {
        private string _source = string.Empty;

        /// <summary>
        /// Each link owns its own format instance, which cannot be replaced because Format has only
        /// a getter.
        /// </summary>
        private TextFormat _format = new TextFormat();

        public FormatLink()
        {
            _format.PropertyChanged += formatPropertyChanged;
        }

        private void formatPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Format));
        }

        public string Source
        {
            get { return _source; }
            set
            {
                if (value != _source)
                {
                    _source = value;
                    OnPropertyChanged(nameof(Source));
                }
            }
        }

        public TextFormat Format
        {
            get { return _format; }
        }

        /// <summary>
        /// Computed from Source on every read as the MD5 hash of its UTF-8 bytes, written as 32
        /// lowercase hex digits once the dashes from BitConverter.ToString are removed. Equal
        /// sources give equal ids, and changing Source changes the id.
        /// </summary>
        public string Id
        {
            get { return BitConverter.ToString((new MD5CryptoServiceProvider()).ComputeHash(Encoding.UTF8.GetBytes(_source))).Replace("-", string.Empty).ToLower(); }
        }

        public override void Dispose()
        {
            _format.PropertyChanged -= formatPropertyChanged;
        }
    }
}
