/*
 * Board parameters for the stub board type: it reports BoardType.Stub and sets the panel-hiding
 * flag and the name, which JSON deserialization supplies through the two-argument constructor.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using Newtonsoft.Json;
using System;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.LogicalObjects.BoardParams
{
    [Serializable]
    public class StubBoardParams : BoardParams
    {
        #region Overrides of BoardParams

        public override BoardType BoardType => BoardType.Stub;

        #endregion

        [JsonConstructor]
        public StubBoardParams(bool hidePanel, string name)
        {
            HidePanel = hidePanel;
            Name = name;
        }

		/// <summary>
		/// Defaults to a visible panel and an empty name.
		/// </summary>
		public StubBoardParams() : this(false, string.Empty)
		{

		}

	}
}
