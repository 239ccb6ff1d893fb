/*
 * Holds one user comment on a source and storage over a time span, with its author, text, boundary
 * rectangle and geometry string. The four constructors differ only in which of IssuedAt, GroupId,
 * Id and AlertId they set; anything not set keeps its default, Guid.Empty or DateTime.MinValue.
 * Only IsProtected, IsConfidentional and AlertId can change after construction.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public class UserComment
    {
        public UserComment() {}
        /// <summary>
        /// Leaves IssuedAt at DateTime.MinValue and Id, GroupId and AlertId at Guid.Empty.
        /// </summary>
        public UserComment(string source, string storage, string user, string commentText, DateTime beginsAt, DateTime endsAt, RectangleF boundary, string geometry)
        {
            Source = source;
            Storage = storage;
            User = user;
            CommentText = commentText;
            BeginsAt = beginsAt;
            EndsAt = endsAt;
            Boundary = boundary;
            Geometry = geometry;
        }
        /// <summary>
        /// alertId defaults to Guid.Empty when omitted.
        /// </summary>
        public UserComment(string source, string storage, string user, string commentText, DateTime beginsAt, DateTime endsAt, DateTime issuedAt, RectangleF boundary, string geometry, Guid alertId = default(Guid))
        {
            Source = source;
            Storage = storage;
            User = user;
            CommentText = commentText;
            BeginsAt = beginsAt;
            EndsAt = endsAt;
            IssuedAt = issuedAt;
            Boundary = boundary;
            Geometry = geometry;
            AlertId = alertId;
        }
        public UserComment(Guid groupId, string source, string storage, string user, string commentText, DateTime beginsAt, DateTime endsAt, DateTime issuedAt, RectangleF boundary, string geometry, Guid alertId = default(Guid))
        {
            GroupId = groupId;
            Source = source;
            Storage = storage;
            User = user;
            CommentText = commentText;
            BeginsAt = beginsAt;
            EndsAt = endsAt;
            IssuedAt = issuedAt;
            Boundary = boundary;
            Geometry = geometry;
            AlertId = alertId;
        }
        /// <summary>
        /// The only constructor that sets Id; the others leave it at Guid.Empty.
        /// </summary>
        public UserComment(Guid id, Guid groupId, string source, string storage, string user, string commentText, DateTime beginsAt, DateTime endsAt, DateTime issuedAt, RectangleF boundary, string geometry, Guid alertId = default(Guid))
        {
            Id = id;
            GroupId = groupId;
            Source = source;
            Storage = storage;
            User = user;
            CommentText = commentText;
            BeginsAt = beginsAt;
            EndsAt = endsAt;
            IssuedAt = issuedAt;
            Boundary = boundary;
            Geometry = geometry;
            AlertId = alertId;
        }

        /// <summary>
        /// RectangleF takes x, y, width and height, so this box starts at 0.2 on both axes and
        /// reaches 1.0. Because it is a readonly struct field, callers work on copies and cannot
        /// alter the shared value.
        /// </summary>
        public static readonly RectangleF DEFAULT_BOUNDARY = new RectangleF(0.2f, 0.2f, 0.8f, 0.8f);

        /// <summary>
        /// Stays RectangleF.Empty when the parameterless constructor is used.
        /// </summary>
        public RectangleF Boundary { get; }

        public DateTime IssuedAt { get; }
        public DateTime EndsAt { get; }
        public DateTime BeginsAt { get; }
        public string CommentText { get; }

        public string Source { get; }
        public string Storage { get; }

        public string Geometry { get; }

        /// <summary>
        /// No constructor sets these flags, so they start false and can only be assigned
        /// afterwards.
        /// </summary>
        public bool IsProtected { get; set; }
        public bool IsConfidentional { get; set; }
        public Guid GroupId { get; }
        public Guid Id { get; }

        public string User { get; }

        public Guid AlertId { get; set; }


    }
}
