/*
 * Produces view data for a report of checks in which a product was cancelled, grouped by cashier.
 * The constructor fixes the cancel function number from the storage's replacement map, and the
 * form collects cashiers, a product and a count. GetReportData queries the storage with these and
 * packs per-cashier check lists and counts into JSON inside a view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Code;
using DRAREREX.Reporting.Pos.ViewModels;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using MoreLinq;
using Newtonsoft.Json;
using DocumentFormat.OpenXml.Spreadsheet;

namespace DRAREREX.Reporting.Pos.Models.EventsByCashier
{
	[Serializable]
	[ReportMetadata(Name = REPORT_NAME, NoSheduler = true)]
	public class ReportByCancelledProduct : BasePosReport
	{
		public const string REPORT_NAME = "Pos/reports-by-cancelledProducts";
		private const string CASHIERS_PROPERTY_NAME = "CashierList";
		private const string PRODUCTS = "ProductsList";

		public int FunctionCancel;

		[TreeView(CASHIERS_PROPERTY_NAME)]
		[LocalizedDisplayName("CashierList")]
		public IEnumerable<string> Cashiers { get; set; }

		[DropDownListView(ViewDataKey = PRODUCTS)]
		[LocalizedDisplayName("Products")]
		public string Product { get; set; }
		
		[LocalizedDisplayName("CountCancelProduct")]
		[PropertyEditor(TemplateName = "Int32Parameter")]
		public int CountCancel { get; set; }

		public ReportByCancelledProduct(IPosStorage storage) : base(storage)
		{
			// FunctionCancel is the replacement number mapped to original function 2006, looked up
			// once per instance.
			var functionsReplace = posStorage.GetFunctionsReplace();
			FunctionCancel =
				functionsReplace.FirstOrDefault(f => f.OriginalFunctionNumber == 2006)
								.ReplacementFunctionNumber;
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
			// Only cashiers whose Fired value is unset are offered.
			data.Add(CASHIERS_PROPERTY_NAME, new SelectCashierList(CASHIERS_PROPERTY_NAME, posStorage.GetCashiers().Where(c => !c.Fired.HasValue), Cashiers));
			data.Add(PRODUCTS, getProductsList());
		}

		/// <summary>
		/// Возвращает список продуктов
		/// </summary>
		private IEnumerable<SelectListItem> getProductsList()
		{
			// An item is preselected when its code equals the current Product under ordinal
			// comparison.
			return posStorage.GetProducts().Select(s => new SelectListItem
				{
					Value = s.Code,
					Text = s.Name,
					Selected = string.Equals(Product, s.Code)
				}).ToArray();
		}

		/// <summary>
		/// Формирование данных об аннулированных продуктах в чеке для отчета
		/// </summary>
		/// <param name="generateDate">Дата формирования отчета</param>
		public ReportByCancelledProductViewModel GetReportData(DateTime generateDate, UrlHelper url)
		{
			var from = Period.GetFrom(generateDate);
			var to = Period.GetTo(generateDate);

			var databaseData =
				posStorage.GetCancelProductByCheck(
					(Cashiers ?? Enumerable.Empty<string>()).ToArray(), Product, FunctionCancel, CountCancel, from, to);

			// Creates one entry per distinct cashier number, taking the name from that cashier's
			// first row and collecting all of that cashier's check ids. Rows (c1,10), (c1,11),
			// (c2,12) give c1:[10,11] and c2:[12].
			var jsonDocument = databaseData.DistinctBy(d => d.CashierNumber).Select(s => new
				{
				CashierName = s.CashierName,
				CashierNumber = s.CashierNumber,
				CheckIds = databaseData.Where(c => c.CashierNumber == s.CashierNumber).Select(ss => ss.CheckId).ToList()
				}
				).ToList();

		    var cashiers = new List<string>();
		    var checkIds = new List<int>();

			// TotalCountChecks counts every returned row.
			var sum = new Dictionary<string, object>
				{
					{"FunctionName", SharpShooterMultiLanguage.GetInstance().GetString("Shared", "CancelFunctionPosName")},
					{"FunctionNumber", FunctionCancel},
					{"TotalCountChecks", databaseData.Count()}
				};

			// Only selected cashiers that have rows are counted, in the order of Cashiers. Each
			// adds its row count under its number, while CashiersNumbers and ChecksIds receive its
			// number and only its first check id, so both lists stay aligned by position. A
			// repeated cashier number in Cashiers makes Dictionary.Add throw.
			foreach (var cashierNum in Cashiers ?? Enumerable.Empty<string>())
			{
				var cash = databaseData.FirstOrDefault(q => q.CashierNumber == cashierNum);
				if (cash != null)
				{
					sum.Add(cash.CashierNumber, databaseData.Count(q => q.CashierNumber == cashierNum));
					cashiers.Add(cashierNum);
				    checkIds.Add(cash.CheckId);
				}
			}

		     var viewModel = new ReportByCancelledProductViewModel(url.Action("ReportByCancelProductDetail", "Home"))
			{
				TablesJson = JsonConvert.SerializeObject(new {TableDetail = jsonDocument, TableSum = sum}, Formatting.Indented),
				From = from,
				To = to,
				ReportName = DisplayName,
                CashiersNumbers = string.Join(",", cashiers),
                ChecksIds = string.Join(",", checkIds)
			};

			return viewModel;
	    }

        protected override DatePeriodType? getAvailablePeriodTypes()
		{
			return (DatePeriodType)40399;
		}
	}
}
