namespace DRAREREX.Framework.UI.GraphicControls.Thumbnail
{
    using global::System;

    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
    using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.CustomUIA;

    /// <summary>
    /// Defines a thumbnail as a button with text and skin.
    /// </summary>
    public class Thumbnail : CompositeBackgroundButton, IThumbnail
    {
        /// <summary>
        /// Skin identifiers are resolved by the skinning system and must stay unchanged wherever
        /// they are referenced.
        /// </summary>
        public const string FAVORITE_BUTTON_SKIN_ID = "{2DBAB771-BB16-4215-8CEF-E1C952C7F7B7}";
        public const string FAVORITE_SMALL_BUTTON_SKIN_ID = "{57590E92-0E54-4E44-8D28-E97B7B7362F3}";
        public const string DEFAULT_MULTILINE_TEXT_LABEL_SKIN_ID = "{6E7B952B-6ACE-46AF-BC99-7BA6C2556D4F}";

        #region Constructors

        /// <summary>
        /// <para>Initializes a new instance of the Thumbnail class.</para>
        /// </summary>
        /// <param name="skinId"><inheritdoc cref="Button" path="/param[@name='skinId']" /></param>
        /// <param name="factory"><inheritdoc cref="Button" path="/param[@name='controlsFactory']" /></param>
        /// <param name="caption">
        /// <para>The text of the thumbnail.</para>
        /// </param>
        /// <param name="renderer"><inheritdoc cref="Button" path="/param[@name='renderer']" /></param>
        /// <param name="textSkinId">
        /// <para>A string, that specifies text label skin.</para>
        /// <para>It is used to creation new <see cref="Label"/> take by <see cref="Factory"/>.</para>
        /// <para>If it is not specified the default skin is taken.</para>
        /// </param>
        protected Thumbnail(string skinId, IGraphicControlsFactory factory, string caption, IImageButtonRenderer renderer, string textSkinId = "")
            : base(skinId, factory, renderer, textSkinId)
        {
            Text = caption;
        }

        #endregion Constructors

        /// <inheritdoc/>
        public event EventHandler Selected;

        #region IThumbnail Members

        /// <inheritdoc/>
        public virtual bool IsSelected
        {
            get { return IsChecked; }

            set
            {
                // Assigning the current value again returns here, so Selected is never raised
                // twice for one selection.
                if (IsSelected == value)
                {
                    return;
                }

                if (value)
                {
                    // The Checked flag is set before Selected is raised, so handlers already read
                    // IsSelected as true.
                    State |= ButtonState.Checked;
                    CallHelper.Call(Selected, this);
                }
                else
                {
                    State &= ~ButtonState.Checked;
                }
            }
        }

        #endregion IThumbnail Members

        public override HelpText HelpText
        {
            get
            {
                HelpText helpText = base.HelpText;
                // Adds the selection state to the help text the base button builds.
                helpText.AddValue("IsSelected", IsSelected);
                return helpText;
            }
        }
    }
}
