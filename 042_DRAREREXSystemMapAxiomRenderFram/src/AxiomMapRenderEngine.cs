/*
 * Creates and tears down the Axiom rendering setup behind a map view. The Axiom Root and the map
 * scene manager factory are static, so every engine instance shares them. The first Initialize
 * call builds them and loads the theme resources. Later calls only add this instance's own render
 * window, scene manager, camera and MapScene. Instances are counted in a static list, and
 * disposing the last one releases the shared Root. Scene and RenderTarget stay null until
 * Initialize has run.
 */
using System;
using System.Collections.Generic;
using Axiom.Collections;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Math;
using Axiom.FileSystem;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.System.Map.AxiomRenderFramework.Archive;
using DRAREREX.Framework.UI.Component;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    using Utility = Axiom.Math.Utility;
	///<summary>
	/// Графическая машина отображения плана.
	///</summary>
	public class AxiomMapRenderEngine : DisposableObject, IMapRenderEngine
	{
		private const string DEFAULT_THEME_FILE = "Default.zip";
		///<summary>Имя группы ресурсов темы, ресурсы которой загружаются по умолчанию при запуске графической машины.</summary>
		public const string DEFAULT_THEME_RESOURCE_GROUP_NAME = "DefaultThemeResourceGroup";

		///<summary>
		/// Имя графического материала, отображаемого в качестве фона, независимо от позиции камеры.
		///</summary>
		public const string TRANSPARENT_BACKGROUND_MATERIAL = "TransparentBackground";

		/// <summary>
		/// PI/9 radians is 20 degrees; it is used as the main camera's field of view.
		/// </summary>
		private static readonly float CAMERA_FIELD_OF_VIEW = (float)(Utility.PI / 9.0f);
		private const float CAMERA_NEAR_CLIP_DISTANCE = 1.0f;
		private const float CAMERA_FAR_CLIP_DISTANCE = 10000000000; // 10e+10f;is too large: x80070057

		private readonly IRenderingContext _renderingContext;
		/// <summary>
		/// Shared by all instances; null until the first Initialize, and null again after the last
		/// instance is disposed.
		/// </summary>
		private static Root _root;
		private static MapSceneManagerFactory _mapSceneManagerFactory;

		private MapScene _scene;
		private SceneManager _sceneManager;

		private readonly IMapAnimationSettings _animationSettings;
		private readonly IMapSystemFactory _mapSystemFactory;

		/// <summary>
		/// Live engines: added in the constructor and removed in dispose, whose count check decides
		/// when the shared Root can be released.
		/// </summary>
		private static readonly IList<AxiomMapRenderEngine> _instances = new List<AxiomMapRenderEngine>();

		static AxiomMapRenderEngine()
		{
			// Lets the animation helper turn a Vector3 into three floats and back; the reverse
			// direction reads indexes 0 to 2, so data must hold at least three values.
			AnimationHelper.RegisterSerializer<Vector3>(
				value => new[] {
					(float)value.x, (float)value.y, (float)value.z },
				data => new Vector3(
					data[0], data[1], data[2]));
		}

		///<summary>
		/// Инициализация графической машины.
		///</summary>
		///<param name="mapSystemFactory">Фабрика создания компонентов POI-плана.</param>
		///<param name="renderingContext">Контекст отрисовки.</param>
		///<param name="animationSettings">Настройки продолжительности и приращения анимации.</param>
		public AxiomMapRenderEngine(IMapSystemFactory mapSystemFactory, IRenderingContext renderingContext, IMapAnimationSettings animationSettings)
		{
			_instances.Add(this);

			_mapSystemFactory = Guard.ArgumentNotNull(mapSystemFactory, nameof(mapSystemFactory));

			_renderingContext = Guard.ArgumentNotNull(renderingContext, nameof(renderingContext));
			_animationSettings = Guard.ArgumentNotNull(animationSettings, nameof(animationSettings));
		}

		#region IMapRenderEngine members

		///<inheritdoc/>
		public IMapRenderTarget RenderTarget { get; private set; }

		///<inheritdoc/>
		public IMapScene Scene => _scene;

		///<inheritdoc/>
		public void Initialize()
		{
			// The first engine builds the shared Root; every later one reuses it and only creates
			// its own scene and render target.
			if(_root == null)
			{
				firstTimeInitialization();
			}
			else
			{
				initializeSceneAndRenderTarget();
			}
		}

		#endregion IMapRenderEngine members

		///<inheritdoc/>
		protected override void dispose(bool disposeManagedResources)
		{
			if(!IsDisposed)
			{
				if(disposeManagedResources)
				{
					// The scene is disposed before its scene manager is destroyed, because the
					// MapScene was constructed with that manager.
					if (_scene != null)
					{
						_scene.Dispose();
						_scene = null;
					}
					if(_sceneManager != null)
					{
						Root.Instance.DestroySceneManager(_sceneManager);
						_sceneManager = null;
					}

					if(RenderTarget != null)
					{
						RenderTarget.Dispose();
						RenderTarget = null;
					}

					_instances.Remove(this);
					// Only the last live instance releases the shared state: the factory is
					// removed while Root still exists, then Root is disposed and nulled so a later
					// Initialize rebuilds everything.
					if (_instances.Count == 0 && _root != null)
					{
						if (_mapSceneManagerFactory != null)
						{
							_root.RemoveSceneManagerFactory(_mapSceneManagerFactory);
							_mapSceneManagerFactory = null;
						}
						_root.Dispose();
						_root = null;
					}
				}
			}


			base.dispose(disposeManagedResources);
		}

		private void firstTimeInitialization()
		{
			_root = new Root();
			// Resource locations and the archive factory are registered before Root.Initialize and
			// well before InitializeAllResourceGroups runs at the end.
			setupResources();
			// Takes whichever render system Axiom registered first; there is no selection by name.
			_root.RenderSystem = _root.RenderSystems[0];

			// false means Root creates no automatic window; each engine creates its own window in
			// initializeSceneAndRenderTarget.
			_root.Initialize(false, "");

			// Registered before initializeSceneAndRenderTarget, which asks for a scene manager by
			// its type name.
			_mapSceneManagerFactory = new MapSceneManagerFactory();
			_root.AddSceneManagerFactory(_mapSceneManagerFactory);

			initializeSceneAndRenderTarget();

			// По умолчанию используем 5 mip-уровней, как в минимапах.
			TextureManager.Instance.DefaultMipmapCount = 5;

			// Runs after the mipmap default is set and after the first scene exists.
			ResourceGroupManager.Instance.InitializeAllResourceGroups();
		}

		/// <summary>
		/// Инициализация сцены.
		/// </summary>
		private void initializeSceneAndRenderTarget()
		{
			// Setup main camera & viewport
			// Create the default render window
			NamedParameterList renderWindowParams = new NamedParameterList();
			renderWindowParams.Add("renderingContext", _renderingContext);
			// A new GUID as the name keeps the windows of several engines from clashing, and
			// 256×256 is only the starting size; the rendering context reaches the render system
			// through the named parameter list.
			var renderWindow = Root.Instance.CreateRenderWindow(Guid.NewGuid().ToString(), 256, 256, false, renderWindowParams);
			// Not auto-updated, so Root's own frame loop does not render this window and it has to
			// be updated explicitly.
			renderWindow.IsAutoUpdated = false;
			// create a new generic scene manager type we registered
			_sceneManager = Root.Instance.CreateSceneManager("MapSceneManager");
			var camera = createCamera();

			var drawing = _mapSystemFactory.CreateAxiomMapSurface();
			_scene = new MapScene(camera, _sceneManager, drawing, _animationSettings);
			new SceneCameraUpdateStrategy(_scene).Activate();

			// One viewport covering the whole window (left 0, top 0, width 1, height 1, z-order 0)
			// for the main camera.
			Viewport viewport = renderWindow.AddViewport(camera, 0, 0, 1, 1, 0);
			viewport.BackgroundColor = ColorEx.Black;

			RenderTarget = new MapRenderTarget(renderWindow);
		}

		/// <summary>
		/// Установка параметров ресурсов.
		/// </summary>
		private void setupResources()
		{
			ResourceGroupManager.Instance.AddResourceLocation(getThemeFileLocation(), "ZipFile", DEFAULT_THEME_RESOURCE_GROUP_NAME, false, false);

			ArchiveManager.Instance.AddArchiveFactory(new ResourceArchiveFactory());
			// The "Resource" archive type is known only because ResourceArchiveFactory was added
			// on the line before.
			ResourceGroupManager.Instance.AddResourceLocation("ResourceManager", "Resource", DEFAULT_THEME_RESOURCE_GROUP_NAME, false, false);
		}

		/// <summary>
		/// Имя файла из которого подгружать стандартную тему для отображения плана
		/// </summary>
		private string getThemeFileLocation()
		{
			string assemblyName = GetType().Assembly.GetName().Name;
			// For an assembly named Map this yields "Map.dll|Map.Themes.Default.zip".
			return string.Format("{0}.dll|{0}.Themes.{1}", assemblyName, DEFAULT_THEME_FILE);
		}

		/// <summary>
		/// Создание камеры.
		/// </summary>
		/// <returns>Созданная камера.</returns>
		private Camera createCamera()
		{
			var camera = _sceneManager.CreateCamera("MainCamera");
			camera.Near = CAMERA_NEAR_CLIP_DISTANCE;
			camera.Far = CAMERA_FAR_CLIP_DISTANCE;
			// The aspect ratio follows the viewport size, so a window resize needs no manual
			// camera update.
			camera.AutoAspectRatio = true;

			camera.FieldOfView= (Radian)CAMERA_FIELD_OF_VIEW;
			return camera;
		}

		///<summary>
		/// Создание фрустумы.
		///</summary>
		///<param name="fov">Угол обзора.</param>
		///<returns>Фрустума, созданная по заданному набору параметров.</returns>
		public static Frustum CreateFrustum(double fov)
		{
			var frustum = new Frustum();
			frustum.Near = CAMERA_NEAR_CLIP_DISTANCE;
			frustum.Far = CAMERA_FAR_CLIP_DISTANCE;
			// Gives the frustum a parent node that belongs to no scene manager.
			new SceneNode(null).AttachObject(frustum);

			// fov is taken in radians.
			frustum.FieldOfView = (Radian)fov;
			return frustum;
		}
	}
}
