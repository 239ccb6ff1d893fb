using System;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
    /// <summary>
    /// The older detector-engine node's detector builder (DetectorEngineConfigurableObject; the built DetectorBuilder
    /// makes a node's detectors from its unit's factories): its menu offers a detector of the engine's type, made through
    /// the engine's detectors factory method, and tells the new detector's uid.
    /// </summary>
    public class DetectorEngineDetectorBuilder
    {
        private readonly IDetectorEngine _engine;

        public DetectorEngineDetectorBuilder(IDetectorEngine engine)
        {
            _engine = Guard.ArgumentNotNull(engine, "engine");
        }

        public event DataEventHandler<string> DetectorCreated;

        public ContextMenu CreateDetectorRequest()
        {
            var menu = new ContextMenu();
            var item = new MenuItem(_engine.TypeDisplayName);
            item.Click += item_Click;
            item.Enabled = _engine.IsDetectorCreationAllowed();
            menu.MenuItems.Add(item);
            return menu;
        }

        private void item_Click(object sender, EventArgs e)
        {
            try
            {
                string uid = null;
                _engine.Detectors.CreateFactoryMethod().Create(parameters =>
                {
                    if (parameters.Type == typeof(IDetector2))
                        uid = parameters.Uid;
                });
                if (uid != null)
                    CallHelper.Call(DetectorCreated, this, uid);
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[DetectorEngineDetectorBuilder] Can't create a detector.");
            }
        }
    }
}
