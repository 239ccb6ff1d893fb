using System.Drawing;


namespace Setup.Theme
{
    /// <summary>
    /// Фабрика для изменения светлого и темного стиля
    /// </summary>
    public static class StyleFactory
    {
        static Style style = null;

        /// <summary>
        /// The style is created on the first call, and every later caller shares that same
        /// instance.
        /// </summary>
        public static IStyle GetStyle()
        {
            if (style == null)
            {
                style = MakeSuitableStyle();
            }
            return style;
        }

        /// <summary>
        /// Always returns the light style. MakeDark is never selected from here, so changing this
        /// line alone switches every caller.
        /// </summary>
        private static Style MakeSuitableStyle()
        {
            //Применяем только светлый стиль. Для темного не проработано, т.к. не работает корректно анимация экрана WaitDialog
            return MakeLight();
        }

        private static Style MakeLight()
        {
            return new Style()
            {
                TitleForeColor = SystemColors.ControlText
            };
        }

        private static Style MakeDark()
        {
            return new Style()
            {
                TitleForeColor = Color.White
            };
        }
    }
}
