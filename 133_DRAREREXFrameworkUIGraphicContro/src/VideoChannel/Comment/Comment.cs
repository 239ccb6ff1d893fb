namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
    #region Usings

    using global::System;
    using global::System.Drawing;
        
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;    
    #endregion

    /// <summary>
    /// A comment's area, text, shape, opacity and author are fixed when it is created; flags, role,
    /// priority and time range can be set later.
    /// </summary>
    public class Comment : IComment
    {
        public Comment(RectangleF commentArea, string text, ICommentPrimitive primitive, byte alpha, string user)
        {
            // A new identity is created on every construction, so two comments with equal content
            // still differ by Id.
            Id = Guid.NewGuid();
            CommentArea = commentArea;
            Text = text;
            Primitive = primitive;
            Alpha = alpha;
            User = user;
        }

        public Guid Id { get; private set; }
        
         /// <summary>
        /// Protect - the comment can be edid only by their authors.
        /// </summary>
        public bool IsProtect { get; set; }

        /// <summary>
        /// All - the comment can be viewed by all, including those who did not join the discussion.
        /// </summary>
        public bool IsAll { get; set; }

        /// <summary>
        /// Confidential - the comment can be viewed only by those who've joined the discussion.
        /// </summary>
        public bool IsConfidentional { get; set; }

        /// <summary>
        /// The alert, that comments majored with the Escalate flag, will be re-activated 
        /// regardless of the user's policy for alert forwarding.
        /// </summary>
        public bool IsEscalate { get; set; }

        /// <summary>
        /// Role - the comment can be edited only by holders of a particular role.
        /// </summary>
        public Guid Role { get; set; }
        
        /// <summary>
        /// Priority - importance of the comment
        /// </summary>
        public Norvivio.Bl.Events.EAlertPriority Priority { get; set; }

        /// <summary>
        /// Comment ending time
        /// </summary>
        public DateTime End { get; set; }

        /// <summary>
        /// Comment beginning time
        /// </summary>
        public DateTime Begin { get; set; }

        /// <summary>
        /// Coordinate of the comment area on the screen
        /// </summary>
        public RectangleF CommentArea { get; private set; }

        /// <summary>
        /// Text of the comment
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Login of the comment author
        /// </summary>		
        public string User { get; private set; }

        /// <summary>
        /// The shape of the comment on the screen (rasterised object with its coordinates)
        /// </summary>
        public ICommentPrimitive Primitive { get; private set; }

        /// <summary>
        /// The opacity of the shape of the comment on the monitor
        /// </summary>
        public byte Alpha { get; private set; }

        /// <summary>
        /// Builds the data for saving the shape with this comment's opacity. With no primitive,
        /// only the alpha is carried.
        /// </summary>
        public CommentPrimitiveSerializationInfo GeometryInfo
        {
            get
            {                
                CommentPrimitiveSerializationInfo info;

                if (Primitive == null)
                {
                    info = new CommentPrimitiveSerializationInfo(this.Alpha);                    
                }
                else
                {
                    // The primitive's info gets the comment's Alpha written into it before it is
                    // returned.
                    info = this.Primitive.Info;
                    info.Alpha = this.Alpha;
                }
                return info;
            }
        }
    }
}
