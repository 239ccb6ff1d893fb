/*
 * Serializable style that holds one alpha value for the disabled state.
 */
using System;

namespace DRAREREX.Framework.UI.GraphicControls.SoundLevel
{
    [Serializable]
    public class SoundLevelStyle
    {
        public byte DisabledAlpha
        {
            get;
            set;
        }
    }
}
