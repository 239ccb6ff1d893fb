/*
 * Shows an entity as an SVG marker inside a container widget, with an animated scale that drives
 * the marker's size. The constructor stores the entity, builds the marker through the overridable
 * CreateSvgWidget, and then builds a stack layout that subclasses can extend. Because these
 * virtual calls run inside the base constructor, subclass overrides run before the subclass
 * constructor body. Each scale change is copied to the marker and then triggers Update through
 * Guard.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal abstract class BaseMarkerEntityWidget<T> : ContainerWidget
    {
        protected const string STATE_NORMAL = "Normal";
        protected const string STATE_HOVER = "Hover";
        protected const string STATE_ALERT = "Alert";
        protected const string STATE_INACTIVE = "Inactive";
        protected const string STATE_DISCONNECTED = "Disconnected";
        protected const string STATE_ON = "On";
        protected const string STATE_OFF = "Off";
        /// <summary>
        /// Scale values for selected and unselected markers, so an unselected marker is drawn at
        /// 0.88 of its selected size.
        /// </summary>
        protected const double SELECTED_SCALE = 1;
        protected const double NORMAL_SCALE = 0.88;


        protected bool LastSelected;
        protected NoRecursionGuard Guard;

        public abstract void Update();
        protected abstract string GetImageName(string name);

        protected SvgWidget Marker { get; }

        protected BaseMarkerEntityWidget(T entity)
        {
            Entity = entity;
            AutoSize = true;
            Scale = new AnimatedProperty<double>(ScaleChanged);
            Marker = CreateSvgWidget();
            Marker.Clip = Box.NORMALIZED;
            createLayout();
        }

        /// <summary>
        /// Создает svg-виджет маркера
        /// </summary>
        /// <returns>svg-виджет маркера</returns>
        protected virtual SvgWidget CreateSvgWidget()
        {
            return new SvgWidget("");
        }
        protected T Entity { get; }

        protected AnimatedProperty<double> Scale { get; }

        protected virtual void ScaleChanged()
        {
            // The marker is rescaled before Update runs, so Update already sees the new scale.
            Marker.Scale = Scale.Value;
            Guard.Exec(Update);
        }

        /// <summary>
        /// Hook for adding items to the stack after the marker, which is always its first item; the
        /// default adds nothing. It is called from the base constructor, so fields that the
        /// subclass constructor assigns are still unset here.
        /// </summary>
        protected virtual void ExtendLayout(StackLayout stack)
        {
            
        }

        private void createLayout()
        {
            var stack = new StackLayout();
            stack.Items.Add(Marker);

            ExtendLayout(stack);

            Layout = stack;
        }
    }
}
