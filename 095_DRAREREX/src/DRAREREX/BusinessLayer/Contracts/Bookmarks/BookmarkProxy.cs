/*
 * Wraps a Bookmark for display, passing most fields through and deriving a user name, category
 * names and an aggregate protection status from it. User and category names are looked up through
 * the root container, and all three derived values are computed on first read and cached.
 * Construction marks a bookmark created within the last five seconds as Recent and starts a
 * one-shot timer that clears the flag. Dispose cancels that timer. Equality and hashing use only
 * Id, so two proxies for the same bookmark are interchangeable in sets and lookups.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    /// <summary>
    /// Provides access to bookmark attributes and allows to determine
    /// necessary for protection info.
    /// </summary>
    public class BookmarkProxy : BaseNotifyPropertyChanged, IDisposable, IEquatable<BookmarkProxy>
    {
        private readonly Bookmark _bookmark;
        /// <summary>
        /// Holds the Recent timer subscription so that Dispose can cancel it.
        /// </summary>
        private readonly CompositeDisposable _cleanUp;
        private bool _recent;
        /// <summary>
        /// Serves both as the age threshold for Recent and as the length of the timer that clears
        /// it.
        /// </summary>
        private const int RECENT_SECONDS = 5;
        /// <summary>
        /// Stays null until Categories is first read, then holds the cached joined names.
        /// </summary>
        private string _categories;
        private string _user;
        private readonly IRootContainer _root;
        /// <summary>
        /// Cached on first read of ProtectionStatus and not recomputed afterwards.
        /// </summary>
        private BookmarkProtectionStatus _protectionStatus;

        /// <summary>
        /// Creates a new proxy instance.
        /// </summary>
        public BookmarkProxy(Bookmark bookmark, IRootContainer root)
        {
            _bookmark = bookmark;
            _root = root;
            // Id is copied once here and is the only input to equality and hashing.
            Id = _bookmark.Id;

            // Starts as an empty disposable, so _cleanUp always has something to dispose even when
            // no timer runs.
            var timer = Disposable.Empty;
            // Created is local time, or DateTime.MinValue when missing, in which case the age is
            // huge and the bookmark is never Recent.
            if (DateTime.Now.Subtract(Created).TotalSeconds < RECENT_SECONDS)
            {
                Recent = true;

                // The timer runs from construction, not from creation. A bookmark created 2
                // seconds earlier stays Recent until about 7 seconds after creation. The flag is
                // cleared on the timer's scheduler, not necessarily on the constructing thread.
                timer = Observable.Timer(TimeSpan.FromSeconds(RECENT_SECONDS))
                                  .Subscribe(_ => Recent = false);
            }

            _cleanUp = new CompositeDisposable(timer);
        }

        /// <summary>
        /// Was created within last <see cref="RECENT_SECONDS"/> seconds.
        /// </summary>
        public bool Recent
        {
            get => _recent;
            set => SetAndRaise(ref _recent, value);
        }

        /// <summary>
        /// Gets source instance.
        /// </summary>
        public Bookmark Origin => _bookmark;

        /// <summary>
        /// A global identity of the object which was the target of the event.
        /// </summary>
        public string Id { get; }

        /// <inheritdoc cref="Norvivio.Bl.Bookmarks.Bookmark.Message"/>
        public string Message => _bookmark.Message;

        /// <inheritdoc cref="Norvivio.Bl.Bookmarks.Bookmark.LocalTimeRange"/>
        public TimeRange LocalTimeRange => _bookmark.LocalTimeRange;

        /// <inheritdoc cref="Norvivio.Bl.Bookmarks.Bookmark.Categories"/>
        public string Categories => _categories ??= getCategories();

        /// <summary>
        /// A user, who initiated the operation.
        /// </summary>
        public string User => _user ??= getUserName();

        /// <inheritdoc cref="Norvivio.Bl.Bookmarks.Bookmark.Created"/>
        public DateTime Created => _bookmark.Created?.ToDateTime().ToLocalTime() ?? DateTime.MinValue;
        
        /// <summary>
        /// Bindings are read only once, so later changes to their statuses do not show here.
        /// </summary>
        public BookmarkProtectionStatus ProtectionStatus => _protectionStatus ??= getProtectionStatus();

        /// <summary>
        /// Indicates if protected
        /// </summary>
        /// <value>True - protected, false - not</value>
        public bool Protected => _bookmark.Protection == EProtection.Protected;

        /// <summary>
        /// Indicates if the storage period is indefinite.
        /// </summary>
        public bool IsProtectedIndefinitely => Protected && _bookmark.StoragePeriod == null;

        /// <summary>
        /// Gets the date when the bookmark will expire.
        /// </summary>
        public DateTime ExpiresDate => _bookmark.ExpiresDate;
        /// <summary>
        /// Export time
        /// </summary>
        public DateTime ExportedDateTime => _bookmark.ExportedTime != null
            ? _bookmark.ExportedTime.ToDateTime()
            : DateTime.MinValue;
        /// <summary>
        /// Export time formatted like as this: Desktop date and time 
        /// </summary>
        public string GetExportedTimePreview() => _bookmark.ExportedTime != null
            ? ExportedDateTime.ToLocalTime().GetShortDateLongTimePreview()
            : "";

        public int? ExpiresDays => _bookmark.ExpiresDays;

        /// <inheritdoc cref="Norvivio.Bl.Bookmarks.Bookmark.IsMatch" />
        public bool IsMatch(ICameraAdapter camera) => _bookmark.IsMatch(camera);

        /// <inheritdoc />
        public void Dispose()
        {
            // Cancels a pending Recent timer, leaving the flag at its current value.
            _cleanUp.Dispose();
        }

        /// <inheritdoc />
        public bool Equals(BookmarkProxy other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Ids are compared as ordinal strings.
            return Id == other.Id;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, as in the typed overload's callers.
            if (obj.GetType() != GetType()) return false;

            return Equals((BookmarkProxy)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode() => Id.GetHashCode();

        public static bool operator ==(BookmarkProxy left, BookmarkProxy right)
        {
            // The static object.Equals returns true for two nulls and false if only one is null;
            // otherwise it calls the Equals override.
            return Equals(left, right);
        }

        public static bool operator !=(BookmarkProxy left, BookmarkProxy right)
        {
            return !Equals(left, right);
        }

        private string getUserName()
        {
            var user = string.Empty;
            // A null or empty UserId yields an empty name without any lookup.
            if (!_bookmark.UserId.IsNullOrEmpty())
            {
                // new Guid throws a FormatException when UserId is not in GUID form. If any link
                // in the chain is null, the name stays empty.
                var found = _root?.SecurityManager?.Users?.Lookup(new Guid(_bookmark.UserId));
                if (found != null)
                {
                    user = found.Name;
                }
            }
            return user;
        }

        private string getCategories()
        {
            var categoryIds = _bookmark.Categories;
            var categories = new System.Collections.Generic.List<string>();
            if (categoryIds.Any())
            {
                // Category names are resolved only when the settings implement
                // IDomainBookmarkSettings; otherwise nothing is added to the list.
                if (_root?.ConfigurationManager?.BookmarkSettings is IDomainBookmarkSettings settings)
                {
                    categoryIds.ForEach(categoryId =>
                    {
                        // Ids with no matching configured category are skipped, and each id scans
                        // the category list linearly.
                        var category = settings.Categories.FirstOrDefault(c => c.Id == categoryId);
                        if (category != null)
                        {
                            categories.Add(category.Name);
                        }
                    });
                }
            }
            
            // Names are sorted before joining, so the ids for "Zone" and "Alarm" give "Alarm,Zone"
            // whatever their stored order.
            return categories.OrderBy(name => name).JoinToString(",", false);
        }
        
        private BookmarkProtectionStatus getProtectionStatus()
        {
            // The default has IsPartial false and no status, which displays as empty text.
            var result = new BookmarkProtectionStatus();
            if (!Protected)
            {
                return result;
            }
            // Collects the bindings of every camera description into one sequence.
            var statuses = Origin.CameraDescriptions.Descriptions.SelectMany(d => d.Bindings).ToArray();
            foreach (var binding in statuses)
            {
                // The first binding seeds the status, and the first binding that differs marks the
                // result partial and ends the scan. For example, Protected, Protected, InProgress
                // gives Status Protected with IsPartial true.
                if (result.Status == null)
                {
                    result.Status = binding.Status;
                }
                else
                {
                    if (result.Status != binding.Status)
                    {
                        result.IsPartial = true;
                        break;
                    }
                }
            }
            // A protected bookmark with no bindings returns with no status.
            return result;
        }
    }
}
