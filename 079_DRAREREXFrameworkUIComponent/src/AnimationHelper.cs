/*
 * Keeps a per-type registry of converters between a value and a float array, so animations can
 * interpolate any registered type component by component. The static constructor registers float,
 * double (narrowed to float) and DigitalZoomParameters, stored as zoom point X, zoom point Y and
 * zoom value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Component
{
    public static class AnimationHelper
    {
        public class Serializer<T>
        {
            public Func<T, float[]> Save;
            public Func<float[], T> Load;
        }

        public static readonly TimeSpan DEFAULT_ANIMATION_TIME = TimeSpan.FromMilliseconds(500);

        private static readonly Dictionary<Type, object> _serializers = new Dictionary<Type, object>();

        static AnimationHelper()
        {
            RegisterSerializer<float>(value => new []{value}, data => data[0]);
            RegisterSerializer<double>(value => new []{(float)value}, data => data[0]);
            RegisterSerializer<DigitalZoomParameters>(value => new []{value.ZoomPoint.X,  value.ZoomPoint.Y, value.ZoomValue}, 
                                                       data => new DigitalZoomParameters(new PointF(data[0], data[1]), data[2]));
        }

        public static Serializer<T> GetSerializer<T>()
        {
            // The dictionary indexer throws KeyNotFoundException for a type that was never
            // registered.
            return _serializers[typeof(T)] as Serializer<T>;
        }

        public static void RegisterSerializer<T>(Func<T, float[]> save, Func<float[], T> load)
        {
            // The first registration for a type wins; later ones are ignored without error.
            if(_serializers.ContainsKey(typeof(T))) return;
            _serializers.Add(typeof(T), new Serializer<T>{ Save = save, Load = load });
        }
    }
}
