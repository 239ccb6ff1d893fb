/*
 * Holds three settable values, a grid string, a camera IP address string and an integer camera ID,
 * with no logic and no checks on any of them.
 */
using DRAREREX.Reporting.CommonPlugin.Code;
using DRAREREX.Reporting.CommonPlugin.Models.Reports;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.Plugin.Helpers;
using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.CommonPlugin.ViewModels
{
    public class CommonReportWithCameras
    {
        public string JsonGrid { get; set; }

        public string CameraIpAddress { get; set; }

        public int CameraId { get; set; }
    }
}
