/*
 * Converts between pixel points on the round input video, pan and tilt angles in degrees, and
 * points on the dewarped output video. The forward mapping treats the input frame as the face of a
 * unit sphere, lifts each point onto it and projects it with the renderer's view and projection
 * matrices. The reverse mapping builds a ray from an output point through the inverted
 * view-projection matrix, intersects it with a sphere at the origin and turns the hit point into
 * angles with arcsine. The matrix fields are shared state, refreshed from VideoRenderer by
 * getVideoMatrixes before every use, so results follow the renderer's current camera.
 */
using System;
using System.Drawing;
using OpenTK;
using Ray = Axiom.Math.Ray;
using Real = Axiom.Math.Real;
using Sphere = Axiom.Math.Sphere;
using Vector3 = Axiom.Math.Vector3;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye
{
    public class FishEyeWallCoordinatesCalculator : FishEyeBaseCoordinatesCalculator
    {
        #region Fields

        /// <summary>
        /// Matrices as filled in by the renderer.
        /// </summary>
        private Matrix4 _viewMatrixTK;
        private Matrix4 _projectionMatrixTK;

        /// <summary>
        /// Copies of the same values in Axiom's type, for Axiom's ray and sphere math.
        /// </summary>
        private Axiom.Math.Matrix4 _viewMatrix;
        private Axiom.Math.Matrix4 _projectionMatrix;

        /// <summary>
        /// Number of quarter turns applied to screen coordinates in GetCameraToViewportRay; odd
        /// values also flip the Y axis.
        /// </summary>
        private int OrientationMode;

        #endregion Fields

        #region Cstr

        public FishEyeWallCoordinatesCalculator(FishEyeDewarpController dewarpController) : base(dewarpController)
        { 
        }        
        
        #endregion Cstr

        #region Methods
        public override void GetPanTiltByInputVideoPoint(Point inputVideoPoint, out float panValue, out float tiltValue)
        {
            Point center;
            float x, y;

            // The offset divided by half the frame size runs from -1 to 1 edge to edge, so asin
            // gives -90 to 90 degrees; width 1000 and X 750 give 250 / 500 = 0.5, a pan of 30.
            // Tilt is negated because screen Y grows downward. Points outside the frame give a
            // ratio beyond ±1, and Math.Asin returns NaN.
            center = new Point(InputVideoSize.Width / 2, InputVideoSize.Height / 2);
            x = inputVideoPoint.X - center.X;
            y = inputVideoPoint.Y - center.Y;

            panValue = ToDegree((float)Math.Asin((double)(x / center.X)));
            tiltValue = ToDegree((float)Math.Asin((double)(-y / center.Y)));
        }

        public override Point GetInputPointByCameraPosition(float pan, float tilt)
        {
            // Only pan is used: the point is placed on a circle around the frame centre at that
            // angle from the positive X axis, so pan 0 gives (W/2 + H, H/2) and positive angles
            // turn downward on screen.
            var radians = ToRadians(pan);
            int r, x, y;

            r = InputVideoSize.Height; //вместо радиуса будем использовать единственный размер, доступный нам.
            x = (InputVideoSize.Width / 2) + Convert.ToInt32(r * Math.Cos(radians));
            y = (InputVideoSize.Height / 2) + Convert.ToInt32(r * Math.Sin(radians));

            return new Point(x, y);
        }

        /// <summary>
        /// Получаем координаты повёрнутой точки
        /// </summary>
        /// <param name="newPointPan">Величина угла поворота по градусам</param>
        /// <returns>Координаты точки на плоскости</returns>
        public override Point GetOutputPointByCameraPosition(float newPointPan, float newPointTilt)
        {
            // The same radius, half the output width, serves both axes, so tilt is scaled by width
            // too; width 800 and pan 30 give x = 400 + 200.
            Point center = new Point(OutputVideoSize.Width / 2, OutputVideoSize.Height / 2);
            int r = OutputVideoSize.Width / 2;

            int xNewPoint = Convert.ToInt32(r * Math.Sin(ToRadians(newPointPan)));
            int yNewPoint = Convert.ToInt32(r * Math.Sin(ToRadians(newPointTilt)));

            // Y is subtracted so positive tilt moves the point up.
            Point result = new Point(xNewPoint + center.X,
                                        -yNewPoint + center.Y);

            return result;
        }

        // отображение на выходное видео
        public override Point GetOutputVideoPointByInputVideoPoint(Point inputVideoPoint)
        {
            //вычисление матриц видео
            getVideoMatrixes();

            Point center, shift;
            float shiftNormalX, shiftNormalY;
    
            center = new Point(InputVideoSize.Width / 2, InputVideoSize.Height / 2);
            // X is mirrored (centre minus point) and Y flipped so up is positive, before both are
            // scaled to -1..1.
            shift = new Point(center.X - inputVideoPoint.X, -inputVideoPoint.Y + center.Y);
            
            //нормализация
            shiftNormalX = shift.X / (InputVideoSize.Width / 2f);
            // These offsets are then lifted onto the unit sphere's negative-Z half: offsets (0.6,
            // 0) give z -0.8. Corners outside the inscribed ellipse make the root's argument
            // negative and Math.Sqrt returns NaN.
            shiftNormalY = shift.Y / (InputVideoSize.Height / 2f);

            //формула сферы
            var shiftNormalZ = -(float)Math.Sqrt(1 - (shiftNormalX * shiftNormalX + shiftNormalY * shiftNormalY));

            //преобразуем мировые координаты точки в координаты на выходном видео.
            var test = project( new Vector4(shiftNormalX, shiftNormalY, shiftNormalZ, 0), _projectionMatrixTK, _viewMatrixTK, OutputVideoSize);

            //получаем точку на выходном видео
            var result = new Point((int)test.X, (int)test.Y);
            // The cast truncates toward zero.
            return result;
        }

        /// <summary>
        /// With W set to 0 the translation part of the matrices drops out, and no division by W is
        /// done. Clip-space -1..1 is mapped to 0..viewport, so X 0 lands at Width / 2; the halving
        /// is integer division.
        /// </summary>
        private Vector4 project(Vector4 objPos, Matrix4 projection, Matrix4 view, Size viewport)
        {
            Vector4 result = objPos;
            result = Vector4.Transform(result, Matrix4.Mult(view, projection));

            result.X = (result.X + 1) * (viewport.Width / 2);
            result.Y = (result.Y + 1) * (viewport.Height / 2);

            return result;
        }

        #endregion

        #region Обратный расчет

        /// <summary>
        /// Возвращает панораму и тилт на основании координат на выходном видео.
        /// </summary>
        /// <param name="outVideoPoint">Координаты на выходном видео</param>
        public override void GetPanTiltByOutVideoPoint(Point outVideoPoint, out float panValue, out float tiltValue)
        {
            // These shift angles are what the caller gets if the ray misses the sphere; a hit
            // overwrites both.
            getAngleShiftByOuterPoint(outVideoPoint, out panValue, out tiltValue);    // сначала считаем, на сколько мы отклонились от начальной.
            Ray greenRay;

            float radius = 2;
            // The output point is passed as fractions of the output size, 0..1 from the top-left
            // corner.
            GetCameraToViewportRay((float)outVideoPoint.X / OutputVideoSize.Width, (float)outVideoPoint.Y / OutputVideoSize.Height, out greenRay);

            // Hit coordinates divided by the radius are sines of the angles, which asin turns back
            // into degrees, with X and Y negated.
            var sphere = new Sphere(new Vector3(0, 0, 0), radius);

            // начальная точка мы ищем.
            var answer = greenRay.Intersects(sphere);

            Vector3 scenePoint;
            
            if (answer.Hit)
            {
                //находим мировые координаты точки, очищенные от панорамы и тилта.
                scenePoint = greenRay.GetPoint(answer.Distance);

                panValue = ToDegree((float)Math.Asin((double)-scenePoint.x / radius));  // выражаем его в нужном нам формате.
                tiltValue = ToDegree((float)Math.Asin((double)-scenePoint.y / radius));
            }
        }

        /// <summary>
        /// Вычисляет смещение панорамы и тилта по координатам на выходном видео
        /// </summary>
        /// <param name="testPoint">Координаты на выходном видео, используются для вычисления сдвига.</param>
        private void getAngleShiftByOuterPoint(Point testPoint, out float panShift, out float tiltShift)
        {
            // Pan and Tilt times output height over the zoom give the pixel offset of the camera's
            // centre from the output centre.
            float oglZoom = (float)CalculateOglZoomByValue(OutputVideoSize.Height);

            //таким способом мы получаем кол-во пикселов до камеры.
            int panMove = Convert.ToInt32(Pan * OutputVideoSize.Height / oglZoom);
            int tiltMove = Convert.ToInt32(Tilt * OutputVideoSize.Height / oglZoom);

            Point capA, capB;
            capA = new Point(OutputVideoSize.Width / 2, OutputVideoSize.Height / 2); // вычисляем центр
            capB = new Point(capA.X + panMove, capA.Y + tiltMove); // вычисляем смещение относительно центра.

            int dX = testPoint.X - capB.X;
            // Y is flipped so up is positive.
            int dY = -testPoint.Y + capB.Y;

            // The offset is divided by the full size, not half, so a point 200 px right on an 800
            // px wide output gives 0.25 and a pan shift of about 14.5 degrees.
            var sphereX = (float)dX / OutputVideoSize.Width;
            var sphereY = (float)dY / OutputVideoSize.Height;

            panShift = ToDegree(((float)Math.Asin(sphereX)));
            tiltShift = ToDegree(((float)Math.Asin(sphereY)));
        }

        ///<summary>
        /// Получение матриц видео
        ///</summary>
        private void getVideoMatrixes()
        {
            // The renderer fills both matrices, which are then copied into Axiom form, so both
            // representations always hold the same values.
            VideoRenderer.GetMatrixes(ref _viewMatrixTK, ref _projectionMatrixTK);
            _viewMatrix = convertToAxiomMatrix(_viewMatrixTK);
            _projectionMatrix = convertToAxiomMatrix(_projectionMatrixTK);
        }

        /// <summary>
        /// Конвертирует OpenTK управскую матрицу в Axiom.
        /// </summary>
        /// <param name="matrix">Матрица OpenTK</param>
        /// <returns>Матрица Axiom</returns>
        private Axiom.Math.Matrix4 convertToAxiomMatrix(Matrix4 matrix)
        {
            // Elements are copied one to one in the same order, with no transposition.
            var result = new Axiom.Math.Matrix4(matrix.M11, matrix.M12, matrix.M13, matrix.M14,
                                                          matrix.M21, matrix.M22, matrix.M23, matrix.M24,
                                                          matrix.M31, matrix.M32, matrix.M33, matrix.M34,
                                                          matrix.M41, matrix.M42, matrix.M43, matrix.M44
                );

            return result;
        }

        /// <summary>
        /// Преобразует координаты экрана в луч
        /// </summary>
        public void GetCameraToViewportRay(float screenX, float screenY, out Axiom.Math.Ray ray)
        {
            getVideoMatrixes();
            // Screen coordinates are in 0..1 from the top-left corner and are mapped back to world
            // space through the inverted combined matrix.
            var inverseVPMatrix = (_projectionMatrix * _viewMatrix).Inverse();

            // The original X is kept because screenX is overwritten before the Y formula, which
            // still needs the unrotated value.
            var screenx = (Axiom.Math.Real)screenX;
            var rotation = (Axiom.Math.Real)(OrientationMode * Math.PI * 0.5);
            // Rotates the point about the screen centre (0.5, 0.5) by OrientationMode quarter
            // turns; with mode 0 the coordinates pass through unchanged.
            screenX = (float)(Math.Cos(rotation) * (screenx - 0.5f) + Math.Sin(rotation) * (screenY - 0.5f) + 0.5f);

            screenY = (float)(Math.Sin(rotation) * (screenx - 0.5f) + Math.Cos(rotation) * (screenY - 0.5f) + 0.5f);
            if ((OrientationMode & 1) == 1)
            {
                screenY = 1f - screenY;
            }

            // To normalized device coordinates with Y flipped: screen (0.5, 0.5) becomes (0, 0),
            // and (0, 0) becomes (-1, 1).
            var nearX = (Axiom.Math.Real)((2.0f * screenX) - 1.0f);
            var nearY = (Axiom.Math.Real)(1.0f - (2.0f * screenY));

            // Points at depth -1 and 0 are unprojected; their difference, normalized, is the ray
            // direction, with the ray starting at the near point.
            var near = new Axiom.Math.Vector3(nearX, nearY, -1.0f);
            var far = new Axiom.Math.Vector3(nearX, nearY, 0.0f);

            Axiom.Math.Vector3 rayOrigin = inverseVPMatrix * near;
            Axiom.Math.Vector3 tmp = inverseVPMatrix * far;
            Axiom.Math.Vector3 rayDirection = tmp - rayOrigin;
            rayDirection.Normalize();

            ray = new Axiom.Math.Ray(rayOrigin, rayDirection);
        }

        private PointF projectPointToViewport(Axiom.Math.Vector3 scenePoint)
        {
            getVideoMatrixes();
            // The view matrix is applied as an affine transform, then the projection; clip X and Y
            // from -1..1 are mapped to 0..1 with Y flipped, so X 0 gives 0.5.
            Vector3 projection = _projectionMatrix * _viewMatrix.TransformAffine(scenePoint);

            PointF point = PointF.Empty;
            point.X = (float)(projection.x / (Real)2 + (Real)(0.5f));
            point.Y = (float)((Real)1 - (projection.y / (Real)2 + (Real)(0.5f)));

            return point;
        }
        #endregion
    }
}
