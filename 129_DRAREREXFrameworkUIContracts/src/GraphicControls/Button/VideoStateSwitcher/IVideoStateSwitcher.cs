using DRAREREX.Framework.Utility.CustomUIA;


namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher
{
	/// <summary>
	/// Represents <see cref="IGraphicControl"/> that allow switch presentation button inside between <see cref="LiveArchiveButton"/> and <see cref="SearchModeButton"/>.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
    /// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="UIAProviderLocation.CONTAINER"/>) or not (<see cref="UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface IVideoStateSwitcher : IGraphicControl, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Gets value of <see cref="IVideoStateSwitcher"/> state archive/live.
		/// </summary>
		bool IsArchiveState { get; }

		/// <summary>
		/// Gets value of <see cref="IVideoStateSwitcher"/> state search/archive.
		/// </summary>
		bool IsSearchOrArchive { get; }

		/// <summary>
		/// Sets <see cref="IVideoStateSwitcher"/> state archive/live according to passed value.
		/// </summary>
		/// <param name="live">
		/// The value to set.
		/// </param>
		void SetLiveOrArchive(bool live);

		/// <summary>
		/// Sets <see cref="IVideoStateSwitcher"/> state search/archive according to passed value.
		/// </summary>
		/// <param name="search">
		/// The value to set.
		/// </param>
		void SetSearchOrArchive(bool search);

		/// <summary>
		/// Represents <see cref="ISimpleButton"/> for <see cref="IVideoStateSwitcher"/> archive state.
		/// </summary>
		ISimpleButton LiveArchiveButton { get; }

		/// <summary>
		/// Represents <see cref="ISimpleButton"/> for <see cref="IVideoStateSwitcher"/> search state.
		/// </summary>
		ISimpleButton SearchModeButton { get; }
	}
}
