/*
 * Colors a preset editor's id box white when the validator accepts its text and red otherwise. The
 * check runs on every id text change after construction and whenever ValidateView is called
 * directly.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView;

namespace DRAREREX.Framework.UI.GraphicControls.PresetListView
{
    public class PresetValidationPresenter
    {
        private readonly PresetEditor _view;
        private readonly IValidation _validator;

        public PresetValidationPresenter(PresetEditor presetEditor, IValidation presetValidator)
        {
            _view = Guard.ArgumentNotNull(presetEditor, "presetEditor");
            _validator = Guard.ArgumentNotNull(presetValidator, "presetValidator");

            _view.PresetIdChanged += view_PresetIdChanged;
        }

        public void ValidateView()
        {
            // Red is the default and is replaced only when the id passes, so empty or non-numeric
            // text shows red.
            var backColor = Color.Red;
            if(_validator.IsPresetIdValid(_view.PresetId))
            {
                backColor = Color.White;
            }
            _view.SetPresetIdEditorBackColor(backColor);
        }

        private void view_PresetIdChanged(object sender, EventArgs e)
        {
            ValidateView();
        }
    }
}
