/*
 * Builds the billboard material name for a button from a base name plus suffixes for the button's
 * current state, so each state maps to its own material. The style keeps only the base name and
 * whether the checked state counts. Everything else is read from the Button passed in at call
 * time.
 */
#region

using System;
using System.Text;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

#endregion

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    ///     Хелпер для облегчения создания свойств кнопок.
    /// </summary>
    [Serializable]
    internal class ButtonStyle : IBillboardStyle
    {
        public const string DEFAULT_MATERIAL_BASE_NAME = "Button";
        private const string DELIMITER = "/";
        private const string DISABLED_PROPERTY_NAME = "Disabled";

        /// <summary>
        ///     Базовое имя материала, из которого собирается имя используемого материала.
        /// </summary>
        protected string MaterialBaseName { get; set; }

        /// <summary>
        ///     Признак того, что кнопка может быть в чекнутом состоянии.
        /// </summary>
        protected bool Checkable { get; set; }

        /// <summary>
        ///     Конструктор стиля.
        /// </summary>
        public ButtonStyle() : this(DEFAULT_MATERIAL_BASE_NAME, false)
        {
        }

        /// <summary>
        ///     Конструктор стиля.
        /// </summary>
        /// <param name="materialBaseName">Базовое имя материала.</param>
        /// <param name="checkable">Признак того, что кнопка может быть в чекнутом состоянии.</param>
        public ButtonStyle(string materialBaseName, bool checkable)
        {
            // Null or empty base names are rejected, so every name that is built starts with a
            // non-empty base.
            MaterialBaseName = Guard.ArgumentNotNullOrEmpty(materialBaseName, "materialBaseName");
            Checkable = checkable;
        }

        #region IBillboardStyle members

        /// <inheritdoc />
        public virtual string GetMaterialName(ISceneEntity billboard)
        {
            var button = billboard as Button;
            if (button == null)
            {
                // Entities that are not a Button get an empty material name.
                return "";
            }
            var materialNameBuilder = new StringBuilder(MaterialBaseName);
            materialNameBuilder.Append(DELIMITER);
            if (!button.IsEnabled)
            {
                materialNameBuilder.Append(DISABLED_PROPERTY_NAME);
            }
            else
            {
                // A style that is not checkable ignores IsChecked entirely.
                var isChecked = Checkable && button.IsChecked;
                if (isChecked)
                {
                    materialNameBuilder.Append(ButtonState.Checked);
                }
                // Pressed wins over hovered, and the pressed or hovered suffix comes after the
                // checked one. Normal is added only when the button is neither checked, pressed
                // nor hovered. With base "Button", a disabled button gives "Button/Disabled"
                // whatever its other flags; a checked and hovered button gives "Button/" followed
                // by the Checked text and then the Hovered text.
                if (button.IsPressed)
                {
                    materialNameBuilder.Append(ButtonState.Pressed);
                }
                else if (button.IsHovered)
                {
                    materialNameBuilder.Append(ButtonState.Hovered);
                }
                else if (!isChecked)
                {
                    materialNameBuilder.Append(ButtonState.Normal);
                }
            }
            return materialNameBuilder.ToString();
        }

        #endregion
    }
}
