/*
 * A parameter with enabled, visible and order-number settings that raises property-change
 * notifications.
 */
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IParameter
	{
		event PropertyChangedEventHandler PropertyChanged;

		bool Enabled { get; set; }

		bool IsVisible { get; set; }

		int OrderNumber { get; set; }
	}
}
