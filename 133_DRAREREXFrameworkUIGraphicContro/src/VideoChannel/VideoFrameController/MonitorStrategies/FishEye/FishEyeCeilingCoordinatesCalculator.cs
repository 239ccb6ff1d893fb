namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye
{
    using global::System;
    using global::System.Drawing;

    /// <summary>
    /// Вычисляетор координат для стратегии "потолочная камера" у FishEye.
    /// </summary>
    public class FishEyeCeilingCoordinatesCalculator : FishEyeBaseCoordinatesCalculator
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        public FishEyeCeilingCoordinatesCalculator(FishEyeDewarpController dewarpController) : base(dewarpController)
        {
        }

        /// <summary>
        /// Вычисляет значения для GetPanTilt по входной точке.
        /// </summary>
        /// <param name="inputVideoPoint">Входная точка.</param>
        /// <param name="panValue">Значение PAN.</param>
        /// <param name="tiltValue">Значение TILT.</param>
        public override void GetPanTiltByInputVideoPoint(Point inputVideoPoint, out float panValue, out float tiltValue)
        {
            // Pan is measured around the image centre shifted by the mesh offset, so it matches
            // the centre used in GetInputPointByCameraPosition.
            Point zeroPanPoint = new Point(InputVideoSize.Width / 2, InputVideoSize.Height / 2) + MeshCenterOffset;
            // The angle is negated so that pan grows in the opposite direction to the angle from
            // the OY vector.
            panValue = -GetAngleByVectorOY(zeroPanPoint, inputVideoPoint);
            tiltValue = CalcTiltByInputPointWithFixedOxZeroTiltPoint(inputVideoPoint, panValue);
        }

        /// <summary>
        /// Вычисляет точку в выходном окне видео по выходным координатам движения PTZ.
        /// </summary>
        /// <param name="newPointPan">Координата PAN.</param>
        /// <param name="newPointTilt">координата TILT.</param>
        /// <returns>Точка в выходном окне видео.</returns>
        public override Point GetOutputPointByCameraPosition(float newPointPan, float newPointTilt)
        {
            // The angle is measured from the 90-degree axis relative to the current Pan. A point
            // at the current pan therefore lands straight above the zero point.
            double angleZoom = ToRadians(90 - newPointPan + Pan);

            float distance = (float)CalculateOglZoomByValue(OutputVideoSize.Height);

            // The zero point is shifted vertically in proportion to the current Tilt over the zoom
            // distance.
            int offset = Convert.ToInt32((OutputVideoSize.Height * Tilt) / distance);
            Point zeroPoint = new Point(OutputVideoSize.Width / 2, OutputVideoSize.Height / 2) + new Size(0, offset);

            // The distance from the zero point grows linearly with tilt and is scaled by the
            // output height over the zoom distance.
            int tmpDistance = Convert.ToInt32(newPointTilt * OutputVideoSize.Height / distance);
            int outputPointX = zeroPoint.X + Convert.ToInt32(tmpDistance * Math.Cos(angleZoom));
            int outputPointY = zeroPoint.Y - Convert.ToInt32(tmpDistance * Math.Sin(angleZoom));
            return new Point(outputPointX, outputPointY);
        }

        /// <summary>
        /// Вычисляет значения для GetPanTilt по выходной точке.
        /// </summary>
        /// <param name="outVideoPoint">Выходная точка.</param>
        /// <param name="panValue">Значение PAN.</param>
        /// <param name="tiltValue">Значение TILT.</param>
        public override void GetPanTiltByOutVideoPoint(Point outVideoPoint, out float panValue, out float tiltValue)
        {
            Point start;
            tiltValue = CalcTiltByOutPointWithFixedOxZeroTiltPoint(outVideoPoint, out start);

            float angle = GetAngleByVectorOY(start, outVideoPoint);
            // Pan is taken relative to the current view's Pan, with the angle negated as in the
            // input-point case.
            panValue = Pan + (-angle);
        }

        /// <summary>
        /// Получить входную точку по координатам PTZ.
        /// </summary>
        /// <param name="pan">Координата PAN.</param>
        /// <param name="tilt">Координата TILT .</param>
        /// <returns>Входная точка.</returns>
        public override Point GetInputPointByCameraPosition(float pan, float tilt)
        {
            double angle = ToRadians((-pan) + 90);
            double tiltRadian = ToRadians(tilt);

            // The radius is sin(tilt) times half the input height. For example, a tilt of 90 on a
            // 1000-pixel-high image gives 500. Abs keeps the radius non-negative when tilt is
            // negative.
            int dist = Math.Abs(Convert.ToInt32(Math.Sin(tiltRadian) * InputVideoSize.Height / 2));

            int inputPointX = InputVideoSize.Width / 2 + Convert.ToInt32(dist * Math.Cos(angle));
            // Y is subtracted because screen Y grows downward, while the angle is measured
            // counterclockwise.
            int inputPointY = InputVideoSize.Height / 2 - Convert.ToInt32(dist * Math.Sin(angle));

            return (new Point(inputPointX, inputPointY) + MeshCenterOffset);
        }
    }
}
