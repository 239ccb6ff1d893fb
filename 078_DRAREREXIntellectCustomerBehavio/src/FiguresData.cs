/*
 * Describes the XML form of polygon data: a FiguresData root holds Figure elements, and each
 * figure holds Vertex elements with float X and Y, which DetectorHeatMap flattens into points.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DRAREREX.Intellect.CustomerBehavior.Models
{
    [XmlRoot(ElementName = "FiguresData")]
    public class FiguresData
    {
        [XmlElement(ElementName = "Figure")]
        public List<Figure> Figures { get; set; }
    }

    public class Figure
    {
        [XmlElement(ElementName = "Vertex")]
        public List<Point> Points { get; set; }
    }

    public class Point
    {
        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create each Vertex while
        /// deserializing.
        /// </summary>
        public Point()
        {
        }

        [XmlElement(ElementName = "X")]
        public float X { get; set; }

        [XmlElement(ElementName = "Y")]
        public float Y { get; set; }
    }
}
