/*
 * Exposes named configuration nodes of a wrapped application config as streams or deserialized
 * objects. Reads go through GetNodeStream, which asks the node's UI object to load its common
 * config into a memory stream. Saves and removals run either on the caller's thread or as commands
 * queued on the AsyncCommandProcessor taken from the ServiceLocator. The constructor attaches to
 * each existing node's ConfigChanged and to the collection's CollectionChanged and relays both as
 * Changed with the node name; Dispose detaches these handlers. Sponsor host failures during load
 * or save raise ConnectionToSponsorHostBroken.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;

using ovNGP = garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NGP
{
    /// <summary>
    /// Provide access to the application configuration.
    /// </summary>
    public class ApplicationConfiguration : IApplicationConfiguration
    {
        /// <summary>
        /// Compared with the simple type name of an exception thrown while saving; a match
        /// refreshes the config and retries the save.
        /// </summary>
        private const string REVISION_EXPIRED_UPDATE_NEEDED = "RevisionExpiredUpdateNeeded";
        /// <summary>
        /// Raised when a load or save catches InvalidSponsorHostException; the load still returns
        /// null and the save only logs.
        /// </summary>
        public event EventHandler ConnectionToSponsorHostBroken;

        public ApplicationConfiguration( ovNGP.IApplicationConfig config )
        {
            // The field must be set before subscribing, because subscribing enumerates
            // _config.UIObjects.
            _config = Guard.ArgumentNotNull( config, "config" );
            // Subscribe its for add handler of local config Changed
            subscribeOnUIObjectCollectionEvents();
        }
        ///<summary>
        /// Some configuration (section) is changed
        ///</summary>
        ///<remarks>
        ///  Arguments consist from
        ///  <list type="bullet">
        ///    <item>Node name</item>
        ///  </list> 
        ///  Object Type - <see cref="System.String"/>
        ///</remarks>
        public event DataEventHandler<string> Changed;

        /// <summary>
        /// Free all resources if necessary
        /// </summary>
        public void Dispose()
        {
            // A second call returns here, so handlers are not removed twice.
            if ( this._isDisposed )
                return;

            // Unsubscribe. It is important for remove handler from Local Config
            unsubscribeFromUIObjectCollectionEvents();

            _isDisposed = true;
        }
        /// <summary>
        /// Load configuration from local disk storage.
        /// </summary>
        /// <returns>Returns object which wraped to Stream or null if the node does not exist in the storage.</returns> 
        public Object GetNodeValue( string node )
        {
            Guard.ArgumentNotNullOrEmpty( node, "node" );

            // A null stream means UIObjects was null or loading failed; an unknown node throws
            // KeyNotFoundException from GetNodeStream instead.
            Stream settings = GetNodeStream( node );

            if ( settings != null )
            {
                return SerializeHelper.DeserializeObject( settings );
            }
            return null;
        }
        /// <summary>
        /// Load configuration from local disk storage.
        /// </summary>
        /// <returns>Returns Stream or null if the node does not exist in the storage.</returns> 
        public Stream GetNodeStream( string node )
        {
            Guard.ArgumentNotNullOrEmpty( node, "node" );

            // A null collection is logged and gives null, while a missing node gives an exception,
            // so callers see two different outcomes.
            if ( _config.UIObjects == null )
            {
                Guard.RegisterException( new NullReferenceException( "IApplicationConfig.UIObjects can't be null" ), "[ApplicationConfiguration]: Exception on GetNodeValue" );
                return null;
            }

            if ( !_config.UIObjects.Exists( node ) )
                throw new KeyNotFoundException( "The configuration node with the specified name does not exist in the storage." );

            ovNGP.IUIObjectConfig configObject = _config.UIObjects.Lookup( node );

            // On success the caller owns this stream; on any caught failure it is closed here and
            // null is returned.
            var result = new MemoryStream();            
            try
            {
                // Callback to SponsorHost for get config
                configObject.LoadCommonConfig( result );
                return result;

            }
            catch ( ovNGP.InvalidSponsorHostException eCommon )
            {
                Guard.RegisterException( eCommon, string.Format( "[ApplicationConfiguration]: Sponsor host returns an error. Message: {0}", eCommon.Message ) );
                result.Close();
                // The event fires only after the error is logged and the stream is closed.
                onConnectionToSponsorHostBroken();
            }
            catch ( Exception e )
            {
                Guard.RegisterException( e, "[ApplicationConfiguration]: Can't load configuration" );
                result.Close();
            }
            return null;
        }

        public void SaveNodeValue( string node, Object value, bool saveSync = false )
        {
            // The value is serialized at call time, so later changes to the object do not reach a
            // queued save.
            SaveNodeStream( node, SerializeHelper.SerializeObject( value ), saveSync );
        }

        public void SaveNodeStream( string node, Stream stream, bool saveSync = false )
        {
            // Either path ends in saveNodeStream, which closes the stream, so the caller must not
            // reuse it after this call.
            if (saveSync)
            {
                saveNodeStream(node, stream);
                return;
            }

            AsyncCommandProcessor toolBox =
                Guard.ArgumentNotNull(ServiceLocator.GetInstance<AsyncCommandProcessor>(),
                                      "Get Instance of AsyncCommandProcessor");

            // The closure captures node and stream; the write happens whenever the processor runs
            // the command.
            toolBox.Enqueue(new SimpleCommand(() => saveNodeStream(node, stream)));  
        }

        /// <summary>
        /// Same sync or queued pattern as SaveNodeStream; a queued removal checks existence only
        /// when it runs.
        /// </summary>
        public void RemoveNode( string node , bool sync = false )
        {
            if (sync)
            {
                removeNode(node);
                return;
            }

            AsyncCommandProcessor toolBox =
                Guard.ArgumentNotNull(ServiceLocator.GetInstance<AsyncCommandProcessor>(),
                                                             "Get Instance of AsyncCommandProcessor");

            toolBox.Enqueue(new SimpleCommand(() => removeNode(node)));  
        }

        #region Private methods

        private void removeNode(string node)
        {
             // Removing a node that does not exist does nothing and does not save the config.
             if ( _config.UIObjects.Exists(node) )
            {
                _config.UIObjects.Remove(node);
                _config.Save();
            }
        }


        private void saveNodeStream( string node, Stream stream)
        {
            try
            {
                // An existing node is written through its UI object; a new node is created from
                // the stream and the whole config saved.
                if ( _config.UIObjects.Exists( node ) )
                {
                    ovNGP.IUIObjectConfig configObject = _config.UIObjects.Lookup( node );
                    try 
                    {
                        configObject.SaveCommonConfig( stream );
                    } 
                    catch ( ovNGP.InvalidSponsorHostException eCommon )
                    {
                        Guard.RegisterException( eCommon, string.Format( "[ApplicationConfiguration]: Sponsor host returns an error. Message: {0}", eCommon.Message ) );
                        onConnectionToSponsorHostBroken();
                    }
                    catch( Exception e )
                    {
                        // Matched by type name, not type; on a match the config is refreshed with
                        // Update and the save retried with the same stream, and the original
                        // exception is still logged afterwards.
                        if ( e.GetType().Name == REVISION_EXPIRED_UPDATE_NEEDED )
                        {
                            _config.Update();
                            saveNodeStream(node, stream);
                        }
                        Guard.RegisterException( e, string.Format( "[{0}]: An exception occurred while saving configuration node '{1}'", GetType().Name, node ) );
                    }
                }
                else
                {
                    _config.UIObjects.Create( node, stream );

                    _config.Save();
                }

            }
            finally
            {
                // Runs whether the node was updated, created or the save failed.
                stream.Close();
            }
        }

        private void objectConfig_ConfigChanged( object sender, EventArgs e )
        {
            // If the sender is not an IUIObjectConfig, Changed fires with an empty node name.
            string nodeName = string.Empty;

            var objectConfig = sender as ovNGP.IUIObjectConfig;
            if ( objectConfig != null )
            {
                nodeName = objectConfig.Name;
            }

            onChanged( nodeName );
        }

        private void onChanged( string nodeName )
        {
            // Copied to a local so a handler removed between the check and the call cannot cause a
            // null invoke.
            var handler = Changed;
            if (handler != null) 
                handler( this, new DataEventArgs<string>( nodeName));
        }

        private void uiObjects_CollectionChanged( object sender, CollectionChangeEventArgs eventArgs )
        {
            var comp = (eventArgs.Element as ovNGP.IUIObjectConfig);

            // The collection may hold nodes of other applications; only elements whose parent
            // application name matches this config are handled.
            if ( comp == null || comp.ParentApplication.Name != _config.Name )
                return;

            Log.Debug("[ApplicationConfiguration]: uiObjects.CollectionChanged handled, action - {0}, objectName - {1}", eventArgs.Action, comp.Name);

            switch ( eventArgs.Action )
            {
                // Add attaches the per-node handler so later edits of the new node also raise
                // Changed; Remove detaches it; other actions are ignored.
                case CollectionChangeAction.Add:
                    comp.ConfigChanged += objectConfig_ConfigChanged;
                    onChanged( comp.Name );

                    break;
                case CollectionChangeAction.Remove:
                    comp.ConfigChanged -= objectConfig_ConfigChanged;
                    onChanged( comp.Name );
                    break;
            }

        }

        private void subscribeOnUIObjectCollectionEvents()
        {
            // Nodes present now are subscribed here; nodes added later get their handler in
            // uiObjects_CollectionChanged.
            foreach ( var obj in _config.UIObjects)
            {
                obj.ConfigChanged += objectConfig_ConfigChanged;
            }

            _config.UIObjects.CollectionChanged += uiObjects_CollectionChanged;
        }

        private void unsubscribeFromUIObjectCollectionEvents()
        {
            // The collection handler is removed first so no new per-node subscriptions are added
            // while the existing ones are detached.
            _config.UIObjects.CollectionChanged -= uiObjects_CollectionChanged;
            
            foreach ( var obj in _config.UIObjects)
            {
                obj.ConfigChanged -= objectConfig_ConfigChanged;
            }
        }

        private void onConnectionToSponsorHostBroken()
        {
            // Copied to a local for the same reason as in onChanged.
            var handler = ConnectionToSponsorHostBroken;
            if ( handler != null ) 
                handler(this, EventArgs.Empty);
        }
        #endregion

        private readonly ovNGP.IApplicationConfig _config;//Need for subscribe on Object Collection event
        /// <summary>
        /// Set only by Dispose to make repeated calls harmless.
        /// </summary>
        private bool _isDisposed;
    }
}
