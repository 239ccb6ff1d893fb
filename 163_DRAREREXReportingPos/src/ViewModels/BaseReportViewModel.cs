/*
 * Builds filter lookups for a POS report page and serializes each one into a JSON string for the
 * view. The constructor reads statuses, stores, terminals, cashiers and functions from the shared
 * PosStorage instance. It narrows terminals, cashiers and functions by the caller's lists, then
 * keeps only stores that still own a terminal. Each lookup begins with a localized catch-all
 * entry. Status colours and enabled flags are keyed by status ID. Camera connection settings are
 * then copied from IntellectCamera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAREREX.Intellect.Pos;
using DRAREREX.Reporting.Plugin.Helpers;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    using System.Web.Script.Serialization;

    using DRAREREX.Localization;
    using DRAREREX.Reporting.Pos.Models;

    public class BaseReportViewModel
    {
        public string Statuses { get; set; }

        public string Shops { get; set; }

        public string PosTerminals { get; set; }

        public string Cashiers { get; set; }

        public string Functions { get; set; }

        public string StatusBackgroundColors { get; set; }

        public string StatusTextColors { get; set; }

        public string EnableEventStatuses { get; set; }

        public int Compress { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public string ArchPassword { get; set; }

        public int CamMonitorShift { get; set; }

        public int ConnectionParam { get; set; }

        public int StreamNumber { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        /// <summary>
        /// A null list leaves that lookup unfiltered, while an empty list leaves only its leading
        /// catch-all entry.
        /// </summary>
        public BaseReportViewModel(IEnumerable<string> functions, IEnumerable<string> cashiers, IEnumerable<string> pos)
        {
            var posStorage = PosStorage.GetInstance();

            var serializer = new JavaScriptSerializer();

            var statuses = new Dictionary<string, string>
            {
                {
                    "", 
                    Resources._EventFilter1_
                }
            };
            // Status IDs are turned into strings so they share the key type of the leading entry.
            // ToDictionary throws if a key repeats after the union.
            statuses = statuses.Union(posStorage.GetEventStatusList().ToDictionary(d => d.StatusID.ToString(), d => d.GetLocalizedName())).ToDictionary(d => d.Key, d => d.Value);

            var stores = posStorage.GetStores();
            // Store IDs are joined into one comma-separated argument, for example "1,2,3", and the
            // returned terminals are then filtered by the caller's terminal IDs.
            var poses = posStorage.GetPosTerminals(string.Join(",", stores.Select(s => s.Id))).Where(q => pos == null || pos.Contains(q.Id));

            // Stores without any remaining terminal are dropped, so the shop lookup only lists
            // stores reachable through the allowed terminals.
            stores = stores.Where(q => poses.Any(a => a.Store.Id == q.Id)).ToList();

            var shops = new Dictionary<string, string>{
                {
                    "", 
                    SharpShooterMultiLanguage.GetInstance().GetString("Shared", "All")
                }
            };
            shops = shops.Union(stores.ToDictionary(d => d.Id.ToString(), d => d.Name)).ToDictionary(d => d.Key, d => d.Value);

            var pos2 =
                new Dictionary<string, string>
                    {
                        {
                            "",
                            SharpShooterMultiLanguage.GetInstance().GetString("Shared", "All")
                        }
                    };
            pos2 = pos2.Union(poses.ToDictionary(d => d.Id.ToString(), d => d.Name)).ToDictionary(d => d.Key, d => d.Value);

            var cash =
                new Dictionary<string, string>
                    {
                        {
                            "",
                            SharpShooterMultiLanguage.GetInstance().GetString("Shared", "All")
                        }
                    };
            // Cashiers are filtered by ID the same way as terminals, with null meaning every
            // cashier.
            cash =
                cash.Union(posStorage.GetCashiers().Where(q => cashiers == null || cashiers.Contains(q.Id)).ToDictionary(d => d.Id.ToString(), d => d.Name)).
                    ToDictionary(d => d.Key, d => d.Value);

            var funct =
                new Dictionary<string, string>
                    {
                        {
                            "",
                            SharpShooterMultiLanguage.GetInstance().GetString("Shared", "All")
                        }
                    };
            // Functions are matched on the string form of FunctionNumber, so the caller's list
            // must hold numbers as text.
            funct =
                funct.Union(posStorage.GetFunctions().Where(q => functions == null || functions.Contains(q.FunctionNumber.ToString())).ToDictionary(d => d.FunctionNumber.ToString(), d => d.FunctionName)).
                    ToDictionary(d => d.Key, d => d.Value);

            // Each lookup becomes a JSON object whose keys are the IDs and whose values are
            // display names.
            this.Statuses = serializer.Serialize(statuses);
            this.Shops = serializer.Serialize(shops);
            this.PosTerminals = serializer.Serialize(pos2);
            this.Cashiers = serializer.Serialize(cash);
            this.Functions = serializer.Serialize(funct);
            // Colours are written as "#" plus at least six uppercase hex digits, for example a
            // value of 255 gives "#0000FF".
            this.StatusBackgroundColors =
                serializer.Serialize(
                    posStorage.GetEventStatusList().ToDictionary(st => st.StatusID.ToString(), st => string.Format("#{0}", st.BackColor.ToString("X6"))));
            this.StatusTextColors =
                serializer.Serialize(
                    posStorage.GetEventStatusList().ToDictionary(st => st.StatusID.ToString(), st => string.Format("#{0}", st.TextColor.ToString("X6"))));
            // Enabled flags serialize as JSON true or false per status ID.
            this.EnableEventStatuses =
                serializer.Serialize(posStorage.GetEventStatusList().ToDictionary(s => s.StatusID.ToString(), s => s.IsEnabled));
            // These values come from IntellectCamera rather than from the storage, so they do not
            // depend on the filter lists.
            this.Compress = IntellectCamera.Compression;
            this.Login = IntellectCamera.Login;
            this.Password = IntellectCamera.Password;
            this.ArchPassword = IntellectCamera.ArchPassword;
            this.CamMonitorShift = IntellectCamera.CamMonitorShift;
            this.ConnectionParam = IntellectCamera.ConnectionParam;
            this.StreamNumber = IntellectCamera.StreamNumber;
        }
    }
}
