/*
 * Builds the table of predefined screen layouts and fills a layout's cells with camera adapters.
 * AddLayouts takes ready-made layouts from KratorCreator and WideKratorCreater and writes each one
 * into the caller's dictionary under its LayoutGuid. It then writes the alarm, favorite and
 * dynamic layouts under their fixed GUIDs. AssignCameraAdapters is static, works on any layout,
 * and fills cells by position from the provider's adapters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;

using DRAREREX.BusinessLayer.LogicalObjects;

using DRAREREX.BusinessLayer.Utility;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.BusinessLayer.Model
{
  public class PredefinedLayoutBuilder
  {
    #region class fields
    /// <summary>
    /// The caller supplies this dictionary and it is filled in place, so entries written here show
    /// up through the caller's own reference.
    /// </summary>
    private readonly IDictionary<Guid, ILayout> _layoutsTable;
    private readonly IBusinessLayerProvider _bl;
    public const int MAX_LAYOUT_SIZE = 64;
    
    #endregion

    public PredefinedLayoutBuilder(IDictionary<Guid, ILayout> layoutsTable, IBusinessLayerProvider bl)
    {
      // Both arguments pass through Guard.ArgumentNotNull, and its return value is what gets
      // stored.
      _layoutsTable = Guard.ArgumentNotNull(layoutsTable, "layoutsTable");
      _bl = Guard.ArgumentNotNull(bl, "bl");
    }
    public void AddLayouts(bool isScreenWide)
    {
      // The flag only decides which group is written first. Every write uses the indexer, so a
      // later layout whose GUID matches an earlier one replaces it rather than failing.
      if (isScreenWide)
      {
        addWideLayouts();
        addStandardLayouts();
      }
      else
      {
        addStandardLayouts();
        addWideLayouts();
      }

      // These are written after both groups, so these three entries replace any earlier layout
      // that used the same GUID.
      _layoutsTable[StandardLayoutId.ALARM_GUID] = KratorCreator.CreateAlarmKrator();
      _layoutsTable[StandardLayoutId.FAVORITE_GUID] = KratorCreator.CreateFavoriteKrator();
      _layoutsTable[StandardLayoutId.DYNAMIC_GUID] = KratorCreator.CreateDynamicKrator();
    }

    private void addStandardLayouts()
    {
      ILayout layout;

      layout = KratorCreator.CreateOneKrator();
      addLayout(layout);

      layout = KratorCreator.CreateFourKrator();
      addLayout(layout);

      layout = KratorCreator.CreateSixOfNineKrator();
      addLayout(layout);

      layout = KratorCreator.CreateNineKrator();
      addLayout(layout);

      layout = KratorCreator.CreateEightOfSixteenKrator();
      addLayout(layout);

      layout = KratorCreator.CreateSixteenKrator();
      addLayout(layout);

      layout = KratorCreator.CreateTwentyFiveKrator();
      addLayout(layout);

      layout = KratorCreator.CreateThirtySixKrator();
      addLayout(layout);

      layout = KratorCreator.CreateFortyNineKrator();
      addLayout(layout);

      layout = KratorCreator.CreateSixtyFourKrator();
      addLayout(layout);

    }

    private void addWideLayouts()
    {
      ILayout layout;
      layout = WideKratorCreater.CreateFourOfTwelveKrator();
      addLayout(layout);

      layout = WideKratorCreater.CreateSixKrator();
      addLayout(layout);

      layout = WideKratorCreater.CreateSixOfTwelveKrator();
      addLayout(layout);
      layout = WideKratorCreater.CreateNineOfTwelveKrator();
      addLayout(layout);
      layout = WideKratorCreater.CreateTwelveKrator();
      addLayout(layout);
      layout = WideKratorCreater.CreateTwentyKrator();
      addLayout(layout);
    }


    /// <summary>
    /// Indexer assignment instead of Add, so running AddLayouts twice on the same table overwrites
    /// entries rather than throwing on duplicate keys.
    /// </summary>
    private void addLayout(ILayout layout)
    {
      _layoutsTable[layout.LayoutGuid] = layout;
    }

    /// <summary>
    /// Enabled adapters, ordered by CameraAdapterComparer, go into cells 0, 1, 2 and so on, and any
    /// leftover cells get an adapter with no camera. With 9 cells and 5 enabled adapters, cells 0–4
    /// receive them and cells 5–8 get placeholders. With 12 enabled adapters and 9 cells, the last
    /// three adapters are not used.
    /// </summary>
    public static void AssignCameraAdapters(ILayout layout, IBusinessLayerProvider bl)
    {
      int idx = 0;
      foreach (var camera in bl.GetAvailableCameraAdapters().Where(camera => camera.Enabled).OrderBy(o => o, new CameraAdapterComparer()))
      {
        // Stops once every cell has an adapter; a layout with no cells breaks on the first
        // adapter.
        if (idx == layout.Cells.Count)
          break;
        layout.GetCellAtPosition(idx).CameraAdapter = camera;
        idx++;
      }
      // Continues from where the first loop stopped, so only cells still without a real adapter
      // are touched.
      for (; idx < layout.Cells.Count; idx++)
      {
        var cell = layout.GetCellAtPosition(idx);
        cell.CameraAdapter = bl.CreateCameraAdapterWithoutCamera();
        // Copies the placeholder's Name into CameraAdapterNameForResolve, so the cell carries that
        // name together with its adapter.
        cell.CameraAdapterNameForResolve = cell.CameraAdapter.Name;
      }
    }
  }
}
