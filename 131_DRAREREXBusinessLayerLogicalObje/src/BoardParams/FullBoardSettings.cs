/*
 * Pairs a board's parameters with its default view state. One constructor converts a
 * Norvivio.Bl.Layout settings message. It switches on which board type is set, builds the matching
 * params class, copies the open-on-event flag, and then casts the view state. If params are absent
 * or the type matches no case, BoardParams stays null but the view state is still set.
 */
using System;
using System.Linq;
using Norvivio.Bl.Layout;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using MessageBoardRulesParams = DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.MessageBoardRulesParams;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.LogicalObjects.BoardParams
{
    [Serializable]
    public class FullBoardSettings : IFullBoardSettings
    {
        public IBoardParams BoardParams { get; set; }
        public BoardViewState DefaultBoardViewState { get; set; }

        [JsonConstructor]
        public FullBoardSettings(IBoardParams boardParams, BoardViewState defaultBoardViewState)
        {
            BoardParams = boardParams;
            DefaultBoardViewState = defaultBoardViewState;
        }

        /// <summary>
        /// layoutID is used only by the message board branch, where it goes into the rules.
        /// </summary>
        public FullBoardSettings(Norvivio.Bl.Layout.FullBoardSettings boardSettings, string layoutID)
        {
            // Without params, the switch and the flag copy are skipped entirely.
            if (boardSettings.Params != null)
            {
                var @params = boardSettings.Params;
                // Any case not listed, including none set, leaves BoardParams null.
                switch (@params.BoardTypeCase)
                {
                    case Norvivio.Bl.Layout.BoardParams.BoardTypeOneofCase.AlarmBoardType:
                        // Select is lazy, but the AlarmBoardParams constructor copies it to a
                        // list, so each filter message is converted exactly once.
                        BoardParams = new AlarmBoardParams(
                            @params.Name,
                            @params.AlarmBoardType.Filters.Select(
                                filterParam => new AlarmFilterQuery(filterParam)));
                        break;
                    case Norvivio.Bl.Layout.BoardParams.BoardTypeOneofCase.EventBoardType:
                        // Filter strings are parsed into queries here because EventBoardParams
                        // accepts only queries. A null list reaches it as null.
                        BoardParams = new EventBoardParams(
                            @params.HidePanel,
                            @params.Name,
                            @params.SelectedFilters?.Select(EventFilterQuery.FromString).ToList(),
                            @params.EventBoardType.StrictFiltering);
                        break;
                    case Norvivio.Bl.Layout.BoardParams.BoardTypeOneofCase.CounterBoardType:
                        // Passes the raw strings with null queries and lets CounterBoardParams
                        // parse them. The numeric cast maps the interval by underlying value, so
                        // the two enums must keep matching numbers.
                        BoardParams = new CounterBoardParams(
                            @params.HidePanel,
                            @params.SelectedFilters,
                            null,
                            @params.CounterBoardType.Factor,
                            (AveragingIntervalType)@params.CounterBoardType.AveragingIntervalType,
                            @params.Name);
                        break;
                    case Norvivio.Bl.Layout.BoardParams.BoardTypeOneofCase.MessageBoardType:
                        // Follows the counter pattern: strings plus null queries, so the
                        // constructor parses the strings. The rules are built from the message
                        // rules and layoutID.
                        BoardParams = new MessageBoardParams(@params.HidePanel, @params.Name, @params.SelectedFilters, null,
                            new MessageBoardRulesParams(@params.MessageBoardType.Rules, layoutID));
                        break;
                    case Norvivio.Bl.Layout.BoardParams.BoardTypeOneofCase.StatusBoardType:
                        BoardParams = new StatusBoardParams(
                            @params.HidePanel, @params.Name, @params.SelectedFilters,
                            @params.StatusBoardType.ShowOnlyProblemServers, "");
                        break;
                    case Norvivio.Bl.Layout.BoardParams.BoardTypeOneofCase.WebBoardType:
                        // The engine is cast by numeric value. A value equal to
                        // WebEngine.Unspecified becomes Edge in the WebBoardParams constructor.
                        BoardParams = new WebBoardParams(@params.HidePanel, @params.Name, @params.WebBoardType.UrlAddress,
                            (WebEngine)@params.WebBoardType.WebEngine, @params.WebBoardType.ScriptPath);
                        break;
                    case Norvivio.Bl.Layout.BoardParams.BoardTypeOneofCase.EquipmentBoardType:
                        // MapFilter arrives as one string run through SplitBySeparator with ";".
                        // The other filters are copied from their sequences into new arrays by the
                        // collection expressions.
                        BoardParams = new EquipmentBoardParams
                        {
                            SortColumn = @params.EquipmentBoardType.SortColumn,
                            SortDescending = @params.EquipmentBoardType.SortDescending,
                            LastNameSortDescending = @params.EquipmentBoardType.LastNameSortDescending,
                            HideFilters = @params.EquipmentBoardType.HideFilters,
                            SearchFilter = @params.EquipmentBoardType.SearchFilter,
                            MapFilters = @params.EquipmentBoardType.MapFilter.SplitBySeparator(";"),
                            NodeFilters = [.. @params.EquipmentBoardType.NodeFilters],
                            VendorFilters = [.. @params.EquipmentBoardType.VendorFilters],
                            ComponentTypeFilters = [.. @params.EquipmentBoardType.ComponentTypeFilters],
                            TypeFilters = [.. @params.EquipmentBoardType.TypeFilters],
                            StateFilters = [.. @params.EquipmentBoardType.StateFilters]
                        };
                        break;
                }

                // Needed because unmatched cases leave BoardParams null.
                if (BoardParams != null)
                {
                    BoardParams.OpenLayoutFlag = @params.OpenLayoutOnEvent;
                }
            }

            // Cast by numeric value. This runs even when Params was null.
            DefaultBoardViewState = (BoardViewState)boardSettings.DefaultViewState;
        }

        /// <summary>
        /// A board created locally starts with the default view state (ImageOnly, the enum's zero).
        /// </summary>
        public FullBoardSettings(IBoardParams boardParams)
            : this(boardParams, default(BoardViewState)) { }
    }
}
