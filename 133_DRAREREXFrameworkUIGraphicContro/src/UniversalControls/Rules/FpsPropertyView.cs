/*
 * Narrows FloatPropertyView to accept only -1 or a non-negative value, and applies the same test
 * both to validation and to writing ValueField.
 */
#region Usings


#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class FpsPropertyView : FloatPropertyView
    {
        #region Protected methods

        protected override bool IsThisValid => float.TryParse(_box.Text, out var value) && (value == -1 || value >= 0);

        protected override void FillData()
        {
            if (float.TryParse(_box.Text, out var value))
            {
                // For example, -0.5 parses but fails this test, so ValueField keeps its previous
                // value.
                if (value == -1 || value >= 0)
                {
                    ValueField = value;
                }
            }
        }

        #endregion
    }
}
