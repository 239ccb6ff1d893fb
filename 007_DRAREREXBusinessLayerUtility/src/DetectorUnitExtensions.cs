using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Предоставляет методы расширения для узла детектора
    /// </summary>
    public static class DetectorUnitExtensions
    {
        /// <summary>
        /// Возвращает коллекцию визуальных элементов детектора
        /// </summary>
        public static IUnitCollection<IVisualElement> GetVisualElements(this IDetector2 detector)
        {
            // The detector must also implement IConfigurable; otherwise this cast throws
            // InvalidCastException.
            var settings = ((IConfigurable)detector).GetSettings();
            return settings.GetPropertyValue<IUnitCollection<IVisualElement>>("VisualElements");
        }

        /// <summary>
        /// Возвращает коллекция масок, исключая маску, указанную в качестве аргумента
        /// </summary>
        /// <param name="detector">Детектор</param>
        /// <param name="excludedElement">Маска, которую не нужно добавлять в коллекцию</param>
        public static ICollection<Mask> GetAllMaskCollectionExcludeElement(this IDetector2 detector, IVisualElement excludedElement)
        {
            IList<Mask> maskCollectionExclude = new List<Mask>();
            if (detector == null) return maskCollectionExclude;
            try
            {
                foreach (var element in GetVisualElements(detector))
                {
                    // Elements whose uid matches excludedElement are skipped; a null
                    // excludedElement excludes nothing.
                    if (compareElements(element, excludedElement)) continue;
                    var image = element as IImageMask;
                    // Only image masks are collected; every other kind of visual element is
                    // ignored.
                    if (image == null) continue;

                    bool[,] mask = image.Data;
                    maskCollectionExclude.Add(new Mask(mask));
                }
            }
            catch (NullReferenceException)
            {}

            return maskCollectionExclude;
        }

        /// <summary>
        /// Возвращает коллекцию линий и их направлений, за исключением переданого в качестве аргумента
        /// </summary>
        /// <param name="detector">Детектор</param>
        /// <param name="excludedElement">Линия, которую не нужно добавлять в коллекцию</param>
        public static ICollection<Pair<IList<PointF>, LineDirection>> GetAllLineCollectionExcludeElement(this IDetector2 detector, IVisualElement excludedElement)
        {
            IList<Pair<IList<PointF>, LineDirection>> linePairs = new List<Pair<IList<PointF>, LineDirection>>();

            if (detector == null) return linePairs;

            try
            {
                foreach (var element in GetVisualElements(detector))
                {
                    if (compareElements(element, excludedElement)) continue;
                    var line = element as IPolyline;

                    // Polylines with a normal direction count as lines; those without one are
                    // treated as zones by GetAllZoneCollectionExcludeElement.
                    if (line == null || !line.HasNormalDirection)
                        continue;

                    // Missing points become an empty list, so every collected line still has a
                    // point collection.
                    var pointCollection = line.Points ?? new List<PointF>();
                    LineDirection direction = detector.GetLineDirectionBy(line.NormalDirection);
                    linePairs.Add(new Pair<IList<PointF>, LineDirection>(pointCollection, direction));
                }
            }
            catch (NullReferenceException)
            {}

            return linePairs;
        }

        /// <summary>
        /// Возвращает коллекцию прямоугольников, исключая переданный в качестве аргумента
        /// </summary>
        /// <param name="detector">детектор</param>
        /// <param name="excludedElement">элемент, который не нужно добавлять в коллекцию</param>
        public static ICollection<RectangleF> GetAllRectangleCollectionExcludeElement(this IDetector2 detector, IVisualElement excludedElement)
        {
            IList<RectangleF> rectCollection = new List<RectangleF>();
            if (detector == null) return rectCollection;

            // Unlike the other collectors, this loop has no NullReferenceException handler, so
            // such errors reach the caller.
            foreach (var element in GetVisualElements(detector))
            {
                if (compareElements(element, excludedElement)) continue;
                var rect = element as IRectangle;
                if (rect != null)
                    rectCollection.Add(rect.Shape);
            }

            return rectCollection;
        }

        /// <summary>
        /// Возвращает коллекцию зон
        /// </summary>
        /// <param name="excludedElement">Элемент, который не нужно добавлять в коллекцию</param>
        public static ICollection<IList<PointF>> GetAllZoneCollectionExcludeElement(this IDetector2 detector, IVisualElement excludedElement)
        {
            ICollection<IList<PointF>> result = new List<IList<PointF>>();

            if (detector == null) return result;

            try
            {
                foreach (var element in GetVisualElements(detector))
                {
                    if (compareElements(element, excludedElement)) continue;
                    var polyline = element as IPolyline;

                    // This is the inverse of the line filter: only polylines without a normal
                    // direction are zones.
                    if (polyline == null || polyline.HasNormalDirection)
                        continue;

                    var pointCollection = polyline.Points ?? new List<PointF>();

                    // The points are copied into a new list, so changing the result does not alter
                    // the element's own points.
                    result.Add(new List<PointF>(pointCollection));
                }
            }
            catch (NullReferenceException) 
            {}

            return result;
        }

        /// <summary>
        /// Определяет, представляет ли константа <see cref="NormalDirection"/>
        /// ту же линию, что и константа <see cref="LineDirection"/>
        /// </summary>
        /// <remarks>
        /// <para><see cref="NormalDirection"/> - лицевая сторона линии.</para>
        /// <para><see cref="LineDirection"/> - как показывает вектор нормали: <br/>
        /// OneWay - только слева на право <br/>
        /// ReverseWay - только справа на лево </para>
        /// </remarks>
        /// <param name="detector">Объект устройства</param>
        /// <param name="normalDirection">Значение из перечисления <c>NormalDirection</c></param>
        /// <returns>Направление линии</returns>
        public static LineDirection GetLineDirectionBy(this IDetector2 detector, NormalDirection normalDirection)
        {
            // None is only logged and then treated the same as Bidirectional.
            if (normalDirection == NormalDirection.None)
                Log.Debug("[DetectorSettingsAdapter]: Polyline has uninitialized normalDirection property.");
            var result = LineDirection.Both;
            // Left maps to OneWay and Right to ReverseWay; GetNormalDirectionBy is the
            // inverse, apart from None, which comes back as Bidirectional.
            switch (normalDirection)
            {
                case NormalDirection.Bidirectional:
                case NormalDirection.None:
                    result = LineDirection.Both;
                    break;
                case NormalDirection.Left:
                    result = LineDirection.OneWay;
                    break;
                case NormalDirection.Right:
                    result = LineDirection.ReverseWay;
                    break;
                default:
                    // Any value outside the named members goes to the guard instead of silently
                    // returning Both.
                    Guard.ThrowValueNotSupported(normalDirection, "NormalDirection");
                    break;
            }
            return result;
        }

        /// <summary>
        /// Сопоставляет объекты <see cref="LineDirection"/> и <see cref="NormalDirection"/>
        /// </summary>
        /// <param name="detector">Детектор</param>
        /// <param name="lineDirection">Направление линии</param>
        /// <returns>Перечисление <see cref="NormalDirection"/></returns>
        public static NormalDirection GetNormalDirectionBy(this IDetector2 detector, LineDirection lineDirection)
        {
            var direction = NormalDirection.Bidirectional;
            // Each LineDirection is mapped back to the NormalDirection that GetLineDirectionBy
            // turns into it.
            switch (lineDirection)
            {
                case LineDirection.Both:
                    direction = NormalDirection.Bidirectional;
                    break;
                case LineDirection.OneWay:
                    direction = NormalDirection.Left;
                    break;
                case LineDirection.ReverseWay:
                    direction = NormalDirection.Right;
                    break;
                default:
                    Guard.ThrowValueNotSupported(lineDirection, "Direction");
                    break;
            }

            return direction;
        }

        /// <summary>
        /// Возвращает встроенный визуальный элемент или <c>null</c>, если не присутствует ни одного
        /// встроенного визуального элемента
        /// </summary>
        public static IVisualElement GetEmbeddedVisualElement(this IDetector2 detector)
        {
            // Returns the first embedded element; a null detector gives null rather than an
            // exception.
            return detector == null ? null : GetVisualElements(detector).FirstOrDefault(visualElement => visualElement.IsEmbedded);
        }

        /// <summary>
        /// The embedded visual element of a detector engine's unit, or null (111's older detector-engine node).
        /// </summary>
        public static IVisualElement GetEmbeddedVisualElement(this IDetectorUnit unit)
        {
            return unit == null ? null : unit.VisualElements.FirstOrDefault(visualElement => visualElement.IsEmbedded);
        }

        private static bool compareElements(IVisualElement firstElement, IVisualElement secondElement)
        {
            // Elements match by uid, not by reference, and a null on either side never matches.
            return (secondElement != null) && (firstElement != null) && (firstElement.GetUid() == secondElement.GetUid());
        }
    }
}
