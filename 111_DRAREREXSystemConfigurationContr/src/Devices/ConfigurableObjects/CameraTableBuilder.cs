/*
 * Turns a host's configuration tree into DataTables for WinForms grids. It produces three tables:
 * face lists together with external recognizer lists, LPR lists, and a per-camera summary of
 * address, vendor, model, geolocation and stream parameters. BuildCamList is the only stateful
 * builder. It reads the host's camera adapters from the business layer provider and keeps only
 * cameras that have a settled configurable object under the host node. It then rebuilds
 * _adapterList in row order, so GetAdapterBy can map a grid row index back to its adapter.
 * GetAdapterBy therefore needs BuildCamList to have run first, and its answers refer to the table
 * from the most recent call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
  public class CameraTableBuilder
  {
    #region Fields

    /// <summary>
    /// During BuildCamList this holds every adapter of the host; afterwards it holds only the
    /// adapters that got a row, in row order. It is null until BuildCamList runs.
    /// </summary>
    private IList<ICameraAdapter> _adapterList;
    private readonly IBusinessLayerProvider _businessLayerProvider;
    private readonly HostConfigurableObject _hostObject;
    /// <summary>
    /// The column order must match the ten values passed to each table.Rows.Add in BuildCamList.
    /// The first entry is a literal rather than a localized caption because createColumnsFor
    /// recognizes it by this exact text and types that column as ICameraAdapter, so each row
    /// carries the adapter object itself.
    /// </summary>
    private readonly IList<string> _columnNames = new List<string>()
                                                  {
                                                    "CameraNameOrder",
                                                    StringResources.CameraTableBuilder_Camera,
                                                    StringResources.CameraTableBuilder_Ip,
                                                    StringResources.CameraTableBuilder_Vendor,
                                                    StringResources.CameraTableBuilder_Model,
                                                    StringResources.GeoLocation,
                                                    StringResources.CameraTableBuilder_Azimuth,
                                                    StringResources.CameraTableBuilder_Quality,
                                                    StringResources.CameraTableBuilder_FrameRate,
                                                    StringResources.CameraTableBuilder_Resolution
                                                  };

    #endregion

    #region Constructor

    public CameraTableBuilder(IBusinessLayerProvider businessLayerProvider, HostConfigurableObject hostObject)
    {
      this._businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");;
      this._hostObject = Guard.ArgumentNotNull(hostObject, "hostObject");
    }
    #endregion

    #region Public methods
    public DataTable BuildFaceList()
    {
        // The columns are the list name, the hidden list id, the minimal score in percent, and a
        // settings text that only external recognizer rows fill.
        DataTable table = new DataTable();
        table.Columns.Add(new DataColumn(StringResources.FaceLists_Text, typeof(string)));
        table.Columns.Add(new DataColumn("", typeof(string), "", MappingType.Hidden));
        table.Columns.Add(new DataColumn("%", typeof(string)));
        table.Columns.Add(new DataColumn(StringResources.FaceLists_Settings, typeof(string)));
        // Local face lists come first, sorted by name; external recognizer rows follow in
        // enumeration order and are not sorted with them.
        _hostObject.BusinessObject.FaceSearcher.GetFaceLists.OrderBy(o => o.Name).ForEach(o =>
        {
          DataRow row = table.NewRow();
          row[0] = o.Name;
          row[1] = o.Id;
          // The score is stored as a fraction and shown as a percentage, e.g. 0.75 becomes "75".
          row[2] = string.Format("{0}", o.MinimalScore * 100);
          table.Rows.Add(row);
        });

        foreach (var recognizer in _hostObject.BusinessObject.ExternalFaceRecognizers)
        {
            ISettings settings = recognizer.GetSettings();
            // Recognizers without settings or without a settings descriptor add no row.
            if (settings != null && settings.SettingsDescriptor != null)
            {
                var propPort = settings.SettingsDescriptor.Properties["Port"];
                var port = (string)settings.PropertiesValue[propPort].Value;

                var propAdr = settings.SettingsDescriptor.Properties["Address"];
                var ip = (string)settings.PropertiesValue[propAdr].Value;

                var propRT = settings.SettingsDescriptor.Properties["RecognizerType"];
                int rt = (int)settings.PropertiesValue[propRT].Value;

                var propName = settings.SettingsDescriptor.Properties["ListName"];
                string name = (string)settings.PropertiesValue[propName].Value;

                var propId = settings.SettingsDescriptor.Properties["ListId"];
                string listId = (string)settings.PropertiesValue[propId].Value;

                var propScore = settings.SettingsDescriptor.Properties["ListMinimalScore"];
                double score = (double)settings.PropertiesValue[propScore].Value;


                DataRow row = table.NewRow();
                row[0] = name;
                row[1] = listId;
                row[2] = string.Format("{0}", score * 100);
                row[3] = string.Format("http://{0}:{1}/{2}", ip, port, Enum.GetName(typeof(RecognizerExternalType), rt));
                table.Rows.Add(row);
            }

        }

 
        return table;
    }
    //-----------------------------------------------------------------------------
    public DataTable BuildLPRList()
    {
        DataTable table = new DataTable();
        table.Columns.Add(new DataColumn(StringResources.LPRLists_Text, typeof(string)));
        // The hidden column keeps the list id next to its visible name.
        table.Columns.Add(new DataColumn("", typeof(string), "", MappingType.Hidden));
        _hostObject.BusinessObject.LPRSearcher.GetLPRLists.OrderBy(o => o.Name).ForEach(o =>
        {
            DataRow row = table.NewRow();
            row[0] = o.Name;
            row[1] = o.Id;
            table.Rows.Add(row);
        });
        return table;
    }
    //-----------------------------------------------------------------------------
    public DataTable BuildCamList()
    {
      DataTable table = new DataTable();
      createColumnsFor(table);
      // Adapters are matched to this host by comparing their Host with the host's business object.
      this._adapterList = _businessLayerProvider.GetAvailableCameraAdapters().Where(o => o.Host == _hostObject.BusinessObject).ToList();
        

      // CameraAdapterComparer decides the row order, which GetAdapterBy later depends on.
      foreach (var adapter in this._adapterList.OrderBy(o => o, new CameraAdapterComparer()))
      {
        // Cameras with no configurable object under the host, or whose object is still being added
        // or removed, get no row.
        if (getObjectBy(adapter.Camera) != null)
        {
          CameraStreamCollection streamList = adapter.Streams;
          // The row caption joins the display id and name, e.g. id 3 and name Gate give "3.Gate".
          var rowName = string.Format("{0}.{1}", adapter.DisplayId, adapter.DisplayName);
          var order = adapter;

          //----------------------

          string latlong = string.Empty;
          string azimuth = string.Empty;
          // A failure while reading geolocation is logged as a warning and leaves any location
          // cells not yet filled empty; the row itself is still added.
          try
          {
            ISettings settings = adapter.Camera.As<IConfigurable>().GetSettings();
            var prop = settings.SettingsDescriptor.Properties["GeoLocationLatitude"];
            var lat = (double)settings.PropertiesValue[prop].Value;
            prop = settings.SettingsDescriptor.Properties["GeoLocationLongitude"];
            var lon = (double)settings.PropertiesValue[prop].Value;
            // Latitude and longitude that are both zero are treated as unset and shown blank.
            // Otherwise they print with the current culture, e.g. 55.5 and 37.25 give "55.5;
            // 37.25". The azimuth is shown even when it is zero.
            if (lat != 0 || lon != 0) latlong = String.Concat(lat, "; ", lon);
            prop = settings.SettingsDescriptor.Properties["GeoLocationAzimuth"];
            var az = (double)settings.PropertiesValue[prop].Value;
            azimuth = az.ToString();
          }
          catch (Exception ex)
          {
            Framework.BaseUtils.Logging.Log.Warn(ex, "Invalid camera properties for geolocation");
          }

        //----------------------
          if (streamList == null)
          {
            table.Rows.Add(order, rowName, adapter.Ip, adapter.Vendor, adapter.Model, latlong, azimuth, "", "", "");
            continue;
          }

          // With one shared stream configuration, only the low-quality stream is shown, e.g. a
          // resolution of 1280 by 720 prints as "1280x720".
          if (!streamList.IsSeparateStreamSupported)
          {
            table.Rows.Add(order, rowName, adapter.Ip, adapter.Vendor, adapter.Model, latlong, azimuth,
              streamList.LowQualityStream.Quality, streamList.LowQualityStream.MaximumFrameRate,
              string.Concat(streamList.LowQualityStream.Resolution.Width, "x", streamList.LowQualityStream.Resolution.Height));
            continue;
          }

          try
          {
            string bothQuality = String.Empty;
            string bothFps = String.Empty;
            string bothResolution = String.Empty;
            // If either stream is missing, the row is still added, but with empty stream cells.
            if (streamList.LowQualityStream != null && 
              streamList.HighQualityStream!=null)
            {
              // Each cell shows the low value, then a slash, then the high value, e.g. frame rates
              // 15 and 25 give "15/25" and two resolutions give "640x480/1920x1080".
              bothQuality = string.Concat(streamList.LowQualityStream.Quality, "/", streamList.HighQualityStream.Quality);
              bothFps = string.Concat(streamList.LowQualityStream.MaximumFrameRate, "/", streamList.HighQualityStream.MaximumFrameRate);
              bothResolution = String.Concat(streamList.LowQualityStream.Resolution.Width, "x",
                                                  streamList.LowQualityStream.Resolution.Height, "/",
                                                  streamList.HighQualityStream.Resolution.Width, "x",
                                                  streamList.HighQualityStream.Resolution.Height);
            }

            table.Rows.Add(order, rowName, adapter.Ip, adapter.Vendor, adapter.Model, latlong, azimuth, bothQuality,
              bothFps, bothResolution);

          }
          catch(Exception ex)
          {
            // A failure here logs an error and skips only this camera's row.
            Framework.BaseUtils.Logging.Log.Error(ex, "Error adding camera to table: {0} ", rowName);
          }
          
        }
      }
      // Rebuilds the list from the first column so that list position equals row index, which
      // GetAdapterBy relies on.
      this._adapterList = table.Rows.Cast<DataRow>().Select(r => (ICameraAdapter)r[0]).ToList();
      return table;
    }
    //-----------------------------------------------------------------------------

    public ICameraAdapter GetAdapterBy(int rowIndex)
    {
      // An index at or past the end returns null. This needs BuildCamList to have filled the list
      // first.
      if (_adapterList.Count > rowIndex) 
        return _adapterList[rowIndex];
      return null;
    }

    #endregion

    #region Private methods
    //-----------------------------------------------------------------------------
    private IConfigurableObject getObjectBy(ICamera camera)
    {
      // Searches the host's direct children first, then one level below them, taking the first
      // match.
      IConfigurableObject result = _hostObject.Children.FirstOrDefault(o => o.BusinessObject == camera);
      if (result == null)
      {
        foreach (var child in _hostObject.Children)
        {
          //Cold also be camera groups
          result = child.Children.FirstOrDefault(o => o.BusinessObject==camera);
          if (result!=null) break;
        }
      }

      // Objects still being added or removed count as absent, so their cameras stay out of the
      // camera table.
      if (result != null && result.CurrentState != ConfigurableObjectState.Removing
                         && result.CurrentState != ConfigurableObjectState.Adding)
      {
        return result;
      }
      return null;
    }

    private void createColumnsFor(DataTable table)
    {
      foreach (var columnName in _columnNames)
      {
        // Every column starts as a read-only string; the order column is retyped below to hold
        // adapters.
        Type type = typeof(string);
        var readOnly = true;
        if (columnName ==  StringResources.Global_RemoveButtonCaption)
        {
          type = typeof(bool);
          readOnly = false;
        }
        
        if (columnName == "CameraNameOrder") 
          type = typeof(ICameraAdapter);
        
        DataColumn column = new DataColumn(columnName, type);
        column.ReadOnly = readOnly;
        table.Columns.Add(column);
      }
    }
    #endregion
  }
}
