using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts
{
    /// <summary>
    /// Immutable monitor description: the screen, its layout, main-form and active flags, and its
    /// place in the shared virtual layout.
    /// </summary>
    public struct Monitor
    {
        /// <summary>
        /// Экран
        /// </summary>
        public readonly Screen Screen;

        /// <summary>
        /// Текущая раскладка
        /// </summary>
        public readonly ILayout Layout;

        /// <summary>
        /// Является ли данным монитор MainForm?
        /// </summary>
        public readonly bool IsMainForm;

        /// <summary>
        /// Является ли данным монитор активным?
        /// </summary>
        public readonly bool IsActive;

        /// <summary>
        /// Расположение монитора в единой виртуальной раскладке
        /// </summary>
        public readonly RectangleF Bounds;

        /// <summary>
        /// Конструктор монитора.
        /// </summary>
        /// <param name="screen"></param>
        /// <param name="layout"></param>
        /// <param name="isMainForm"></param>
        /// <param name="isActive"></param>
        /// <param name="bounds"></param>
        public Monitor(Screen screen, ILayout layout, bool isMainForm, bool isActive, RectangleF bounds)
        {
            Screen = screen;
            Layout = layout;
            IsMainForm = isMainForm;
            IsActive = isActive;
            // Every readonly field must be assigned here, because a struct constructor has to set
            // all of its fields.
            Bounds = bounds;
        }
    }
}
